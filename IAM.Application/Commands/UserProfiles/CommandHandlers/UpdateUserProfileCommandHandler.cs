/*
 * Validates and applies an edit to one of a user's profiles. It checks the ids in the request,
 * loads the user with its profiles, and confirms that the referenced country, city, nationality
 * and relation type exist. It then copies the request's names, gender and location onto the
 * profile and rewrites a few extra fields. The logged-in caller's profile id decides whether the
 * relation type is checked and changed. Every check returns a failed Result before any field is
 * touched, and one SaveChangesAsync at the end writes the user and the profile together.
 */
using BT.Logger.Abstraction;
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Shared.Base;
using IAM.Shared.Extensions;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Localization;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IAM.Application.Commands.UserProfiles.CommandHandlers;

public class UpdateUserProfileCommandHandler : ICommandHandler<UpdateUserProfileCommand, UserProfileId>
{
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;
    private readonly ILoggerAdapter<UpdateUserProfileCommandHandler> _logger;
    private readonly IHttpContextAccessor _httpContextAccessor;

    public UpdateUserProfileCommandHandler(
        IStringLocalizer<SharedResource> sharedLocalizer,
        IUnitOfWork unitOfWork,
        ILoggerAdapter<UpdateUserProfileCommandHandler> logger,
        IHttpContextAccessor httpContextAccessor)
    {
        _sharedLocalizer = sharedLocalizer;
        _unitOfWork = unitOfWork;
        _logger = logger;
        _httpContextAccessor = httpContextAccessor;
    }

    public async Task<Result<UserProfileId>> Handle(UpdateUserProfileCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // Reads the caller's own profile id from the claims of the current request. Comparing
            // it with request.Id below tells whether the caller is editing their own profile or
            // another profile under the same user. A null HttpContext throws here and ends in the
            // catch below as a failed Result.
            var loggedUserProfileId = _httpContextAccessor.HttpContext.User.GetUserProfileId();

            //get user basic data
            if (request.UserId == UserId.Empty)
            {
                return Result.Fail<UserProfileId>(ValidationErrors.Error.Invalid(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserId"])));
            }
            if (request.Id.Equals(UserProfileId.Empty))
            {
                return Result.Fail<UserProfileId>(ValidationErrors.Error.Invalid(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserProfileId"])));
            }
            // The profile is later searched only within this user's UserProfiles, so a profile id
            // that belongs to another user is reported as not found rather than edited.
            var userIdentity = _unitOfWork.Users
                .FindWithSpecificationPattern(new GetUsersSpecification(request.UserId.Value, true)).FirstOrDefault();
            if (userIdentity is null )
            {
                return Result.Fail<UserProfileId>(ValidationErrors.Error.Invalid(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserId"])));
            }

            //Get user profile
            var userProfile = userIdentity.UserProfiles.FirstOrDefault(s => s.Id == request.Id);
            if (userProfile == null)
            {
                return Result.Fail<UserProfileId>(ValidationErrors.Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["Id"])));
            }

            // Validate reference data
            var country = _unitOfWork.Countries
                .FindWithSpecificationPattern(new GetCountriesSpecification(request.CountryId.Value))
                .FirstOrDefault();
            if (country == null)
            {
                return Result.Fail<UserProfileId>(ValidationErrors.Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["CountryId"])));
            }
            // The city must exist only when the country is Saudi Arabia. For any other country
            // CityId is not looked up, but it is still copied onto the profile below.
            if (request.CountryId.Value == Domain.Domains.Country.SaudiArabia.Id)
            {
                var city = _unitOfWork.Cities
                    .FindWithSpecificationPattern(new GetCitiesSpecification(request.CityId.Value))
                    .FirstOrDefault();
                if (city == null)
                {
                    return Result.Fail<UserProfileId>(ValidationErrors.Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["CityId"])));
                }
            }
            var nationality = _unitOfWork.Nationalities
                .FindWithSpecificationPattern(new GetNationalitiesSpecification(request.NationalityId.Value))
                .FirstOrDefault();
            if (nationality == null)
            {
                return Result.Fail<UserProfileId>(ValidationErrors.Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["NationalityId"])));
            }
            // The relation type is looked up only when the edited profile is not the caller's own.
            // When it is the caller's own, RelationTypeId is neither checked here nor written
            // below.
            if (!loggedUserProfileId.Equals(request.Id))
            {
                var relationType = _unitOfWork.RelationTypes
                    .FindWithSpecificationPattern(new GetRelationTypesSpecification(request.RelationTypeId.Value))
                    .FirstOrDefault();
                if (relationType == null)
                {
                    return Result.Fail<UserProfileId>(ValidationErrors.Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["RelationTypeId"])));
                }
            }
            // Uses the birthdate already stored on the profile, not a value from the request. An
            // age of 17 with an empty RelationTypeId fails, an age of 18 passes, and a profile
            // with no birthdate skips this check. The check applies even to the caller's own
            // profile.
            if (userProfile.Birthdate.HasValue && userProfile.Birthdate.GetValueOrDefault().GetAge() <= 17 && request.RelationTypeId == RelationTypeId.Empty)
            {
                return Result.Fail<UserProfileId>(ValidationErrors.Error.Invalid(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["RelationTypeId"])));
            }

            // Update basic user information
            userProfile.FirstName = request.FirstName;
            // Each field is overwritten from the request, so a null or empty value in the request
            // replaces the stored one rather than keeping it.
            userProfile.FatherName = request.FatherName;
            userProfile.FamilyName = request.FamilyName;
            userProfile.FirstNameEn = request.FirstNameEn;
            userProfile.FatherNameEn = request.FatherNameEn;
            userProfile.FamilyNameEn = request.FamilyNameEn;
            userProfile.Gender = request.Gender;
            userProfile.NationalityId = request.NationalityId;
            userProfile.CountryId = request.CountryId;
            userProfile.CityId = request.CityId;

            // Update or Remove extra fields
            if (request.Health_HasProblem)
            {
                // The flag is stored as the string "true" with its description beside it. When the
                // flag is off, both keys are set to null together, so a description never remains
                // without its flag.
                userProfile.SetExtra("Health_HasProblem", "true");
                userProfile.SetExtra("Health_ProblemDescription", request.Health_ProblemDescription);
            }
            else
            {
                userProfile.SetExtra("Health_HasProblem", null);
                userProfile.SetExtra("Health_ProblemDescription", null);
            }
            if (request.IsSaudiMother)
            {
                userProfile.SetExtra("IsSaudiMother", "true");
                // The mother's id is kept only while IsSaudiMother is set, following the same
                // pairing.
                userProfile.SetExtra("MotherSaudiId", request.MotherSaudiId);
            }
            else
            {
                userProfile.SetExtra("IsSaudiMother", null);
                userProfile.SetExtra("MotherSaudiId", null);
            }

            // Users other than the main user can modify the relationship
            if (!loggedUserProfileId.Equals(request.Id))
            {
                userProfile.RelationTypeId = request.RelationTypeId;
            }

            // Save changes
            _unitOfWork.Users.Update(userIdentity);
            _unitOfWork.UserProfiles.Update(userProfile);
            await _unitOfWork.SaveChangesAsync();

            return Result.Ok(request.Id);
        }
        catch (Exception ex)
        {
            // Any exception from the lookups, the HttpContext access or the save is logged and
            // returned as a failed Result that carries the exception message.
            _logger.LogError(ex, "Update Profile");
            return Result.Fail<UserProfileId>(ValidationErrors.Error.Create(ex.Message));
        }
    }
}
