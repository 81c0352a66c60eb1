/*
 * Describes one education entry owned by a user profile, created with that profile's id and a
 * newly generated id of its own. The constructor stores the supplied values, then keeps the
 * free-text entity name only when the chosen educational entity is the Other entity and blanks it
 * otherwise. After construction every field except the ids is publicly settable, which
 * UserProfile.UpdateEducation relies on to edit entries in place.
 */
using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Domain.Domains;

public class UserProfileEducation : IBaseEntity
{
    public UserProfileEducation(
        UserProfileId userProfileId,
        EducationLevelId educationLevelId,
        CountryId? countryId,
        EducationalEntityId? educationalEntityId,
        string college,
        string? educationalEntityOther,
        string speciality,
        decimal grade, decimal gradeOff, int registerYear, bool stillStudying,
        int? graduationYear = default!,
        bool isTechnicalEducation = false
    )
    {
        UserProfileId = userProfileId;

        EducationLevelId = educationLevelId;
        CountryId = countryId;
        EducationalEntityId = educationalEntityId;
        College = college;
        Speciality = speciality;
        Grade = grade;
        GradeOff = gradeOff;
        RegisterYear = registerYear;
        StillStudying = stillStudying;
        GraduationYear = graduationYear;
        IsTechnicalEducation = isTechnicalEducation;
        EducationalEntityOther = educationalEntityOther;

        // Example: with EducationalEntityId equal to EducationalEntity.Other.Id and text "X",
        // EducationalEntityOther stays "X". With any other id it becomes an empty string,
        // replacing the assignment above.
        if (EducationalEntityId == EducationalEntity.Other.Id)
        {
            EducationalEntityOther = educationalEntityOther;
        }
        else
        {
            EducationalEntityOther = "";
        }


        // The id is generated here rather than passed in, so callers learn it from the Id property
        // after construction.
        Id = UserProfileEducationId.New();
    }

    public UserProfileEducationId Id { get; private set; }

    /// <summary>
    /// Owning profile's id, fixed at construction by the private setter.
    /// </summary>
    public UserProfileId UserProfileId { get; private set; }
    public UserProfile? UserProfile { get; private set; }


    public EducationLevelId EducationLevelId { get; set; }
    public EducationLevel EducationLevel { get; set; }


    public CountryId? CountryId { get; set; }
    public Country Country { get; set; }
    public string College { get; set; }

    public EducationalEntityId? EducationalEntityId { get; set; }
    public EducationalEntity EducationalEntity { get; set; }

    public string EducationalEntityOther { get; set; }
    public string Speciality { get; set; }
    public decimal Grade { get; set; }
    public decimal GradeOff { get; set; }
    public int RegisterYear { get; set; }
    public bool StillStudying { get; set; }
    public int? GraduationYear { get; set; }
    public bool IsTechnicalEducation { get; set; }
}
