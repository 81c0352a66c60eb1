using IAM.Domain.Domains;

namespace IAM.Application.Dto;

/// <summary>
/// Carries one project of a profile, mapped to and from UserProfileProject. It holds the project's
/// name, privacy flag, sector, project type id, team size, link, technologies and description.
/// </summary>
public class UserProfileProjectDto : BaseDto<UserProfileProjectDto, UserProfileProject>
{
    public Guid Id { get; set; }
    public Guid UserProfileId { get; set; }
    public string ProjectName { get; set; }
    public bool IsPrivate { get; set; }
    public string Sector { get; set; }
    public Guid ProjectTypeId { get; set; }
    public int TeamMembersCount { get; set; }
    public string ProjectUrl { get; set; }
    public string ProjectTechnical { get; set; }
    public string ProjectDescription { get; set; }
}
