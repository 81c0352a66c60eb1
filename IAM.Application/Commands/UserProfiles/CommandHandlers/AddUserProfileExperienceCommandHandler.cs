/*
 * Adds one work-experience entry to a stored user profile and returns the new entry's id wrapped
 * in a Result. Handle runs its checks in order and returns at the first failure. Nothing is
 * written unless the profile id is non-empty, the user, the profile and the job location all
 * exist, and the profile's AddExperience succeeds.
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

public class AddUserProfileExperienceCommandHandler : ICommandHandler<AddUserProfileExperienceCommand, UserProfileExperienceId>
{
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;

    private readonly ILoggerAdapter<AddUserProfileExperienceCommandHandler> _logger;
    public AddUserProfileExperienceCommandHandler(IStringLocalizer<SharedResource> sharedLocalizer,
        IUnitOfWork unitOfWork, ILoggerAdapter<AddUserProfileExperienceCommandHandler> logger)
    {
        _sharedLocalizer = sharedLocalizer;
        _unitOfWork = unitOfWork;
        _logger = logger;
    }

    public async Task<Result<UserProfileExperienceId>> Handle(AddUserProfileExperienceCommand request,
        CancellationToken cancellationToken)
    {
        if (request.UserProfileId == UserProfileId.Empty)
            return Result.Fail<UserProfileExperienceId>(Error.Invalid(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserProfileId"])));

        // The user record is fetched only to confirm it exists; its value is not used after the
        // null check.
        var userIdentity = _unitOfWork.Users.FindWithSpecificationPattern(
               new GetUsersSpecification(request.UserId, true)).FirstOrDefault();
        if (userIdentity is null)
            return Result.Fail<UserProfileExperienceId>(Error.NotFound(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserId"])));

        // The profile is looked up by the user id and the profile id together, so a profile held
        // under another user is not found. Of the eight boolean flags, only the third is true.
        var userProfile = _unitOfWork.UserProfiles.FindWithSpecificationPattern(
               new GetUserProfilesSpecification(request.UserId, request.UserProfileId, false, false, true, false, false, false, false, false)).FirstOrDefault();
        if (userProfile is null)
            return Result.Fail<UserProfileExperienceId>(Error.NotFound(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserId"])));

        // As with the user, the job location is loaded only as an existence check; AddExperience
        // receives the id from the request, not the loaded row.
        var jobLocation = _unitOfWork.JobLocations.FindWithSpecificationPattern(
                       new GetJobLocationsSpecification(request.JobLocationId)).FirstOrDefault();
        if (jobLocation is null)
            return Result.Fail<UserProfileExperienceId>(Error.NotFound(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["JobLocationId"])));

        var result = userProfile.AddExperience(request.Employer, request.JobTitle, request.InsideKingdom, request.IsGovernance,
            request.JobLocationId, request.StartDate, request.StillWorking, request.EndDate, request.JobDescription);
        // A failed domain result skips the save entirely, and its error is returned unchanged by
        // the final return.
        if (result.Success)
        {
            try
            {
                // The profile is marked for update and saved through the unit of work; the id
                // returned on success is the one AddExperience produced.
                _unitOfWork.UserProfiles.Update(userProfile);
                await _unitOfWork.SaveChangesAsync();
                return Result.Ok(result.Value);
            }
            catch (System.Exception ex)
            {
                // Any exception from Update or the save is logged and turned into a failed Result
                // carrying the exception message, so Handle does not throw for save errors.
                _logger.LogError(ex, "Add Experience");
                return Result.Fail<UserProfileExperienceId>(Error.Create(ex.Message));
            }
        }

        return Result.Fail<UserProfileExperienceId>(result.Error);
    }
}
