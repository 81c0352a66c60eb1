using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Domain.Domains;

/// <summary>
/// One training course listed on a user profile, with its name, trainer, start date and optional
/// end date. The id and owning profile can only be set inside the class after construction, while
/// the course fields stay editable.
/// </summary>
public class UserProfileTraining : IBaseEntity
{
    public UserProfileTraining(UserProfileId userProfileId, string name, string trainer, DateOnly startDate, DateOnly? endDate)
    {
        UserProfileId = userProfileId;
        Name = name;
        Trainer = trainer;
        StartDate = startDate;
        EndDate = endDate;
        // The id is generated in code at construction, so it exists before the row is saved.
        Id = UserProfileTrainingId.New();
    }

    public UserProfileTrainingId Id { get; private set; }
    public UserProfileId UserProfileId { get; private set; }
    public UserProfile? UserProfile { get; private set; }
    public string Name { get; set; }
    public string Trainer { get; set; }
    public DateOnly StartDate { get; set; }
    public DateOnly? EndDate { get; set; }
}
