/*
 * Carries the data for updating one work-experience entry of a user profile: the entry id, the
 * owning user and profile, and the job fields. The entry id is fixed at construction. Every other
 * property can still be changed afterwards.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class UpdateUserProfileExperienceCommand : ICommand
{
    /// <summary>
    /// StillWorking and EndDate are the only nullable inputs. The constructor stores every argument
    /// as given, with no cross-check between the two.
    /// </summary>
    public UpdateUserProfileExperienceCommand(UserProfileExperienceId id, UserId userId, UserProfileId userProfileId, string employer, string jobTitle, bool insideKingdom, bool isGovernance,
        JobLocationId jobLocationId, DateOnly startDate, bool? stillWorking, DateOnly? endDate, string jobDescription)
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
        Id = id;
        UserId = userId;
    }

    /// <summary>
    /// Get-only, so the entry being targeted cannot change after the command is created.
    /// </summary>
    public UserProfileExperienceId Id { get; }

    public UserId UserId { get; set; }
    public UserProfileId UserProfileId { get; set; }
    public string Employer { get; set; }
    public string JobTitle { get; set; }
    public bool InsideKingdom { get; set; }
    public bool IsGovernance { get; set; }
    public JobLocationId JobLocationId { get; set; }
    public DateOnly StartDate { get; set; }
    public bool? StillWorking { get; set; }
    public DateOnly? EndDate { get; set; }
    public string JobDescription { get; set; }
}
