/*
 * Adds an education entry to an existing user profile. The handler checks the profile id, the
 * user, the profile and the education level in turn. It then lets the profile build the entry
 * through AddEducation and saves the profile only when that call succeeds. The first failing check
 * returns a localized error and writes nothing. The domain's own error from AddEducation is passed
 * through unchanged.
 */
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.CommandHandlers;

public class AddUserProfileEducationCommandHandler : ICommandHandler<AddUserProfileEducationCommand, UserProfileEducationId>
{
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;
    private readonly BT.Logger.Abstraction.ILoggerAdapter<AddUserProfileEducationCommandHandler> _logger;

    public AddUserProfileEducationCommandHandler(IStringLocalizer<SharedResource> sharedLocalizer, IUnitOfWork unitOfWork, BT.Logger.Abstraction.ILoggerAdapter<AddUserProfileEducationCommandHandler> logger)
    {
        _sharedLocalizer = sharedLocalizer;
        _unitOfWork = unitOfWork;
        _logger = logger;
    }

    public async Task<Result<UserProfileEducationId>> Handle(AddUserProfileEducationCommand request, CancellationToken cancellationToken)
    {
        // Only the profile id is checked for emptiness here. The user id is checked solely by the
        // user lookup that follows.
        if (request.UserProfileId == UserProfileId.Empty)
        {
            return Result.Fail<UserProfileEducationId>(Error.Invalid(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserProfileId"])));
        }
        
        var user = _unitOfWork.Users.FindWithSpecificationPattern(new GetUsersSpecification(request.UserId, true)).FirstOrDefault();
        if (user == null)
        {
            return Result.Fail<UserProfileEducationId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"])));
        }

        // The profile lookup is built from both the user id and the profile id, together with two
        // flags. A null result is reported as the profile not being found.
        var profile = _unitOfWork.UserProfiles.FindWithSpecificationPattern(new GetUserProfilesSpecification(request.UserId, 
                                                                                                             request.UserProfileId, 
                                                                                                             false,
                                                                                                             true)).FirstOrDefault();
        
        if (profile == null)
        {
            return Result.Fail<UserProfileEducationId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["userProfile"])));
        }

        // Only the education level is looked up here. Country, educational entity and the other
        // fields go to AddEducation without a lookup in this handler.
        var educationLevel = _unitOfWork.EducationLevels.FindWithSpecificationPattern(new GetEducationLevelsSpecification(request.EducationLevelId)).FirstOrDefault();
        if (educationLevel == null)
        {
            return Result.Fail<UserProfileEducationId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["EducationLevelId"])));
        }

        // AddEducation returns a result whose Success, Value and Error are used below. On success,
        // Value is the new education entry's id.
        var result = profile.AddEducation(request.EducationLevelId,
                                          request.CountryId,
                                          request.EducationalEntityId, 
                                          request.College, 
                                          request.EducationalEntityOther, 
                                          request.Speciality, 
                                          request.Grade, 
                                          request.GradeOff, 
                                          request.RegisterYear, 
                                          request.StillStudying,
                                          request.IsTechnicalEducation, 
                                          request.GraduationYear);
    
        // The profile is saved only when AddEducation succeeded. A save exception is logged under
        // "Add Education" and turned into a failed Result carrying the exception message.
        if (result.Success)
        {
            try
            {
                _unitOfWork.UserProfiles.Update(profile);
                await _unitOfWork.SaveChangesAsync();
            
                return Result.Ok<UserProfileEducationId>(result.Value);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Add Education");
                return Result.Fail<UserProfileEducationId>(Error.Create(e.Message));
            }
        }

        // Reached only when AddEducation failed. Its Error is returned as it is.
        return Result.Fail<UserProfileEducationId>(result.Error);
    }
}
