/*
 * Handles an update to one training entry on a user profile. After rejecting an Empty profile id,
 * it requires both the user and the profile, loaded with its trainings, to be found. Unlike the
 * skill and project handlers, it looks up no reference data. UpdateTraining receives the request
 * values, and only a successful result is saved through the unit of work, with save exceptions
 * logged and returned as a failure.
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
    public class UpdateUserProfileTrainingCommandHandler : ICommandHandler<UpdateUserProfileTrainingCommand>
    {
        private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
        private readonly IUnitOfWork _unitOfWork;
        private readonly ILoggerAdapter<UpdateUserProfileTrainingCommandHandler> _logger;

        public UpdateUserProfileTrainingCommandHandler(
            IStringLocalizer<SharedResource> sharedLocalizer,
            IUnitOfWork unitOfWork,
            ILoggerAdapter<UpdateUserProfileTrainingCommandHandler> logger)
        {
            _sharedLocalizer = sharedLocalizer;
            _unitOfWork = unitOfWork;
            _logger = logger;
        }

        public async Task<Result> Handle(UpdateUserProfileTrainingCommand request, CancellationToken cancellationToken)
        {
            if (request.UserProfileId == UserProfileId.Empty)
            {
                return Result.Fail(Error.Invalid(_sharedLocalizer["{0}Invalid", _sharedLocalizer["UserProfileId"]]));
            }

            // The user lookup serves only as an existence check before the profile is loaded.
            var user = _unitOfWork.Users.FindWithSpecificationPattern(new GetUsersSpecification(request.UserId, true))
              .FirstOrDefault();

            if (user == null)
            {
                return Result.Fail(Error.NotFound(_sharedLocalizer["{0}NotFound", _sharedLocalizer["UserId"]]));
            }

            // trainings: true asks the specification to load the profile's training entries
            // together with the profile.
            var userProfile = _unitOfWork.UserProfiles.FindWithSpecificationPattern(
                new GetUserProfilesSpecification(request.UserId, request.UserProfileId,
                    trainings: true)).FirstOrDefault();
            if (userProfile == null)
            {
                return Result.Fail<UserProfileTrainingId>(Error.NotFound(_sharedLocalizer["{0}NotFound", _sharedLocalizer["UserId"]]));
            }


            // The start and end dates go straight to the domain method; this handler checks
            // nothing about them itself, so any ordering rule lives in UpdateTraining.
            Result addResult = userProfile.UpdateTraining(request.Id, request.Name, request.Trainer, request.StartDate, request.EndDate);
            if (addResult.Success)
            {
                try
                {
                    // Reached only when the domain update succeeded; a failure in Update or
                    // SaveChangesAsync is logged as "Update Training" and becomes a failed Result
                    // with the exception message.
                    _unitOfWork.UserProfiles.Update(userProfile);
                    await _unitOfWork.SaveChangesAsync();
                    return Result.Ok();
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Update Training");
                    return Result.Fail<UserProfileTrainingId>(Error.Create(e.Message));
                }
            }
            else
            {
                return Result.Fail<UserProfileTrainingId>(addResult.Error);
            }
        }
    }
}
