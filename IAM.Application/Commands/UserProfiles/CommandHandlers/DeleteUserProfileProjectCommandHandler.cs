/*
 * Removes one project entry from a user profile. Handle rejects an empty profile id, confirms the
 * user exists, and loads the profile matching both the user id and the profile id. The profile's
 * DeleteProject performs the removal and reports success or failure in a Result. On success,
 * Update and SaveChangesAsync persist the change. On failure, the domain error is returned
 * unsaved. An exception during saving is logged and mapped to a failed Result carrying the
 * exception message.
 */
using BT.Logger.Abstraction;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Shared;
using IAM.Shared.Base;
using IAM.Shared.Constants;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Interfaces.ValidationErrors;
using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.CommandHandlers
{
    public class DeleteUserProfileProjectCommandHandler : ICommandHandler<DeleteUserProfileProjectCommand>
    {
        #region Private members

        private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
        private readonly IUnitOfWork _unitOfWork;
        private readonly ILoggerAdapter<DeleteUserProfileProjectCommandHandler> _logger;
        #endregion

        #region Ctor
        public DeleteUserProfileProjectCommandHandler(
            IStringLocalizer<SharedResource> sharedLocalizer,
            IUnitOfWork unitOfWork,
            ILoggerAdapter<DeleteUserProfileProjectCommandHandler> logger)
        {
            _sharedLocalizer = sharedLocalizer;
            _unitOfWork = unitOfWork;
            _logger = logger;
        }
        #endregion

        #region Public 
        /// <summary>
        /// Deletes the specified project item from the user profile.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        public async Task<Result> Handle(DeleteUserProfileProjectCommand request, CancellationToken cancellationToken)
        {
            if (request.UserProfileId == UserProfileId.Empty)
            {
                return Result
                    .Fail(Error.Invalid(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserProfileId"])));
            }
            // The user lookup only gates the flow: a missing user gives not-found, and the loaded
            // object is not used again.
            var userIdentity = _unitOfWork
                .Users
                .FindWithSpecificationPattern(new GetUsersSpecification(request.UserId, true))
                .FirstOrDefault();
            if (userIdentity is null)
            {
                return Result
                    .Fail(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"])));
            }
            // Requiring both ids means a profile owned by another user is treated as not found.
            // The sixth of the eight flags is the single true one here; sibling delete handlers
            // each set a different one.
            var profile = _unitOfWork
                .UserProfiles
                .FindWithSpecificationPattern(new GetUserProfilesSpecification(
                    request.UserId, 
                    request.UserProfileId, 
                    false, 
                    false,
                    false,
                    false,
                    false,
                    true,
                    false,
                    false)).FirstOrDefault();

            if (profile is null)
            {
                return Result.Fail<UserProfileProjectId>
                    (Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"])));
            }

            // The profile checks request.Id and removes the project in memory; no data is written
            // until the save below.
            var result = profile.DeleteProject(request.Id);
            if (result.Success)
            {
                try
                {
                    // Update precedes SaveChangesAsync so the unit of work includes the changed
                    // profile in what it saves.
                    _unitOfWork.UserProfiles.Update(profile);

                    await _unitOfWork.SaveChangesAsync();
                    return Result.Ok();
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Delete Project");
                    return Result.Fail<UserProfileProjectId>
                        (Error.Create(ex.Message));
                }
            }
            // Only a failed DeleteProject reaches this line; its error is passed back and no save
            // occurs.
            return Result.Fail<UserProfileProjectId>(result.Error);
        }
        #endregion
    }
}
