/*
 * Carries every field of an existing education entry for replacement, answered with a valueless
 * Result. Its fields match the add command, but Id comes from the caller instead of being
 * generated, because it names the entry to change.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class UpdateUserProfileEducationCommand : ICommand, IRequest<Result>
{
    /// <summary>
    /// Same parameters as the add command plus the leading id. graduationYear again defaults to
    /// null when omitted.
    /// </summary>
    public UpdateUserProfileEducationCommand(
        UserProfileEducationId id,
        UserId userId,
        UserProfileId userProfileId,
        EducationLevelId educationLevelId,
        CountryId? countryId,
        EducationalEntityId? educationalEntityId,
        string? college,
        string? educationalEntityOther,
        string? speciality,
        decimal grade,
        decimal gradeOff,
        int registerYear,
        bool stillStudying,
        bool isTechnicalEducation,
        int? graduationYear = null)
    {
        UserProfileId = userProfileId;
        EducationLevelId = educationLevelId;
        CountryId = countryId;
        EducationalEntityId = educationalEntityId;
        College = college;
        EducationalEntityOther = educationalEntityOther;
        Speciality = speciality;
        Grade = grade;
        GradeOff = gradeOff;
        RegisterYear = registerYear;
        StillStudying = stillStudying;
        GraduationYear = graduationYear;
        IsTechnicalEducation = isTechnicalEducation;
        // Id takes the caller's value unchanged. Its private setter means only this constructor
        // can set it.
        Id = id;
        UserId = userId;
    }
    public UserProfileEducationId Id { get; private set; }
    public UserId UserId { get; set; }

    public UserProfileId UserProfileId { get; set; }
    public EducationLevelId EducationLevelId { get; set; }
    public CountryId? CountryId { get; set; }
    /// <summary>
    /// EducationLevelId is required, while country and educational entity may be null.
    /// </summary>
    public EducationalEntityId? EducationalEntityId { get; set; }

    public string College { get; set; }
    public string EducationalEntityOther { get; set; }
    public string Speciality { get; set; }
    public decimal Grade { get; set; }
    public decimal GradeOff { get; set; }
    public int RegisterYear { get; set; }
    public bool StillStudying { get; set; }
    public int? GraduationYear { get; set; }
    public bool IsTechnicalEducation { get; set; }
}
