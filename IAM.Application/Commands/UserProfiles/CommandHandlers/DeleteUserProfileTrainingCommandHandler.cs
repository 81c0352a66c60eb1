/*
 * Removes one training entry from a user profile and saves the change through the unit of work.
 * Handle first checks that the profile id is not empty and that the user exists. It then loads the
 * profile through a specification built from both the user id and the profile id, and asks the
 * profile entity to delete the training identified by request.Id. Validation, lookup and entity
 * failures come back as failed Results; only the persistence step is wrapped in try/catch, where
 * an exception is logged and turned into a failed Result carrying its message.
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

public class DeleteUserProfileTrainingCommandHandler(
    IStringLocalizer<SharedResource> sharedLocalizer,
    IUnitOfWork unitOfWork,
    ILoggerAdapter<DeleteUserProfileTrainingCommandHandler> logger) : ICommandHandler<DeleteUserProfileTrainingCommand>
{
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer = sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork = unitOfWork;
    private readonly ILoggerAdapter<DeleteUserProfileTrainingCommandHandler> _logger = logger;

    public async Task<Result> Handle(DeleteUserProfileTrainingCommand request, CancellationToken cancellationToken)
    {
        // An empty profile id is rejected before any query runs; the localized "{0}Invalid"
        // template is filled with the localized field name.
        if (request.UserProfileId == UserProfileId.Empty)
        {
            return Result.Fail(Error.Invalid(
                string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserProfileId"])));
        }

        var specUser = new GetUsersSpecification(request.UserId, true);
        var user = _unitOfWork.Users.FindWithSpecificationPattern(specUser).FirstOrDefault();
        if (user == null)
        {
            return Result.Fail(Error.NotFound(
                string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"])));
        }

        var spec = new GetUserProfilesSpecification(request.UserId, request.UserProfileId, false, false, false, true, false, false, false, false);
        var userProfile = _unitOfWork.UserProfiles.FindWithSpecificationPattern(spec).FirstOrDefault();
        // Only the first match from the specification query is used, and a null result ends the
        // call with a not-found failure.
        if (userProfile == null)
        {
            return Result.Fail<UserProfileTrainingId>(Error.NotFound(
                string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"])));
        }

        // The entity decides whether the training can be removed and reports this as a Result,
        // whose Error is passed back unchanged at the end when Success is false.
        var result = userProfile.DeleteTraining(request.Id);

        if (result.Success)
        {
            try
            {
                // Update marks the profile as modified so that SaveChangesAsync writes it, and
                // Result.Ok is returned only after the save completes.
                _unitOfWork.UserProfiles.Update(userProfile);
                await _unitOfWork.SaveChangesAsync();
                return Result.Ok();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Delete Training");
                return Result.Fail<UserProfileTrainingId>(Error.Create(e.Message));
            }
        }

        // This is reached only when DeleteTraining reported failure, so nothing is saved on this
        // path.
        return Result.Fail<UserProfileTrainingId>(result.Error);
    }
}
