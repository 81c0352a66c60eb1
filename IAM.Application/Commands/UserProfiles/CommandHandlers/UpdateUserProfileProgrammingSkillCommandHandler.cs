/*
 * Handles an update to one programming skill on a user profile by checking every referenced entity
 * in turn, then delegating the change to the profile domain object. The checks run in a fixed
 * order: the profile id must not be Empty, then the user, the profile (loaded with its skills),
 * the technical and the technical level must all be found. Each failed check returns early with a
 * localized Invalid or NotFound error, and nothing is written. Only after UpdateProgrammingSkill
 * succeeds is the profile saved through the unit of work; exceptions from saving are logged and
 * returned as a failed Result.
 */
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Extensions;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using Microsoft.Extensions.Localization;
using BT.Logger.Abstraction;

namespace IAM.Application.Commands.UserProfiles.CommandHandlers
{
    public class UpdateUserProfileProgrammingSkillCommandHandler : ICommandHandler<UpdateUserProfileProgrammingSkillCommand>
    {
        private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
        private readonly IUnitOfWork _unitOfWork;
        private readonly ILoggerAdapter<UpdateUserProfileProgrammingSkillCommandHandler> _logger;

        public UpdateUserProfileProgrammingSkillCommandHandler(
            IStringLocalizer<SharedResource> sharedLocalizer,
            IUnitOfWork unitOfWork, ILoggerAdapter<UpdateUserProfileProgrammingSkillCommandHandler> logger)
        {
            _sharedLocalizer = sharedLocalizer;
            _unitOfWork = unitOfWork;
            _logger = logger;
        }

        public async Task<Result> Handle(UpdateUserProfileProgrammingSkillCommand request, CancellationToken cancellationToken)
        {
            // An Empty profile id is rejected before any repository query runs.
            if (request.UserProfileId == UserProfileId.Empty)
            {
                return Result.Fail(Error.Invalid(_sharedLocalizer["{0}Invalid", _sharedLocalizer["UserProfileId"]]));
            }

            // The user is only checked for existence; the loaded entity is not used after the null
            // check.
            var user = _unitOfWork.Users.FindWithSpecificationPattern(new GetUsersSpecification(request.UserId, true))
              .FirstOrDefault();

            if (user == null)
            {
                return Result.Fail(Error.NotFound(_sharedLocalizer["{0}NotFound", _sharedLocalizer["UserId"]]));
            }

            // The specification receives both the user id and the profile id, and skills: true
            // asks for the profile's skill collection to be loaded with it.
            var userProfile = _unitOfWork.UserProfiles.FindWithSpecificationPattern(
                new GetUserProfilesSpecification(request.UserId, request.UserProfileId,
                    skills: true)).FirstOrDefault();
            if (userProfile == null)
            {
                return Result.Fail<UserProfileProgrammingSkillId>(Error.NotFound(_sharedLocalizer["{0}NotFound", _sharedLocalizer["UserId"]]));
            }

            // The technical and the technical level are only checked for existence; their ids from
            // the request, not the loaded entities, are passed to the domain method.
            var technical = _unitOfWork.Technicals.FindWithSpecificationPattern(
                new GetTechnicalsSpecification(request.TechnicalId)).FirstOrDefault();
            if (technical == null)
            {
                return Result.Fail<UserProfileProgrammingSkillId>(Error.NotFound(_sharedLocalizer["{0}NotFound", _sharedLocalizer["TechnicalId"]]));
            }

            var technicalLevel = _unitOfWork.TechnicalLevels.FindWithSpecificationPattern(
                new GetTechnicalLevelsSpecification(request.TechnicalLevelId)).FirstOrDefault();
            if (technicalLevel == null)
            {
                return Result.Fail<UserProfileProgrammingSkillId>(Error.NotFound(_sharedLocalizer["{0}NotFound", _sharedLocalizer["TechnicalLevelId"]]));
            }

            // The domain method reports failure through its Result instead of throwing, and the if
            // that follows on the same line branches on that outcome.
            Result addResult = userProfile.UpdateProgrammingSkill(
                request.Id,
                request.TechnicalId,
                request.Years,
                request.TechnicalLevelId); if (addResult.Success)
            {
                try
                {
                    // Saving happens only after the domain update succeeded; any exception from
                    // Update or SaveChangesAsync is logged and turned into a failed Result
                    // carrying the exception message, so it does not reach the caller.
                    _unitOfWork.UserProfiles.Update(userProfile);
                    await _unitOfWork.SaveChangesAsync();
                    return Result.Ok();
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Update ProgrammingSkill");
                    return Result.Fail<UserProfileProgrammingSkillId>(Error.Create(e.Message));
                }
            }
            else
            {
                // A domain failure is passed back with its original Error unchanged.
                return Result.Fail<UserProfileProgrammingSkillId>(addResult.Error);
            }
        }
    }
}
