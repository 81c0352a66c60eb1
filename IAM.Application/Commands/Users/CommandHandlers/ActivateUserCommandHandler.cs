/*
 * Re-enables a user account by clearing its lockout. The handler rejects an empty id, loads the
 * user through the unit of work, switches lockout off, clears the lockout end date and saves.
 * Every outcome, including an exception, comes back as a Result rather than being thrown.
 */
using IAM.Application.Commands.Users.Commands;
using IAM.Application.Interfaces;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using MediatR;
using BT.Logger.Abstraction;

namespace IAM.Application.Commands.Users.CommandHandlers;

public class
    ActivateUserCommandHandler : ICommandHandler<ActivateUserCommand>
{
    private readonly IUnitOfWork _unitOfWork;
    private readonly ILoggerAdapter<ActivateUserCommand> _logger;
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;

    public ActivateUserCommandHandler(
        IUnitOfWork unitOfWork,
        IStringLocalizer<SharedResource> sharedLocalizer, 
        ILoggerAdapter<ActivateUserCommand> logger,
        IMemoryCache cache)
    {
        _unitOfWork = unitOfWork;
        _sharedLocalizer = sharedLocalizer;
        _logger = logger;
    }

    public async Task<Result> Handle(ActivateUserCommand request,
        CancellationToken cancellationToken)
    {
        try
        {
            // An empty id fails at once with a localized Invalid error, before any lookup is made.
            if (request.UserId == UserId.Empty)
            {
                return Result.Fail(Error.Invalid($"{_sharedLocalizer["{0}Invalid", _sharedLocalizer["UserId"]]}"));
            }

            var userIdentity = _unitOfWork.Users.GetAll(true)
                .FirstOrDefault(s => s.Id == request.UserId.Value);

            // A missing user gives a NotFound result, and nothing is written.
            if (userIdentity is null)
            {
                return Result.Fail<UserId>(
                    Error.NotFound($"{_sharedLocalizer["{0}NotFound", _sharedLocalizer["UserIdentity"]]}"));
            }

            // The end date is cleared as well, which undoes the far-future date that deactivation
            // sets.
            userIdentity.LockoutEnabled = false;
            userIdentity.LockoutEnd = null;
            _unitOfWork.Users.Update(userIdentity);
            await _unitOfWork.SaveChangesAsync();

            return Result.Ok();
        }
        catch (Exception ex)
        {
            // Any exception is logged and turned into a ServerError result, so the caller only
            // ever receives a Result.
            _logger.LogError(ex, "ActivateUser");
            return Result.Fail<UserId>(Error.ServerError(ex, _sharedLocalizer["ServerError"]));
        }
    }
}
