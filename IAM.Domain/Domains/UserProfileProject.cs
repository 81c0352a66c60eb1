using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Domain.Domains;

/// <summary>
/// One project listed on a user profile. It holds the project's name, privacy flag, sector, type,
/// team size, link, technologies and description. The constructor assigns every field and generates
/// the id in code. The id and owning profile can only be changed inside the class afterwards, while
/// all descriptive fields and the project type keep public setters.
/// </summary>
public class UserProfileProject : IBaseEntity
{
    public UserProfileProject(
        UserProfileId userProfileId,
        string projectName,
        bool isPrivate,
        string sector,
        ProjectTypeId projectTypeId,
        int teamMembersCount,
        string projectUrl,
        string projectTechnical,
        string projectDescription
    )
    {
        UserProfileId = userProfileId;
        ProjectName = projectName;
        IsPrivate = isPrivate;
        Sector = sector;
        ProjectTypeId = projectTypeId;
        TeamMembersCount = teamMembersCount;
        ProjectUrl = projectUrl;
        ProjectTechnical = projectTechnical;
        ProjectDescription = projectDescription;
        // The id is generated in code at construction, so it exists before the row is saved.
        Id = UserProfileProjectId.New();
    }

    public UserProfileProjectId Id { get; private set; }
    public UserProfileId UserProfileId { get; private set; }
    public UserProfile? UserProfile { get; private set; }
    public string ProjectName { get; set; }
    public bool IsPrivate { get; set; }
    public string Sector { get; set; }
    public ProjectTypeId ProjectTypeId { get; set; }
    public ProjectType? ProjectType { get; set; }
    public int TeamMembersCount { get; set; }
    public string ProjectUrl { get; set; }
    public string ProjectTechnical { get; set; }
    public string ProjectDescription { get; set; }
}
