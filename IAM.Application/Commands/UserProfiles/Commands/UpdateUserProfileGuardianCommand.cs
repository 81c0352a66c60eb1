/*
 * Carries the data for updating a guardian of a user profile. Unlike the plain ICommand update
 * commands in this document, it is typed with UserProfileGuardianId, so its handler returns an id.
 * Its Id is also settable, not fixed at construction.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using IAM.Shared.ValueObjects;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class UpdateUserProfileGuardianCommand : ICommand<UserProfileGuardianId>
{
    /// <summary>
    /// Father and family name, email, second mobile, relation type and city may be null. First
    /// name, national id, first mobile, nationality and country are non-nullable.
    /// </summary>
    public UpdateUserProfileGuardianCommand(UserProfileGuardianId id, UserProfileId userProfileId, string firstName, string? fatherName, string? familyName, NationalId nationalId,
        EmailAddress? emailAddress, Mobile mobile1, Mobile? mobile2, RelationTypeId? relationTypeId, NationalityId nationalityId, CountryId countryId, CityId? cityId)
    {
        FirstName = firstName;
        FatherName = fatherName;
        FamilyName = familyName;
        NationalId = nationalId;
        EmailAddress = emailAddress;
        Mobile1 = mobile1;
        Mobile2 = mobile2;
        RelationTypeId = relationTypeId;
        NationalityId = nationalityId;
        CountryId = countryId;
        CityId = cityId;
        UserProfileId = userProfileId;
        Id = id;
    }

    /// <summary>
    /// Settable, unlike the Id of the other update commands here.
    /// </summary>
    public UserProfileGuardianId Id { get; set; }
    public UserProfileId UserProfileId { get; set; }
    public string FirstName { get; set; }
    public string? FatherName { get; set; }
    public string? FamilyName { get; set; }
    public NationalId NationalId { get; set; }
    public EmailAddress? EmailAddress { get; set; }
    public Mobile Mobile1 { get; set; }
    public Mobile? Mobile2 { get; set; }
    public RelationTypeId? RelationTypeId { get; set; }
    public NationalityId NationalityId { get; set; }
    public CountryId CountryId { get; set; }
    public CityId? CityId { get; set; }
}
