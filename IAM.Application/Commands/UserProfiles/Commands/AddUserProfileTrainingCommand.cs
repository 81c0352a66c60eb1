/*
 * Carries the data for adding a training course to a user profile, answered with a Result holding
 * a UserProfileTrainingId. The constructor copies the arguments and sets Id from
 * UserProfileTrainingId.New().
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class AddUserProfileTrainingCommand : ICommand<UserProfileTrainingId>, IRequest<Result<UserProfileTrainingId>>
{
    public AddUserProfileTrainingCommand(	
        UserId userId,
        UserProfileId userProfileId,
        string name,
        string trainer,
        DateOnly startDate,
        DateOnly endDate)
    {
        UserProfileId = userProfileId;
        Name = name;
        Trainer = trainer;
        // Both dates are required, and nothing here checks that endDate falls on or after
        // startDate.
        StartDate = startDate;
        EndDate = endDate;
        UserId = userId;
        Id = UserProfileTrainingId.New();
    }

    public UserProfileTrainingId Id { get; private set; }
    public UserId UserId { get; set; }

    public UserProfileId UserProfileId { get; set; }
    public string Name { get; set; }
    public string Trainer { get; set; }
    public DateOnly StartDate { get; set; }
    public DateOnly EndDate { get; set; }
}
