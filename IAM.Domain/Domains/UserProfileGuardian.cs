/*
 * A guardian attached to one user profile. It holds names, identity and contact value objects, and
 * references to a relation type, nationality, country and city. The public constructor generates a
 * new UserProfileGuardianId and assigns every field. The id and the owning UserProfileId have
 * private setters, so only code inside the class can change them after construction. Every other
 * field has a public setter, and the update handler uses these to edit the guardian in place.
 */
using IAM.Shared.Domain;
using IAM.Shared.Ids;
using IAM.Shared.ValueObjects;

namespace IAM.Domain.Domains;

public class UserProfileGuardian : IBaseEntity
{
    private UserProfileGuardian()
    {
    }

    public UserProfileGuardian(
        UserProfileId userProfileId,
        string firstName,
        string fatherName,
        string familyName,
        NationalId nationalId,
        EmailAddress emailAddress,
        Mobile mobile1,
        Mobile mobile2,
        RelationTypeId relationTypeId,
        NationalityId nationalityId,
        CountryId countryId,
        CityId? cityId
    )
    {
        // The id is created here in code rather than by the database, so it is known before the
        // guardian is saved.
        Id = UserProfileGuardianId.New();
        UserProfileId = userProfileId;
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
    }

    public UserProfileGuardianId Id { get; private set; }
    public UserProfileId UserProfileId { get; private set; }
    /// <summary>
    /// The navigation properties are nullable and are set only when the related rows are loaded
    /// with the entity.
    /// </summary>
    public UserProfile? UserProfile { get; private set; }
    public string FirstName { get; set; }
    public string FatherName { get; set; }
    public string FamilyName { get; set; }
    public NationalId NationalId { get; set; }
    public EmailAddress EmailAddress { get; set; }
    public Mobile Mobile1 { get; set; }
    public Mobile? Mobile2 { get; set; }
    public RelationTypeId? RelationTypeId { get; set; }
    public RelationType? RelationType { get; set; }
    public NationalityId NationalityId { get; set; }
    public Nationality? Nationality { get; set; }
    public CountryId CountryId { get; set; }
    public Country? Country { get; set; }
    public CityId? CityId { get; set; }
    public City? City { get; set; }
}
