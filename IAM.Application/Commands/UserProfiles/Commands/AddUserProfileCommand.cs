/*
 * Carries the data for creating a user profile as a MediatR request whose answer is a Result
 * holding the profile's UserProfileId. The constructor copies each argument into a settable
 * property. Gender is the one exception: it arrives as text and is turned into the Gender enum
 * through Mapster. Unlike most of the add commands for profile sub-records, this one sets no id of
 * its own.
 */
using IAM.Application.Commands.UserProfiles.Validations;
using IAM.Shared.Base;
using IAM.Shared.Enums;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using Mapster;
using MediatR;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class AddUserProfileCommand : ICommand<UserProfileId>, IRequest<Result<UserProfileId>>
{
    /// <summary>
    /// Only userId and firstName are required. Every other argument may be null, and the last five
    /// have defaults. A caller passing just the leading arguments therefore gets a private, active
    /// profile with no health problem, no health description and no avatar.
    /// </summary>
    public AddUserProfileCommand(
        UserId userId,
        string firstName,
        string? fatherName,
        string? familyName,
        string? gender,
        DateOnly? birthdate,
        NationalityId? nationalityId,
        string? nationalId,
        string? firstNameEn,
        string? fatherNameEn,
        string? familyNameEn,
        CityId? cityId,
        CountryId? countryId,
        RelationTypeId? relationTypeId,
        string? mobile,
        bool isPublic = false,
        bool isActive = true,
        bool health_HasProblem = false,
        string? health_ProblemDescription = null,
        string? avatar = null)
    {
        UserId = userId;
        // The conversion runs only when text is supplied. A null gender skips Adapt and leaves the
        // Gender property at null.
        if (gender != null)
            Gender = gender!.Adapt<Gender>();
        Birthdate = birthdate;
        NationalityId = nationalityId;
        NationalId = nationalId;
        FirstNameEn = firstNameEn;
        FatherNameEn = fatherNameEn;
        FamilyNameEn = familyNameEn;
        CityId = cityId;
        CountryId = countryId;
        RelationTypeId = relationTypeId;
        Mobile = mobile;
        IsPublic = isPublic;
        IsActive = isActive;
        Health_HasProblem = health_HasProblem;
        Health_ProblemDescription = health_ProblemDescription;

        Avatar = avatar;
        FirstName = firstName;
        FatherName = fatherName;
        FamilyName = familyName;
    }
    public UserId UserId { get; set; }
    public string FirstName { get; set; }
    public string? FatherName { get; set; }
    public string? FamilyName { get; set; }
    public string? FirstNameEn { get; set; }
    public string? FatherNameEn { get; set; }
    public string? FamilyNameEn { get; set; }
    /// <summary>
    /// Gender is nullable because a null gender argument is stored as null rather than converted.
    /// </summary>
    public Gender? Gender { get; set; }
    public DateOnly? Birthdate { get; set; }


    public NationalityId? NationalityId { get; set; }
    public CityId? CityId { get; set; }
    public CountryId? CountryId { get; set; }


    public RelationTypeId? RelationTypeId { get; set; }


    public string? Mobile { get; set; }
    public bool IsPublic { get; set; }
    public bool IsActive { get; set; }

    public bool Health_HasProblem { get; set; }
    public string? Health_ProblemDescription { get; set; }
    public string? Avatar { get; set; }
    public string? NationalId { get; set; }
}
