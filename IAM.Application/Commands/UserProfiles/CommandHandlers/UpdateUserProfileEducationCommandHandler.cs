/*
 * Changes one education entry on a user's profile. It first checks that the profile id is not
 * empty and that the user, the profile and the education level exist. It then passes every request
 * field to the profile's UpdateEducation method and saves only when that method reports success.
 * Validation failures and a failed domain update come back as failed Results, and only the save is
 * wrapped in try/catch.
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

public class UpdateUserProfileEducationCommandHandler : ICommandHandler<UpdateUserProfileEducationCommand>
{
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;
    private readonly ILoggerAdapter<UpdateUserProfileEducationCommandHandler> _logger;

    public UpdateUserProfileEducationCommandHandler(
        IStringLocalizer<SharedResource> sharedLocalizer,
        IUnitOfWork unitOfWork,
        ILoggerAdapter<UpdateUserProfileEducationCommandHandler> logger)
    {
        _sharedLocalizer = sharedLocalizer;
        _unitOfWork = unitOfWork;
        _logger = logger;
    }

    public async Task<Result> Handle(UpdateUserProfileEducationCommand request, CancellationToken cancellationToken)
    {
        // An empty profile id is rejected before any database lookup.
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

        // The query is given both the user id and the profile id. Of its eight boolean flags only
        // the second is true; the experience and language handlers each set a different one.
        var userProfile = _unitOfWork.UserProfiles
            .FindWithSpecificationPattern(new GetUserProfilesSpecification(request.UserId, request.UserProfileId, false, true, false, false, false, false, false, false))
            .FirstOrDefault();
        if (userProfile == null)
        {
            return Result.Fail<UserProfileEducationId>(ValidationErrors.Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"])));
        }

        var educationLevel = _unitOfWork.EducationLevels
            .FindWithSpecificationPattern(new GetEducationLevelsSpecification(request.EducationLevelId))
            .FirstOrDefault();
        if (educationLevel == null)
        {
            return Result.Fail<UserProfileEducationId>(ValidationErrors.Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["EducationLevelId"])));
        }

        // UpdateEducation uses request.Id to choose which entry to change. This handler does not
        // look that id up itself, and a failure from the method is returned unchanged at the end.
        var updateResult = userProfile.UpdateEducation(request.Id
            , request.EducationLevelId
            , request.CountryId
            , request.EducationalEntityId
            , request.College
            , request.EducationalEntityOther
            , request.Speciality
            , request.Grade
            , request.GradeOff
            , request.RegisterYear
            , request.StillStudying
            , request.IsTechnicalEducation
            , request.GraduationYear);
        if (updateResult.Success)
        {
            try
            {
                // Saving happens only after a successful domain update, so a rejected update never
                // writes the loaded profile.
                _unitOfWork.UserProfiles.Update(userProfile);
                await _unitOfWork.SaveChangesAsync();
                return Result.Ok();
            }
            catch (Exception ex)
            {
                // Database or save errors are logged and returned as a failed Result with the
                // exception message.
                _logger.LogError(ex, "Update Education");
                return Result.Fail<UserProfileEducationId>(ValidationErrors.Error.Create(ex.Message));
            }
        }
        return Result.Fail<UserProfileEducationId>(updateResult.Error);
    }
}
