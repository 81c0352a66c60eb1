/*
 * Attaches a guardian to an existing user profile. The profile id must not be empty. The handler
 * first reads the id of the user who owns that profile, then reloads the full profile through
 * GetUserProfilesSpecification using both ids. SetGuardian on the profile builds the guardian, and
 * only a successful result leads to the update and save. Lookup failures return localized errors,
 * and save exceptions are logged and returned with their message.
 */
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Application.Specifications;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using Microsoft.Extensions.Localization;
using BT.Logger.Abstraction;
using IAM.Application.Interfaces;

namespace IAM.Application.Commands.UserProfiles.CommandHandlers;

public class AddUserProfileGuardianCommandHandler : ICommandHandler<AddUserProfileGuardianCommand, UserProfileGuardianId>
{
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;
    private readonly ILoggerAdapter<AddUserProfileGuardianCommandHandler> _logger;

    public AddUserProfileGuardianCommandHandler(IStringLocalizer<SharedResource> sharedLocalizer,
        IUnitOfWork unitOfWork, ILoggerAdapter<AddUserProfileGuardianCommandHandler> logger)
    {
        _sharedLocalizer = sharedLocalizer;
        _unitOfWork = unitOfWork;
        _logger = logger;
    }

    public async Task<Result<UserProfileGuardianId>> Handle(AddUserProfileGuardianCommand request,
        CancellationToken cancellationToken)
    {
        if (request.UserProfileId == UserProfileId.Empty)
            return Result.Fail<UserProfileGuardianId>(Error.Invalid(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserProfileId"])));

        // The specification is keyed by user and profile, so the owner's UserId must be found
        // first. If the profile does not exist, userId stays null and the second query is skipped.
        var userId = _unitOfWork.UserProfiles.GetAll(s => s.Id == request.UserProfileId).Select(s => s.UserId).FirstOrDefault();
        var userProfile = userId is null ? null : _unitOfWork.UserProfiles.FindWithSpecificationPattern(
               new GetUserProfilesSpecification(new UserId(userId), request.UserProfileId, all: true)).FirstOrDefault();
        if (userProfile is null)
            return Result.Fail<UserProfileGuardianId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserProfileId"])));

        // All of the guardian's data goes through the profile's SetGuardian, and its result
        // decides whether anything is saved.
        var result = userProfile.SetGuardian(request.FirstName, request.FatherName, request.FamilyName, request.NationalId,
            request.EmailAddress, request.Mobile1, request.Mobile2, request.RelationTypeId.Value, request.NationalityId,
            request.CountryId, request.CityId);
        if (result.Success)
        {
            try
            {
                _unitOfWork.UserProfiles.Update(userProfile);
                await _unitOfWork.SaveChangesAsync();
                // The new guardian's id is read from the profile once the save has succeeded.
                return Result.Ok(userProfile.UserProfileGuardianId.Value);
            }
            catch (System.Exception ex)
            {
                // The exception is logged under a fixed label, and its message is returned to the
                // caller as a created error.
                _logger.LogError(ex, "Add Guardian");
                return Result.Fail<UserProfileGuardianId>(Error.Create(ex.Message));
            }
        }

        return Result.Fail<UserProfileGuardianId>(result.Error);
    }
}
