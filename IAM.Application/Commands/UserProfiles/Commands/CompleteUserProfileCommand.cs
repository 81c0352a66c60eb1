/*
 * Carries the core identity fields for completing a user profile, answered with a Result holding a
 * UserProfileId. Unlike the add and update commands, gender arrives already typed as a nullable
 * Gender enum, so no conversion takes place. The constructor only copies values.
 */
using IAM.Shared.Enums;
using IAM.Shared.Ids;
using IAM.Shared.Base;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class CompleteUserProfileCommand : ICommand<UserProfileId>, IRequest<Result<UserProfileId>>
{
    /// <summary>
    /// Only userId and firstName are required. Every other field may be null, and none has a
    /// default, so each must be passed explicitly.
    /// </summary>
    public CompleteUserProfileCommand(
		UserId userId,
		string firstName,
		string? fatherName,
		string? familyName,
		Gender? gender,
		NationalityId? nationalityId,
		string? firstNameEn,
		string? fatherNameEn,
		string? familyNameEn,
		CityId? cityId,
		CountryId? countryId
	)
    {
        UserId = userId;
        FirstName = firstName;
        FatherName = fatherName;
        FamilyName = familyName;
        // Stored directly. A null gender stays null.
        Gender = gender;
        NationalityId = nationalityId;
        FirstNameEn = firstNameEn;
        FatherNameEn = fatherNameEn;
        FamilyNameEn = familyNameEn;
        CityId = cityId;
        CountryId = countryId;
    }
    
    public UserId UserId { get; set; }
    public string FirstName { get; set; }
    public string? FatherName { get; set; }
    public string? FamilyName { get; set; }
    public string? FirstNameEn { get; set; }
    public string? FatherNameEn { get; set; }
    public string? FamilyNameEn { get; set; }
    public Gender? Gender { get; set; }
    public NationalityId? NationalityId { get; set; }
    public CityId? CityId { get; set; }
    public CountryId? CountryId { get; set; }
}
