/*
 * Carries the data for adding one work-experience entry to a user profile, sent through MediatR
 * and answered with a Result holding a UserProfileExperienceId. The constructor copies the
 * arguments unchanged and then sets Id from UserProfileExperienceId.New().
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class AddUserProfileExperienceCommand : ICommand<UserProfileExperienceId>, IRequest<Result<UserProfileExperienceId>>
{
    public AddUserProfileExperienceCommand(
        UserId userId,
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
        UserId = userId;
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
        // The private setter means only the constructor gives the command its Id.
        Id = UserProfileExperienceId.New();


    }

    public UserProfileExperienceId Id { get; private set; }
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
