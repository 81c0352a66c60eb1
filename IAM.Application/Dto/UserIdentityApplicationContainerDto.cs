/*
 * Shapes IdsContainer entities for one user's view of applications. Each container becomes a
 * UserIdentityApplicationContainerDto with a culture-dependent name, its role names and a
 * selection flag. UserIdentityApplicationDto groups such containers under an application's name,
 * logo and url.
 */
using IAM.Domain.Domains;
using IAM.Shared.Domain;
using IAM.Shared.Ids;
using Mapster;

namespace IAM.Application.Dto;

/// <inheritdoc />
public class UserIdentityApplicationContainerDto : BaseDto<UserIdentityApplicationContainerDto, IdsContainer>
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public List<string> Roles { get; set; }
    public bool Selected { get; set; }

    protected override void AddCustomMappings()
    {
        // Registers the entity-to-DTO direction. Name uses NameAlt when the current thread's
        // culture reads right to left, and Name otherwise. Selected is true when any of the
        // container's selected-container rows carries the container's own id. Roles lists the role
        // names reached through its application role containers.
        SetCustomMappingsInverse()
            .Map(s => s.Name,
                d =>    Thread.CurrentThread.CurrentCulture.TextInfo.IsRightToLeft ? d.NameAlt : d.Name)
            .Map(s => s.Selected, d =>
                d.UserIdentitySelectedContainers.Any(f => f.IdsContainerId == d.Id))
            .Map(s => s.Roles,
                d => d.IdsApplicationRoleContainers.Select(f => f.IdsApplicationRole.Role.Name).ToArray())
            .Map(s => s.Id, d => d.Id);


        base.AddCustomMappings();
    }
}

/// <inheritdoc />
public class UserIdentityApplicationDto : BaseDto<UserIdentityApplicationDto, IdsContainer>
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string Logo { get; set; }
    public string Url { get; set; }
    public List<UserIdentityApplicationContainerDto> IdsApplicationRoleContainers { get; set; }
}
