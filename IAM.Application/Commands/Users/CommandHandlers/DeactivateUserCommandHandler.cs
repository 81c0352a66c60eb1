/*
 * Disables a user account by locking it out. The handler rejects an empty id, loads the user,
 * turns lockout on with an end date a century away, and saves. Every outcome is returned as a
 * Result, exceptions included.
 */
using IAM.Application.Commands.Users.Commands;
using IAM.Application.Interfaces;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using Microsoft.Extensions.Localization;
using MediatR;
using BT.Logger.Abstraction;

namespace IAM.Application.Commands.Users.CommandHandlers;

public class
    DeactivateUserCommandHandler : ICommandHandler<DeactivateUserCommand>
{
    private readonly IUnitOfWork _unitOfWork;
    private readonly ILoggerAdapter<DeactivateUserCommand> _logger;
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;

    public DeactivateUserCommandHandler(
        IUnitOfWork unitOfWork,
        ILoggerAdapter<DeactivateUserCommand> logger,
        IStringLocalizer<SharedResource> sharedLocalizer)
    {
        _unitOfWork = unitOfWork;
        _logger = logger;
        _sharedLocalizer = sharedLocalizer;
    }

    public async Task<Result> Handle(DeactivateUserCommand request,
        CancellationToken cancellationToken)
    {
        try
        {
            // An empty id returns a localized Invalid error before the database is touched.
            if (request.UserId == UserId.Empty)
            {
                return Result.Fail(Error.Invalid($"{_sharedLocalizer["{0}Invalid", _sharedLocalizer["UserId"]]}"));
            }

            var userIdentity = _unitOfWork.Users.GetAll(true)
                .FirstOrDefault(s => s.Id == request.UserId.Value);

            // When no user matches the id, a NotFound result is returned and nothing changes.
            if (userIdentity is null)
            {
                return Result.Fail<UserId>(
                    Error.NotFound($"{_sharedLocalizer["{0}NotFound", _sharedLocalizer["UserIdentity"]]}"));
            }

            userIdentity.LockoutEnabled = true;
            // The end date is the current local time plus 100 years. A call made in 2030 locks the
            // account until 2130, which activation later clears.
            userIdentity.LockoutEnd = DateTimeOffset.Now.AddYears(100);
            _unitOfWork.Users.Update(userIdentity);
            await _unitOfWork.SaveChangesAsync();

            return Result.Ok();
        }
        catch (Exception ex)
        {
            // The exception is logged and mapped to a ServerError result.
            _logger.LogError(ex, "DeactivateUser");
            return Result.Fail<UserId>(Error.ServerError(ex, _sharedLocalizer["ServerError"]));
        }
    }
}
