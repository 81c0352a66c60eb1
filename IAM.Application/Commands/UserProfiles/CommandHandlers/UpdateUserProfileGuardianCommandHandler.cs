/*
 * Overwrites the fields of a profile's existing guardian with the values in the request. Like the
 * add handler, it reads the owning user's id from the profile id and then loads the profile
 * through GetUserProfilesSpecification. GetGuardian must succeed, and the guardian it returns must
 * carry the id the request names. The guardian's properties are assigned directly, the profile is
 * updated and saved, and the guardian id is returned. Lookup failures give localized invalid or
 * not-found errors, and save exceptions are logged and returned with their message.
 */
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using Microsoft.Extensions.Localization;
using BT.Logger.Abstraction;

namespace IAM.Application.Commands.UserProfiles.CommandHandlers
{
    public class UpdateUserProfileGuardianCommandHandler : ICommandHandler<UpdateUserProfileGuardianCommand, UserProfileGuardianId>
    {
        private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
        private readonly IUnitOfWork _unitOfWork;
        private readonly ILoggerAdapter<UpdateUserProfileGuardianCommandHandler> _logger;

        public UpdateUserProfileGuardianCommandHandler(
            IStringLocalizer<SharedResource> sharedLocalizer,
            IUnitOfWork unitOfWork,
            ILoggerAdapter<UpdateUserProfileGuardianCommandHandler> logger)
        {
            _sharedLocalizer = sharedLocalizer;
            _unitOfWork = unitOfWork;
            _logger = logger;
        }

        public async Task<Result<UserProfileGuardianId>> Handle(UpdateUserProfileGuardianCommand request, CancellationToken cancellationToken)
        {
            if (request.UserProfileId == UserProfileId.Empty)
            {
                // Here the localizer indexer that takes arguments does the formatting, where the
                // add and delete handlers call string.Format.
                return Result.Fail<UserProfileGuardianId>(Error.Invalid(_sharedLocalizer["{0}Invalid", _sharedLocalizer["UserProfileId"]]));
            }

            // The owner's UserId is needed because the specification is keyed by user and profile.
            // If the profile id does not exist, userId is null and no profile is loaded.
            var userId = _unitOfWork.UserProfiles.GetAll(s => s.Id == request.UserProfileId).Select(s => s.UserId).FirstOrDefault();
            var userProfile = userId is null ? null : _unitOfWork.UserProfiles.FindWithSpecificationPattern(
                new GetUserProfilesSpecification(new UserId(userId), request.UserProfileId, all: true)).FirstOrDefault();
            if (userProfile == null)
            {
                return Result.Fail<UserProfileGuardianId>(Error.NotFound(_sharedLocalizer["{0}NotFound", _sharedLocalizer["UserProfileId"]]));
            }

            var guardian = userProfile.GetGuardian();
            // This fails when the profile has no guardian or holds a different one, so a request
            // cannot edit a guardian through someone else's profile id.
            if (guardian.Failure || guardian.Value.Id != request.Id)
            {
                return Result.Fail<UserProfileGuardianId>(Error.NotFound(_sharedLocalizer["{0}NotFound", _sharedLocalizer["UserProfileGuardianId"]]));
            }

            // Every field is replaced from the request. Optional values that are absent in the
            // request overwrite the stored ones.
            guardian.Value.FirstName = request.FirstName;
            guardian.Value.FatherName = request.FatherName;
            guardian.Value.FamilyName = request.FamilyName;
            guardian.Value.NationalId = request.NationalId;
            guardian.Value.EmailAddress = request.EmailAddress;
            guardian.Value.Mobile1 = request.Mobile1;
            guardian.Value.Mobile2 = request.Mobile2;
            guardian.Value.RelationTypeId = request.RelationTypeId;
            guardian.Value.NationalityId = request.NationalityId;
            guardian.Value.CountryId = request.CountryId;
            guardian.Value.CityId = request.CityId;
            try
            {
                // The profile, not the guardian, is passed to Update, and the guardian's edits are
                // saved with it.
                _unitOfWork.UserProfiles.Update(userProfile);
                await _unitOfWork.SaveChangesAsync();
                return Result.Ok(guardian.Value.Id);
            }
            catch (Exception e)
            {
                // The exception is logged under a fixed label, and its message is returned as a
                // created error.
                _logger.LogError(e, "Update Guardian");
                return Result.Fail<UserProfileGuardianId>(Error.Create(e.Message));
            }
        }
    }
}
