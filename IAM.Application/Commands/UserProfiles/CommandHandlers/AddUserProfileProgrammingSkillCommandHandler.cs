/*
 * Adds a programming skill to a stored user profile and returns the new skill's id as a Result;
 * the skill is made of a technical id, a number of years and a technical level. Checks run in
 * order and stop at the first failure. An empty profile id gives an Invalid error. A missing user,
 * profile, technical or technical level gives a NotFound error built from the "{0}NotFound"
 * localized template. The profile is updated and saved only when AddProgrammingSkill succeeds.
 */
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Application.Specifications;
using IAM.Shared.Base;
using IAM.Shared.Extensions;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using Microsoft.Extensions.Localization;
using BT.Logger.Abstraction;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using System.Linq;

namespace IAM.Application.Commands.UserProfiles.CommandHandlers;

public class AddUserProfileProgrammingSkillCommandHandler : ICommandHandler<AddUserProfileProgrammingSkillCommand, UserProfileProgrammingSkillId>
{
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;

    private readonly ILoggerAdapter<AddUserProfileProgrammingSkillCommandHandler> _logger;
    public AddUserProfileProgrammingSkillCommandHandler(IStringLocalizer<SharedResource> sharedLocalizer,
        IUnitOfWork unitOfWork, ILoggerAdapter<AddUserProfileProgrammingSkillCommandHandler> logger)
    {
        _sharedLocalizer = sharedLocalizer;
        _unitOfWork = unitOfWork;
        _logger = logger;
    }

    public async Task<Result<UserProfileProgrammingSkillId>> Handle(AddUserProfileProgrammingSkillCommand request,
        CancellationToken cancellationToken)
    {
        // UserProfileId.Empty is rejected before any query runs, so no lookup is made for an empty
        // id.
        if (request.UserProfileId == UserProfileId.Empty)
            return Result.Fail<UserProfileProgrammingSkillId>(Error.Invalid(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserProfileId"])));

        var userIdentity = _unitOfWork.Users.FindWithSpecificationPattern(
               new GetUsersSpecification(request.UserId, true)).FirstOrDefault();
        if (userIdentity is null)
            return Result.Fail<UserProfileProgrammingSkillId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"])));

        // Both ids must match for the profile to be found. For this lookup, only the seventh of
        // the eight boolean flags is true.
        var userProfile = _unitOfWork.UserProfiles.FindWithSpecificationPattern(
               new GetUserProfilesSpecification(request.UserId, request.UserProfileId, false, false, false, false, false, false, true, false)).FirstOrDefault();
        if (userProfile is null)
            return Result.Fail<UserProfileProgrammingSkillId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"])));

        // Both reference lookups serve only as existence checks; their loaded values are not used.
        var technical = _unitOfWork.Technicals.FindWithSpecificationPattern(
                       new GetTechnicalsSpecification(request.TechnicalId)).FirstOrDefault();
        if (technical is null)
            return Result.Fail<UserProfileProgrammingSkillId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["TechnicalId"])));

        var technicalLevel = _unitOfWork.TechnicalLevels.FindWithSpecificationPattern(
                      new GetTechnicalLevelsSpecification(request.TechnicalLevelId)).FirstOrDefault();
        if (technicalLevel is null)
            return Result.Fail<UserProfileProgrammingSkillId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["TechnicalLevelId"])));

        // The handler makes no check on request.Years itself; the domain method's result alone
        // decides success, and its error is returned at the end.
        var result = userProfile.AddProgrammingSkill(request.TechnicalId, request.Years, request.TechnicalLevelId);
        if (result.Success)
        {
            try
            {
                // The update and save run inside the try block, so a failure while writing is
                // caught below instead of leaving Handle.
                _unitOfWork.UserProfiles.Update(userProfile);
                await _unitOfWork.SaveChangesAsync();
                return Result.Ok(result.Value);
            }
            catch (System.Exception ex)
            {
                // Save errors are logged under "Add ProgrammingSkill" and returned as a failed
                // Result containing the exception text.
                _logger.LogError(ex, "Add ProgrammingSkill");
                return Result.Fail<UserProfileProgrammingSkillId>(Error.Create(ex.Message));
            }
        }

        return Result.Fail<UserProfileProgrammingSkillId>(result.Error);
    }
}
