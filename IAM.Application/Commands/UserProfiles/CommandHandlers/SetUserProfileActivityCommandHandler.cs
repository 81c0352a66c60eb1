/*
 * Marks one of a user's profiles as active by calling SetIsActive on it, then saves the user and
 * the profile. Handle checks both ids for emptiness, loads the user by specification, and finds
 * the profile by id within the user's UserProfiles collection. It then marks both entities as
 * updated before a single SaveChangesAsync call. The whole body sits inside one try/catch, so an
 * exception from a lookup or from saving is logged and returned as a failed Result with the
 * exception message instead of propagating. On success the requested profile id is returned.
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

public class SetUserProfileActivityCommandHandler(
    IStringLocalizer<SharedResource> sharedLocalizer,
    IUnitOfWork unitOfWork,
    ILoggerAdapter<SetUserProfileActivityCommand> logger) : ICommandHandler<SetUserProfileActivityCommand, UserProfileId>
{
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer = sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork = unitOfWork;
    private readonly ILoggerAdapter<SetUserProfileActivityCommand> _logger = logger;

    public async Task<Result<UserProfileId>> Handle(SetUserProfileActivityCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // The user id is checked before the profile id, so a request with both ids empty
            // reports only the user id.
            if (request.UserId == UserId.Empty)
            {
                return Result.Fail<UserProfileId>(Error.Invalid(
                    string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserId"])));
            }

            if (request.Id == UserProfileId.Empty)
            {
                return Result.Fail<UserProfileId>(Error.Invalid(
                    string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserProfileId"])));
            }

            var specUser = new GetUsersSpecification(request.UserId, true);
            var user = _unitOfWork.Users.FindWithSpecificationPattern(specUser).FirstOrDefault();
            if (user == null)
            {
                return Result.Fail<UserProfileId>(Error.NotFound(
                    string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"])));
            }

            // The profile is searched for in memory among the loaded user's profiles, so a profile
            // id that belongs to a different user is not found here.
            var userProfile = user.UserProfiles.FirstOrDefault(s => s.Id == request.Id);
            if (userProfile == null)
            {
                return Result.Fail<UserProfileId>(Error.NotFound(
                    string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["Id"])));
            }

            // The entity decides what SetIsActive changes, and the handler reads no result from
            // this call.
            userProfile.SetIsActive();
            // Both the user and the profile are marked as updated so that the one SaveChangesAsync
            // call below persists them together.
            _unitOfWork.Users.Update(user);
            _unitOfWork.UserProfiles.Update(userProfile);
            await _unitOfWork.SaveChangesAsync();

            return Result.Ok(request.Id);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Update Profile");
            return Result.Fail<UserProfileId>(Error.Create(e.Message));
        }        
    }
}
