/*
 * Adds a language with a proficiency level to a stored user profile and returns the new entry's id
 * as a Result. Handle validates in sequence: a non-empty profile id, an existing user, a profile
 * held under that user, an existing language and an existing language level. The first failing
 * check returns a failed Result. Only after all checks pass does it call AddLanguage; if that
 * succeeds, the profile is updated and saved through the unit of work.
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

public class AddUserProfileLanguageCommandHandler : ICommandHandler<AddUserProfileLanguageCommand, UserProfileLanguageId>
{
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;

    private readonly ILoggerAdapter<AddUserProfileLanguageCommandHandler> _logger;
    public AddUserProfileLanguageCommandHandler(IStringLocalizer<SharedResource> sharedLocalizer,
        IUnitOfWork unitOfWork, ILoggerAdapter<AddUserProfileLanguageCommandHandler> logger)
    {
        _sharedLocalizer = sharedLocalizer;
        _unitOfWork = unitOfWork;
        _logger = logger;
    }

    public async Task<Result<UserProfileLanguageId>> Handle(AddUserProfileLanguageCommand request,
        CancellationToken cancellationToken)
    {
        if (request.UserProfileId == UserProfileId.Empty)
            return Result.Fail<UserProfileLanguageId>(Error.Invalid(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserProfileId"])));

        // This is an existence check only; the loaded user is not used afterwards.
        var userIdentity = _unitOfWork.Users.FindWithSpecificationPattern(
               new GetUsersSpecification(request.UserId, true)).FirstOrDefault();
        if (userIdentity is null)
            return Result.Fail<UserProfileLanguageId>(Error.NotFound(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserId"])));

        // Filtering by user id and profile id together means the profile must belong to the
        // requesting user. Only the fifth of the eight boolean flags is true here.
        var userProfile = _unitOfWork.UserProfiles.FindWithSpecificationPattern(
               new GetUserProfilesSpecification(request.UserId, request.UserProfileId, false, false, false, false, true, false, false, false)).FirstOrDefault();
        if (userProfile is null)
            return Result.Fail<UserProfileLanguageId>(Error.NotFound(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserId"])));

        // The language and level lookups only confirm that the ids exist; AddLanguage receives the
        // ids from the request, not the loaded rows.
        var language = _unitOfWork.Languages.FindWithSpecificationPattern(
                       new GetLanguagesSpecification(request.LanguageId)).FirstOrDefault();
        if (language is null)
            return Result.Fail<UserProfileLanguageId>(Error.NotFound(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["LanguageId"])));

        var languageLevel = _unitOfWork.LanguageLevels.FindWithSpecificationPattern(
                      new GetLanguageLevelsSpecification(request.LanguageLevelId)).FirstOrDefault();
        if (languageLevel is null)
            return Result.Fail<UserProfileLanguageId>(Error.NotFound(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["LanguageLevelId"])));
        // Any rule AddLanguage enforces surfaces here as a failed result, whose error is passed
        // through unchanged by the final return.
        var result = userProfile.AddLanguage(request.LanguageId, request.LanguageLevelId);
        if (result.Success)
        {
            try
            {
                // Persisting happens only on the success branch, so a rejected language leaves the
                // unit of work untouched by this handler.
                _unitOfWork.UserProfiles.Update(userProfile);
                await _unitOfWork.SaveChangesAsync();
                return Result.Ok(result.Value);
            }
            catch (System.Exception ex)
            {
                // A save exception is logged and returned as a failed Result with the exception
                // message rather than propagated.
                _logger.LogError(ex, "Add Language");
                return Result.Fail<UserProfileLanguageId>(Error.Create(ex.Message));
            }
        }

        return Result.Fail<UserProfileLanguageId>(result.Error);
    }
}
