/*
 * Describes one work-experience entry owned by a user profile. The constructor copies every
 * supplied value and generates a new id. The ids are privately settable while the descriptive
 * fields are public, which UserProfile.UpdateExperience uses to edit entries in place. Values are
 * stored as given, so any combination of StillWorking and EndDate is accepted.
 */
using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Domain.Domains;

public class UserProfileExperience : IBaseEntity
{
    public UserProfileExperience(
        UserProfileId userProfileId,
        string employer,
        string jobTitle,
        bool insideKingdom,
        bool isGovernance,
        JobLocationId jobLocationId,
        DateOnly startDate,
        bool? stillWorking,
        DateOnly? endDate,
        string jobDescription
    )
    {
        UserProfileId = userProfileId;
        Employer = employer;
        JobTitle = jobTitle;
        InsideKingdom = insideKingdom;
        IsGovernance = isGovernance;
        JobLocationId = jobLocationId;
        StartDate = startDate;
        StillWorking = stillWorking;
        EndDate = endDate;
        JobDescription = jobDescription;
        // The id is created last, after all values are copied, and is never taken from the caller.
        Id = UserProfileExperienceId.New();
    }

    public UserProfileExperienceId Id { get; private set; }

    public UserProfileId UserProfileId { get; private set; }
    
    public UserProfile? UserProfile { get; private set; }
    
    public string Employer { get; set; }
    public string JobTitle { get; set; }
    public bool InsideKingdom { get; set; }
    public bool IsGovernance { get; set; }
    public JobLocationId JobLocationId { get; set; }
    
    public JobLocation? JobLocation { get; set; }


    public DateOnly StartDate { get; set; }
    public bool? StillWorking { get; set; }
    public DateOnly? EndDate { get; set; }
    public string JobDescription { get; set; }
}
