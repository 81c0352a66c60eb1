/*
 * Changes one work-experience entry on a user's profile. It rejects an empty profile id and
 * requires the user, the profile and the job location to exist. It then hands the request's
 * employer, title, dates and flags to the profile's UpdateExperience method. Only a successful
 * result from that method leads to Update and SaveChangesAsync; any other result's error is
 * returned as a failed Result.
 */
using BT.Logger.Abstraction;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using Microsoft.Extensions.Localization;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IAM.Application.Commands.UserProfiles.CommandHandlers;

public class UpdateUserProfileExperienceCommandHandler : ICommandHandler<UpdateUserProfileExperienceCommand>
{
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;
    private readonly ILoggerAdapter<UpdateUserProfileExperienceCommandHandler> _logger;

    public UpdateUserProfileExperienceCommandHandler(
        IStringLocalizer<SharedResource> sharedLocalizer,
        IUnitOfWork unitOfWork,
        ILoggerAdapter<UpdateUserProfileExperienceCommandHandler> logger)
    {
        _sharedLocalizer = sharedLocalizer;
        _unitOfWork = unitOfWork;
        _logger = logger;
    }

    public async Task<Result> Handle(UpdateUserProfileExperienceCommand request, CancellationToken cancellationToken)
    {
        if (request.UserProfileId.Equals(UserProfileId.Empty))
        {
            return Result.Fail(ValidationErrors.Error.Invalid(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserProfileId"])));
        }
        var user = _unitOfWork.Users
            .FindWithSpecificationPattern(new GetUsersSpecification(request.UserId, true)).FirstOrDefault();
        if (user == null)
        {
            return Result.Fail(ValidationErrors.Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"])));
        }

        // The query has the same shape as in the education handler, but here the third boolean is
        // set and all the others are false.
        var userProfile = _unitOfWork.UserProfiles
            .FindWithSpecificationPattern(new GetUserProfilesSpecification(request.UserId, request.UserProfileId, false, false, true, false, false, false, false, false))
            .FirstOrDefault();
        if (userProfile == null)
        {
            return Result.Fail<UserProfileExperienceId>(ValidationErrors.Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"])));
        }

        // Only JobLocationId is checked against stored data. Employer, title, dates and
        // description are passed through as given.
        var jobLocation = _unitOfWork.JobLocations
            .FindWithSpecificationPattern(new GetJobLocationsSpecification(request.JobLocationId))
            .FirstOrDefault();
        if (jobLocation == null)
        {
            return Result.Fail<UserProfileExperienceId>(ValidationErrors.Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["JobLocationId"])));
        }

        // request.Id selects which experience entry is changed. StillWorking and EndDate both
        // reach the domain method, which is left to decide how they combine.
        var updateResult = userProfile.UpdateExperience(request.Id
            , request.Employer
            , request.JobTitle
            , request.InsideKingdom
            , request.IsGovernance
            , request.JobLocationId
            , request.StartDate
            , request.StillWorking
            , request.EndDate
            , request.JobDescription);

        if (updateResult.Success)
        {
            try
            {
                // Persisting is skipped entirely when updateResult fails, so nothing is written
                // for a rejected change.
                _unitOfWork.UserProfiles.Update(userProfile);
                await _unitOfWork.SaveChangesAsync();
                return Result.Ok();
            }
            catch (Exception ex)
            {
                // Exceptions while saving are logged under "Update Experience" and become a failed
                // Result with the exception's message.
                _logger.LogError(ex, "Update Experience");
                return Result.Fail<UserProfileExperienceId>(ValidationErrors.Error.Create(ex.Message));
            }
        }
        return Result.Fail<UserProfileExperienceId>(updateResult.Error);
    }
}
