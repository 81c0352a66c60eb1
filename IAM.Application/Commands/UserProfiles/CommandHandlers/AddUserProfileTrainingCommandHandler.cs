/*
 * Adds a training entry to a stored user profile and returns its new id as a Result; the entry
 * holds a name, a trainer, a start date and an end date. Handle looks up no reference data. It
 * rejects an empty profile id, requires the user and that user's profile to exist, and then calls
 * AddTraining, saving only when that succeeds.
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

public class AddUserProfileTrainingCommandHandler : ICommandHandler<AddUserProfileTrainingCommand, UserProfileTrainingId>
{
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;

    private readonly ILoggerAdapter<AddUserProfileTrainingCommandHandler> _logger;
    public AddUserProfileTrainingCommandHandler(IStringLocalizer<SharedResource> sharedLocalizer,
        IUnitOfWork unitOfWork, ILoggerAdapter<AddUserProfileTrainingCommandHandler> logger)
    {
        _sharedLocalizer = sharedLocalizer;
        _unitOfWork = unitOfWork;
        _logger = logger;
    }

    public async Task<Result<UserProfileTrainingId>> Handle(AddUserProfileTrainingCommand request,
        CancellationToken cancellationToken)
    {
        if (request.UserProfileId == UserProfileId.Empty)
            return Result.Fail<UserProfileTrainingId>(Error.Invalid(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserProfileId"])));

        var userIdentity = _unitOfWork.Users.FindWithSpecificationPattern(
               new GetUsersSpecification(request.UserId, true)).FirstOrDefault();
        // This is an existence check only; a missing user yields a NotFound error from the
        // localized "{0}NotFound" template.
        if (userIdentity is null)
            return Result.Fail<UserProfileTrainingId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"])));

        // Both ids must match. Only the fourth of the eight boolean flags is true.
        var userProfile = _unitOfWork.UserProfiles.FindWithSpecificationPattern(
               new GetUserProfilesSpecification(request.UserId, request.UserProfileId, false, false, false, true, false, false, false, false)).FirstOrDefault();
        if (userProfile is null)
            return Result.Fail<UserProfileTrainingId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"])));

        // No date check is made here; success or failure comes entirely from the result of
        // AddTraining.
        var result = userProfile.AddTraining(request.Name, request.Trainer, request.StartDate, request.EndDate);
        // Only a successful domain result leads to a write; otherwise the domain error is returned
        // unchanged at the end.
        if (result.Success)
        {
            try
            {
                _unitOfWork.UserProfiles.Update(userProfile);
                await _unitOfWork.SaveChangesAsync();
                return Result.Ok(result.Value);
            }
            catch (System.Exception ex)
            {
                // Save exceptions are logged and converted into a failed Result carrying the
                // exception message.
                _logger.LogError(ex, "Add Training");
                return Result.Fail<UserProfileTrainingId>(Error.Create(ex.Message));
            }
        }

        return Result.Fail<UserProfileTrainingId>(result.Error);
    }
}
