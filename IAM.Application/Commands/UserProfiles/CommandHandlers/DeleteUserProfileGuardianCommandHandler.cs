/*
 * Removes the guardian from a user profile. Unlike the add and update handlers, this one takes the
 * user id from the request, so a profile is found only if it belongs to that user. The profile
 * must also hold exactly the guardian whose id the request names. RemoveGuardian on the profile
 * performs the removal, and only a successful result is followed by the update and save. Failures
 * return localized errors, and save exceptions are logged.
 */
using BT.Logger.Abstraction;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using IAM.Shared.Ids;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.CommandHandlers;

public class DeleteUserProfileGuardianCommandHandler(
    IStringLocalizer<SharedResource> sharedLocalizer,
    IUnitOfWork unitOfWork,
    ILoggerAdapter<DeleteUserProfileGuardianCommandHandler> logger) : ICommandHandler<DeleteUserProfileGuardianCommand>
{
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer = sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork = unitOfWork;
    private readonly ILoggerAdapter<DeleteUserProfileGuardianCommandHandler> _logger = logger;

    public async Task<Result> Handle(DeleteUserProfileGuardianCommand request, CancellationToken cancellationToken)
    {
        if (request.UserProfileId == UserProfileId.Empty)
        {
            return Result.Fail(Error.Invalid(
                string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserProfileId"])));
        }

        // Passing all: true together with both ids scopes the lookup to this user's profile.
        var spec = new GetUserProfilesSpecification(request.UserId, request.UserProfileId, all: true);
        var userProfile = _unitOfWork.UserProfiles.FindWithSpecificationPattern(spec).FirstOrDefault();
        if (userProfile == null)
        {
            // The message names UserId because the lookup is scoped to the user given in the
            // request.
            return Result.Fail(Error.NotFound(
                string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"])));
        }

        // A profile that holds a different guardian is reported as guardian not found.
        if (userProfile.UserProfileGuardianId != request.Id)
        {
            return Result.Fail(Error.NotFound(
                string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserProfileGuardianId"])));
        }

        var result = userProfile.RemoveGuardian();

        if (result.Success)
        {
            try
            {
                _unitOfWork.UserProfiles.Update(userProfile);
                await _unitOfWork.SaveChangesAsync();
                return Result.Ok();
            }
            catch (Exception e)
            {
                // The exception is logged under a fixed label, and its message is returned as a
                // created error.
                _logger.LogError(e, "Delete Guardian");
                return Result.Fail(Error.Create(e.Message));
            }
        }

        return Result.Fail(result.Error);
    }
}
