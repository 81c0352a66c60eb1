/*
 * Carries the editable fields of an existing user profile, identified by its UserProfileId, as a
 * MediatR request answered with a Result holding that id. The constructor copies the arguments and
 * converts the gender text to the Gender enum through Mapster. Compared with the add command it
 * adds the mother fields. It leaves out mobile, national id and the public flag.
 */
using IAM.Shared.Base;
using IAM.Shared.Enums;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using Mapster;
using MediatR;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class UpdateUserProfileCommand : ICommand<UserProfileId>, IRequest<Result<UserProfileId>>
{
    /// <summary>
    /// gender and motherSaudiId are non-nullable parameters here, unlike in the add command. The
    /// last four parameters default to no health problem, no description, active, and no avatar.
    /// </summary>
    public UpdateUserProfileCommand(
        UserProfileId id,
        UserId userId,
        string firstName,
        string? fatherName,
        string? familyName,
        string? firstNameEn,
        string? fatherNameEn,
        string? familyNameEn,
        string gender,
        DateOnly? birthdate,
        NationalityId? nationalityId,
        CityId? cityId,
        CountryId? countryId,
        RelationTypeId? relationTypeId,
        bool isSaudiMother,
        string motherSaudiId,
        bool health_HasProblem = false,
        string? health_ProblemDescription = null,
        bool isActive = true,
        string? avatar =null
        )
    {
        Id = id;
        UserId = userId;
        FirstName = firstName;
        FatherName = fatherName;
        FamilyName = familyName;
        FirstNameEn = firstNameEn;
        FatherNameEn = fatherNameEn;
        FamilyNameEn = familyNameEn;
        // The conversion runs unconditionally, because gender is declared as a required string.
        // The add command instead skips the call when gender is null.
        Gender = gender.Adapt<Gender>();
        Birthdate = birthdate;
        NationalityId = nationalityId;
        CityId = cityId;
        CountryId = countryId;
        RelationTypeId = relationTypeId;
        // The two mother fields are stored independently, and no check here relates the flag to
        // the id.
        IsSaudiMother = isSaudiMother;
        MotherSaudiId = motherSaudiId;
        IsActive = isActive;
        Avatar = avatar;
        Health_HasProblem = health_HasProblem;
        Health_ProblemDescription = health_ProblemDescription;
    }
    public UserProfileId Id { get; set; }
    /// <summary>
    /// The property type is nullable even though the constructor always assigns it from the
    /// non-nullable userId argument.
    /// </summary>
    public UserId? UserId { get; set; }
    public string FirstName { get; set; }
    public string? FatherName { get; set; }
    public string? FamilyName { get; set; }
    public string? FirstNameEn { get; set; }
    public string? FatherNameEn { get; set; }
    public string? FamilyNameEn { get; set; }
    public Gender? Gender { get; set; }
    public DateOnly? Birthdate { get; set; }
    public NationalityId? NationalityId { get; set; }
    public CityId? CityId { get; set; }
    public CountryId? CountryId { get; set; }
    public RelationTypeId? RelationTypeId { get; set; }
    public bool IsSaudiMother { get; set; }
    public string MotherSaudiId { get; set; }
    public bool IsActive { get; set; }
    public string? Avatar { get; set; }
    public bool Health_HasProblem { get; set; }
    public string? Health_ProblemDescription { get; set; }
}
