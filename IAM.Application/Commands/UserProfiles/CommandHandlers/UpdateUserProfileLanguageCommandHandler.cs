/*
 * Changes the language and proficiency level of one language entry on a user's profile. The
 * handler checks, in order, the profile id, the user, the profile, the language and the language
 * level. It returns a failed Result at the first one that is empty or missing. When all of them
 * exist, the profile's UpdateLanguage method applies the change, and its result decides whether
 * the profile is saved or its error is returned.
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

public class UpdateUserProfileLanguageCommandHandler : ICommandHandler<UpdateUserProfileLanguageCommand>
{
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;
    private readonly ILoggerAdapter<UpdateUserProfileLanguageCommandHandler> _logger;

    public UpdateUserProfileLanguageCommandHandler(
        IStringLocalizer<SharedResource> sharedLocalizer,
        IUnitOfWork unitOfWork,
        ILoggerAdapter<UpdateUserProfileLanguageCommandHandler> logger)
    {
        _sharedLocalizer = sharedLocalizer;
        _unitOfWork = unitOfWork;
        _logger = logger;
    }

    public async Task<Result> Handle(UpdateUserProfileLanguageCommand request, CancellationToken cancellationToken)
    {
        // The check order decides which error a caller sees: an empty profile id is reported
        // before a missing user.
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

        // Here the fifth boolean is true and the rest are false, which is the only difference from
        // the education and experience queries.
        var userProfile = _unitOfWork.UserProfiles
            .FindWithSpecificationPattern(new GetUserProfilesSpecification(request.UserId, request.UserProfileId, false, false, false, false, true, false, false, false))
            .FirstOrDefault();
        if (userProfile == null)
        {
            return Result.Fail<UserProfileLanguageId>(ValidationErrors.Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"])));
        }
        
        // The language and the level must each exist on their own; this handler does not check
        // whether they go together.
        var language = _unitOfWork.Languages
            .FindWithSpecificationPattern(new GetLanguagesSpecification(request.LanguageId))
            .FirstOrDefault();
        if (language == null)
        {
            return Result.Fail<UserProfileLanguageId>(ValidationErrors.Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["LanguageId"])));
        }

        var languageLevel = _unitOfWork.LanguageLevels
            .FindWithSpecificationPattern(new GetLanguageLevelsSpecification(request.LanguageLevelId))
            .FirstOrDefault();
        if (languageLevel == null)
        {
            return Result.Fail<UserProfileLanguageId>(ValidationErrors.Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["LanguageLevelId"])));
        }

        // request.Id names the entry to change; only the language and level ids are passed on with
        // it.
        var updateResult = userProfile.UpdateLanguage(request.Id
            , request.LanguageId
            , request.LanguageLevelId);
        if (updateResult.Success)
        {
            try
            {
                // The save is attempted only after UpdateLanguage succeeds, so a rejected change
                // leaves the stored profile as it was.
                _unitOfWork.UserProfiles.Update(userProfile);
                await _unitOfWork.SaveChangesAsync();
                return Result.Ok();
            }
            catch (Exception ex)
            {
                // Save exceptions are logged under "Update Language" and mapped to a failed Result
                // that carries the exception message.
                _logger.LogError(ex, "Update Language");
                return Result.Fail<UserProfileLanguageId>(ValidationErrors.Error.Create(ex.Message));
            }
        }
        return Result.Fail<UserProfileLanguageId>(updateResult.Error);
    }
}
