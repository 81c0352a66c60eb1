/*
 * Adds a project entry to a stored user profile and returns the new project's id as a Result. The
 * entry holds a name, a privacy flag, a sector, a project type, a team size, a URL, technical
 * details and a description. The handler rejects an empty profile id, then requires the user, that
 * user's profile and the project type to exist, returning the first failure. When AddProject
 * succeeds, the profile is updated and saved; a save exception becomes a failed Result.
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

public class AddUserProfileProjectCommandHandler : ICommandHandler<AddUserProfileProjectCommand, UserProfileProjectId>
{
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;

    private readonly ILoggerAdapter<AddUserProfileProjectCommandHandler> _logger;
    public AddUserProfileProjectCommandHandler(IStringLocalizer<SharedResource> sharedLocalizer,
        IUnitOfWork unitOfWork, ILoggerAdapter<AddUserProfileProjectCommandHandler> logger)
    {
        _sharedLocalizer = sharedLocalizer;
        _unitOfWork = unitOfWork;
        _logger = logger;
    }

    public async Task<Result<UserProfileProjectId>> Handle(AddUserProfileProjectCommand request,
        CancellationToken cancellationToken)
    {
        if (request.UserProfileId == UserProfileId.Empty)
            return Result.Fail<UserProfileProjectId>(Error.Invalid(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserProfileId"])));

        var userIdentity = _unitOfWork.Users.FindWithSpecificationPattern(
               new GetUsersSpecification(request.UserId, true)).FirstOrDefault();
        if (userIdentity is null)
            return Result.Fail<UserProfileProjectId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"])));

        // The profile must match both the user id and the profile id. The sixth of the eight
        // boolean flags is the only one set.
        var userProfile = _unitOfWork.UserProfiles.FindWithSpecificationPattern(
               new GetUserProfilesSpecification(request.UserId, request.UserProfileId, false, false, false, false, false,
               true, false, false)).FirstOrDefault();
        if (userProfile is null)
            return Result.Fail<UserProfileProjectId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"])));
        // The project type is checked for existence only; AddProject gets the id from the request.
        var projectType = _unitOfWork.ProjectTypes.FindWithSpecificationPattern(
                       new GetProjectTypesSpecification(request.ProjectTypeId)).FirstOrDefault();
        if (projectType is null)
            return Result.Fail<UserProfileProjectId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["ProjectTypeId"])));

        // TeamMembersCount, ProjectUrl and the other fields are not validated here; anything
        // AddProject rejects comes back as result.Error at the end.
        var result = userProfile.AddProject(request.ProjectName, request.IsPrivate, request.Sector, request.ProjectTypeId, 
            request.TeamMembersCount, request.ProjectUrl,request.ProjectTechnical, request.ProjectDescription);
        if (result.Success)
        {
            try
            {
                _unitOfWork.UserProfiles.Update(userProfile);
                await _unitOfWork.SaveChangesAsync();
                // On success, the returned id is the one produced by AddProject, not one read back
                // after saving.
                return Result.Ok(result.Value);
            }
            catch (System.Exception ex)
            {
                // Exceptions from Update or SaveChangesAsync are logged and reported as a failed
                // Result with the exception message, not rethrown.
                _logger.LogError(ex, "Add Project");
                return Result.Fail<UserProfileProjectId>(Error.Create(ex.Message));
            }
        }

        return Result.Fail<UserProfileProjectId>(result.Error);
    }
}
