/*
 * Carries the data for updating one training entry of a user profile: its name, trainer and date
 * range. The entry id is fixed at construction.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class UpdateUserProfileTrainingCommand : ICommand
{
    /// <summary>
    /// EndDate may be null. StartDate and EndDate are stored without any ordering check.
    /// </summary>
    public UpdateUserProfileTrainingCommand(UserProfileTrainingId id, UserId userId, UserProfileId userProfileId, string name, string trainer, DateOnly startDate, DateOnly? endDate)
    {
        UserProfileId = userProfileId;
        Name = name;
        Trainer = trainer;
        StartDate = startDate;
        EndDate = endDate;
        Id = id;
        UserId = userId;
    }

    /// <summary>
    /// Get-only, so the training entry being updated cannot change after creation.
    /// </summary>
    public UserProfileTrainingId Id { get; }

    public UserId UserId { get; set; }
    
    public UserProfileId UserProfileId { get; set; }
    public string Name { get; set; }
    public string Trainer { get; set; }
    public DateOnly StartDate { get; set; }
    public DateOnly? EndDate { get; set; }
}
