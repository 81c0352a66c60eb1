/*
 * Validates an add-profile request against stored data, builds a new UserProfile and saves it
 * together with the owning user. Handle runs its checks in a fixed order: user id, user, national
 * id, country, city (only for one country), nationality and relation type. The first check that
 * fails returns at once, and nothing is written. Every lookup goes through the shared unit of
 * work, and every error text is a localized "{0}…" template filled with the localized field name.
 * Both the user update and the profile insert are committed by a single SaveChangesAsync call, so
 * they are saved together.
 */
using IAM.Application.Commands.UserProfiles.Commands;
using IAM.Application.Interfaces;
using IAM.Application.Specifications;
using IAM.Domain.Domains;
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.Models;
using IAM.Shared.ValueObjects;

using Microsoft.Extensions.Localization;

namespace IAM.Application.Commands.UserProfiles.CommandHandlers;

/// <summary>
/// Handles AddUserProfileCommand and returns the new profile's id wrapped in a Result, or a failed
/// Result that carries an Error.
/// </summary>
public class AddUserProfileCommandHandler : ICommandHandler<AddUserProfileCommand, UserProfileId>
{
    private readonly IStringLocalizer<SharedResource> _sharedLocalizer;
    private readonly IUnitOfWork _unitOfWork;
    private readonly BT.Logger.Abstraction.ILoggerAdapter<AddUserProfileCommandHandler> _logger;
    
    public AddUserProfileCommandHandler(IStringLocalizer<SharedResource> sharedLocalizer, IUnitOfWork unitOfWork, BT.Logger.Abstraction.ILoggerAdapter<AddUserProfileCommandHandler> logger)
    {
        _sharedLocalizer = sharedLocalizer;
        _unitOfWork = unitOfWork;
        _logger = logger;
    }

    public async Task<Result<UserProfileId>> Handle(AddUserProfileCommand request, CancellationToken cancellationToken)
    {
        // An empty user id is rejected as Invalid before any lookup. A user id that is present but
        // unknown is reported as NotFound further down.
        if (request.UserId == UserId.Empty)
        {
            return Result.Fail<UserProfileId>(Error.Invalid(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["UserId"])));
        }

        var user = _unitOfWork.Users
                          .FindWithSpecificationPattern(new GetUsersSpecification(request.UserId, true))
                          .FirstOrDefault();

        if (user == null)
        {
            return Result.Fail<UserProfileId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["UserId"])));
        }

        // The uniqueness check is built from the national id alone. Any profile that matches ends
        // the request with an Exist error.
        var profile = _unitOfWork.UserProfiles.FindWithSpecificationPattern(new GetUserProfilesSpecification(new NationalId(request.NationalId))).FirstOrDefault();
        if (profile != null)
        {
            return Result.Fail<UserProfileId>(Error.Exist(string.Format(_sharedLocalizer["{0}Exist"], _sharedLocalizer["NationalId"])));
        }

        // CountryId is read through .Value, so the request is expected to carry it. An unknown
        // country is reported as Invalid, not NotFound.
        var country =  _unitOfWork.Countries.FindWithSpecificationPattern(new GetCountriesSpecification(request.CountryId!.Value)).FirstOrDefault();
        if (country == null)
        {
            return Result.Fail<UserProfileId>(Error.Invalid(string.Format(_sharedLocalizer["{0}Invalid"], _sharedLocalizer["CountryId"])));
        }

        // The city is checked only when the country is Country.SaudiArabia. For any other country,
        // CityId is not looked up and is stored as given.
        if (request.CountryId.Value == Country.SaudiArabia.Id)
        {
            var city = _unitOfWork.Cities
                               .FindWithSpecificationPattern(new GetCitiesSpecification(request.CityId!.Value))
                               .FirstOrDefault();
            if (city == null)
            {
                return Result.Fail<UserProfileId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["CityId"])));
            }
        }

        var nationality = _unitOfWork.Nationalities
                              .FindWithSpecificationPattern(new GetNationalitiesSpecification(request.NationalityId!.Value))
                              .FirstOrDefault();
        if (nationality == null)
        {
            return Result.Fail<UserProfileId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["NationalityId"])));
        }

        var type = _unitOfWork.RelationTypes
                           .FindWithSpecificationPattern(new GetRelationTypesSpecification(request.RelationTypeId!.Value))
                           .FirstOrDefault();
        if (type == null)
        {
            return Result.Fail<UserProfileId>(Error.NotFound(string.Format(_sharedLocalizer["{0}NotFound"], _sharedLocalizer["RelationTypeId"])));
        }

        // The new profile gets a freshly generated id here. That id is also the value returned on
        // success.
        var entity = new UserProfile
                     {
                         Id = UserProfileId.New(),
                         UserId = request.UserId!.Value,
                         FirstName = request.FirstName,
                         FatherName = request.FatherName,
                         FamilyName = request.FamilyName,
                         FirstNameEn = request.FirstNameEn,
                         FatherNameEn = request.FatherNameEn,
                         FamilyNameEn = request.FamilyNameEn,
                         Gender = request.Gender,
                         CountryId = request.CountryId,
                         CityId = request.CityId,
                         Avatar = request.Avatar,
                         Birthdate = request.Birthdate,
                         NationalityId = request.NationalityId,
                         NationalId = new NationalId(request.NationalId),
                         RelationTypeId = request.RelationTypeId,
                         Mobile = new Mobile(request.Mobile),
                         IsPublic = request.IsPublic,
                         Extra = new List<KeyValueDictionary>
                             {
                                 new KeyValueDictionary {
                                                            // Extra keeps its values as strings. For example,
                                                            // Health_HasProblem = true is stored as "true" and
                                                            // false as "false". The description is copied as it
                                                            // is.
                                                            Key = "Health_HasProblem", 
                                                            Value = request.Health_HasProblem ?  "true" : "false",
                                                        },
                                 new KeyValueDictionary {
                                                            Key = "Health_ProblemDescription",
                                                            Value = request.Health_ProblemDescription
                                                        }
                             }
                     };

        // The user's UserProfileId is set only when it is still empty. The first profile added
        // becomes the user's profile, and later profiles leave it unchanged.
        if (!user.UserProfileId.HasValue)
        {
            user.UserProfileId = entity.Id;
        }

        // The user is updated and the profile created before one save, so the pointer to the new
        // profile and the profile itself are written together. Any exception is logged under "Add
        // Profile" and returned as a failed Result with the exception message.
        try
        {
            _unitOfWork.Users.Update(user);
            await _unitOfWork.UserProfiles.CreateAsync(entity, cancellationToken);
            await _unitOfWork.SaveChangesAsync();
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Add Profile");
            return Result.Fail<UserProfileId>(Error.Create(e.Message));
        }
        
        return Result.Ok<UserProfileId>(entity.Id);
    }
}
