/*
 * Handles an update to one project entry on a user profile. The handler first rejects an Empty
 * profile id. It then requires the user, the profile (loaded with its projects) and the referenced
 * project type to be found, and returns a localized error without writing anything if any of them
 * is missing. UpdateProject then applies the request values to the profile, and only a successful
 * result leads to saving through the unit of work. A save exception is logged and returned as a
 * failure.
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
    public class UpdateUserProfileProjectCommandHandler : ICommandHandler<UpdateUserProfileProjectCommand>
    {
        private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
        private readonly IUnitOfWork _unitOfWork;
        private readonly ILoggerAdapter<UpdateUserProfileProjectCommandHandler> _logger;

        public UpdateUserProfileProjectCommandHandler(
            IStringLocalizer<SharedResource> sharedLocalizer,
            IUnitOfWork unitOfWork, ILoggerAdapter<UpdateUserProfileProjectCommandHandler> logger)
        {
            _sharedLocalizer = sharedLocalizer;
            _unitOfWork = unitOfWork;
            _logger = logger;
        }

        public async Task<Result> Handle(UpdateUserProfileProjectCommand request, CancellationToken cancellationToken)
        {
            if (request.UserProfileId == UserProfileId.Empty)
            {
                return Result.Fail(Error.Invalid(_sharedLocalizer["{0}Invalid", _sharedLocalizer["UserProfileId"]]));
            }

            // Only the existence of the user matters here; the entity itself is not read
            // afterwards.
            var user = _unitOfWork.Users.FindWithSpecificationPattern(new GetUsersSpecification(request.UserId, true))
              .FirstOrDefault();

            if (user == null)
            {
                return Result.Fail(Error.NotFound(_sharedLocalizer["{0}NotFound", _sharedLocalizer["UserId"]]));
            }

            // projects: true tells the specification to load the profile's projects, and both the
            // user id and the profile id are passed to it.
            var userProfile = _unitOfWork.UserProfiles.FindWithSpecificationPattern(
                new GetUserProfilesSpecification(request.UserId, request.UserProfileId,
                    projects: true)).FirstOrDefault();
            if (userProfile == null)
            {
                return Result.Fail<UserProfileProjectId>(Error.NotFound(_sharedLocalizer["{0}NotFound", _sharedLocalizer["UserId"]]));
            }

            // The project type must exist, but only request.ProjectTypeId, not the loaded entity,
            // goes to UpdateProject.
            var projectType = _unitOfWork.ProjectTypes.FindWithSpecificationPattern(
                new GetProjectTypesSpecification(request.ProjectTypeId)).FirstOrDefault();
            if (projectType == null)
            {
                return Result.Fail<UserProfileProjectId>(Error.NotFound(_sharedLocalizer["{0}NotFound", _sharedLocalizer["ProjectTypeId"]]));
            }

            // Nine request values are passed to the domain method in this order; any validation of
            // name, URL, team size or description happens there, since this handler checks none of
            // them.
            Result addResult = userProfile.UpdateProject(
                request.Id, request.ProjectName, request.IsPrivate, request.Sector,
                request.ProjectTypeId, request.TeamMembersCount, request.ProjectUrl,
                request.ProjectTechnical, request.ProjectDescription);

            if (addResult.Success)
            {
                try
                {
                    // Persistence runs only on domain success; an exception from Update or
                    // SaveChangesAsync is logged as "Update Project" and returned as a failed
                    // Result with the exception message.
                    _unitOfWork.UserProfiles.Update(userProfile);
                    await _unitOfWork.SaveChangesAsync();
                    return Result.Ok();
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Update Project");
                    return Result.Fail<UserProfileProjectId>(Error.Create(e.Message));
                }
            }
            else
            {
                // The domain's own Error is forwarded unchanged.
                return Result.Fail<UserProfileProjectId>(addResult.Error);
            }
        }
    }
}
