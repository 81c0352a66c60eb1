/*
 * Sets a key/value entry on one of a user's profiles through the profile's SetExtra method and
 * then saves the user. Handle validates both ids, loads the user by specification, finds the
 * profile by id within that user's profiles, and lets SetExtra decide whether the pair is
 * accepted. The profile is marked as updated only when SetExtra succeeds, but the user update and
 * save run in both cases and return the requested profile id when the save succeeds. An exception
 * during saving is logged and returned as a failed Result carrying its message.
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

public class SetUserProfileExtraCommandHandler(
    IStringLocalizer<SharedResource> sharedLocalizer,
    IUnitOfWork unitOfWork,
    ILoggerAdapter<SetUserProfileExtraCommand> logger) : ICommandHandler<SetUserProfileExtraCommand, UserProfileId>
{
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer = sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork = unitOfWork;
    private readonly ILoggerAdapter<SetUserProfileExtraCommand> _logger = logger;

    public async Task<Result<UserProfileId>> Handle(SetUserProfileExtraCommand request, CancellationToken cancellationToken)
    {
        // The user id is validated before the profile id, and each failure fills the localized
        // "{0}Invalid" template with the field's localized name.
        if (request.UserId == UserId.Empty)
        {
            return Result.Fail<UserProfileId>(Error.Invalid(
                    string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserId"])));
        }

        if (request.UserProfileId == UserProfileId.Empty)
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

        // The lookup runs in memory over the loaded user's profiles, so only a profile owned by
        // this user can match.
        var userProfile = user.UserProfiles.FirstOrDefault(s => s.Id == request.UserProfileId);
        if (userProfile == null)
        {
            return Result.Fail<UserProfileId>(Error.NotFound(
                string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserProfileId"])));
        }

        // Only Success is read from this Result, and it decides whether the profile is marked as
        // updated.
        var result = userProfile.SetExtra(request.Key, request.Value);
        if (result.Success)
        {
            _unitOfWork.UserProfiles.Update(userProfile);
        }


        try
        {
            // This runs whether or not SetExtra succeeded, and on a successful save the id
            // returned is request.UserProfileId.
            _unitOfWork.Users.Update(user);
            await _unitOfWork.SaveChangesAsync();

            return Result.Ok(request.UserProfileId);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Update Profile");
            return Result.Fail<UserProfileId>(Error.Create(e.Message));
        }
    }
}
