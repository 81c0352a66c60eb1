/*
 * Carries the data for updating one project entry of a user profile. The entry id is fixed at
 * construction. Every other property can still be changed afterwards.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.UserProfiles.Commands;

public class UpdateUserProfileProjectCommand : ICommand
{
    /// <summary>
    /// The constructor takes sector, URL, technical details and description as non-nullable
    /// strings. The matching properties are declared nullable, so they can later be set to null.
    /// </summary>
    public UpdateUserProfileProjectCommand(UserProfileProjectId id, UserId userId, UserProfileId userProfileId, string projectName, bool isPrivate, ProjectTypeId projectTypeId, string sector,
        int teamMembersCount, string projectUrl, string projectTechnical, string projectDescription)
    {
        UserProfileId = userProfileId;
        ProjectName = projectName;
        IsPrivate = isPrivate;
        Sector = sector;
        ProjectTypeId = projectTypeId;
        // TeamMembersCount is stored as given. Zero or a negative count is not rejected here.
        TeamMembersCount = teamMembersCount;
        ProjectUrl = projectUrl;
        ProjectTechnical = projectTechnical;
        ProjectDescription = projectDescription;
        Id = id;
        UserId = userId;
    }

    /// <summary>
    /// Get-only, so the project entry being updated is fixed.
    /// </summary>
    public UserProfileProjectId Id { get; }

    public UserId UserId { get; set; }
    
    public UserProfileId UserProfileId { get; set; }
    public string ProjectName { get; set; }
    public bool IsPrivate { get; set; }
    public string? Sector { get; set; }
    public ProjectTypeId ProjectTypeId { get; set; }
    public int TeamMembersCount { get; set; }
    public string? ProjectUrl { get; set; }
    public string? ProjectTechnical { get; set; }
    public string? ProjectDescription { get; set; }
}
