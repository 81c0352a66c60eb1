using IAM.Domain.Domains;

namespace IAM.Application.Dto;

/// <summary>
/// Carries one training course of a profile, with its name, trainer, start date and optional end
/// date, mapped to and from UserProfileTraining.
/// </summary>
public class UserProfileTrainingDto : BaseDto<UserProfileTrainingDto, UserProfileTraining>
{
    public Guid Id { get; set; }
    public Guid UserProfileId { get; set; }
    public string Name { get; set; }
    public string Trainer { get; set; }
    public DateOnly StartDate { get; set; }
    public DateOnly? EndDate { get; set; }
}
