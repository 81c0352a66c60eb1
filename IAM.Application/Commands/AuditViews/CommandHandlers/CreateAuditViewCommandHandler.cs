/*
 * Handles CreateAuditViewCommand by waiting 100 milliseconds and then reporting success.
 */
using IAM.Application.Commands.AuditViews.Commands;
using IAM.Application.Interfaces;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IAM.Application.Commands.AuditViews.CommandHandlers
{
    public class CreateAuditViewCommandHandler : ICommandHandler<CreateAuditViewCommand>
    {
        private readonly IUnitOfWork _unitOfWork;

        public CreateAuditViewCommandHandler(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        public async Task<Result> Handle(CreateAuditViewCommand request, CancellationToken cancellationToken)
        {
            // Task.Delay throws when the token is cancelled, so a cancelled request ends with an
            // exception rather than Result.Ok.
            await Task.Delay(100, cancellationToken);
            return Result.Ok();
        }
    }
}
