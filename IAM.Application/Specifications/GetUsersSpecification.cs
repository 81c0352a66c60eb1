/*
 * Builds user-identity queries for the base specification: a text search, or a lookup by id, by
 * email, by national id, or by id plus a container. The id and email lookups always load user
 * profiles with their location, guardian and detail collections. When all is set, which is the
 * default, they also load containers with their applications and role chains, claims, selected
 * containers and user roles.
 */
using IAM.Application.Handlers;
using IAM.Domain.Domains;
using IAM.Shared.Ids;
using IAM.Shared.ValueObjects;

namespace IAM.Application.Specifications;

public class GetUsersSpecification : BaseSpecification<UserIdentity>
{
    /// <summary>
    /// A null or empty query keeps every user; otherwise UserName, Email or PhoneNumber must
    /// contain it, ignoring case. Claims, profiles and roles are loaded, and results are ordered by
    /// Id.
    /// </summary>
    public GetUsersSpecification(string? query = null) :
        base(item => string.IsNullOrEmpty(query) ||
                      item.UserName.ToLower().Contains(query.ToLower()) ||
                      item.Email.ToLower().Contains(query.ToLower()) ||
                      item.PhoneNumber.ToLower().Contains(query.ToLower())
        )
    {
        AddInclude(s => s.Claims);
        AddInclude(s => s.UserProfiles);
        AddInclude(s => s.UserRoles);
        AddOrderBy(s => s.Id);
    }

    /// <summary>
    /// Matches on id.Value and sets no ordering. The dotted strings reach nested data under each
    /// profile and each container.
    /// </summary>
    public GetUsersSpecification(UserId id, bool all = true) :
        base(s => s.Id == id.Value)
    {
        AddInclude(s => s.UserProfiles);
        AddInclude("UserProfiles.Country");
        AddInclude("UserProfiles.UserGuardian");
        AddInclude("UserProfiles.UserProfileGuardian");
        AddInclude("UserProfiles.City");
        AddInclude("UserProfiles.City.Region");
        AddInclude("UserProfiles.Nationality");
        AddInclude("UserProfiles.UserProfileEducations");
        AddInclude("UserProfiles.UserProfileExperiences");
        AddInclude("UserProfiles.UserProfileLanguages");
        AddInclude("UserProfiles.UserProfileTrainings");
        AddInclude("UserProfiles.UserProfileProjects");
        AddInclude("UserProfiles.UserProfileProgrammingSkills");
        if (all)
        {
            AddInclude(s => s.Containers);
            AddInclude("Containers.IdsApplication");
            AddInclude("Containers.IdsApplicationRoleContainers.IdsApplicationRole.Role");
            AddInclude(s => s.Claims);
            AddInclude(s => s.UserIdentitySelectedContainers);
            AddInclude("UserIdentitySelectedContainers.IdsApplication");
            AddInclude(s => s.UserRoles);
        }
    }
    
    /// <summary>
    /// Both sides are lowercased, so the email matches whatever its case.
    /// </summary>
    public GetUsersSpecification(EmailAddress email, bool all = true) :
        base(s => s.Email.ToLower() == email.Value.ToLower())
    {
        AddInclude(s => s.UserProfiles);
        AddInclude("UserProfiles.Country");
        AddInclude("UserProfiles.UserGuardian");
        AddInclude("UserProfiles.UserProfileGuardian");
        AddInclude("UserProfiles.City");
        AddInclude("UserProfiles.City.Region");
        AddInclude("UserProfiles.Nationality");
        AddInclude("UserProfiles.UserProfileEducations");
        AddInclude("UserProfiles.UserProfileExperiences");
        AddInclude("UserProfiles.UserProfileLanguages");
        AddInclude("UserProfiles.UserProfileTrainings");
        AddInclude("UserProfiles.UserProfileProjects");
        AddInclude("UserProfiles.UserProfileProgrammingSkills");
        if (all)
        {
            AddInclude(s => s.Containers);
            AddInclude("Containers.IdsApplication");
            AddInclude("Containers.IdsApplicationRoleContainers.IdsApplicationRole.Role");
            AddInclude(s => s.Claims);
            AddInclude(s => s.UserIdentitySelectedContainers);
            AddInclude("UserIdentitySelectedContainers.IdsApplication");
            AddInclude(s => s.UserRoles);
        }
    }

    /// <summary>
    /// Matches UserName exactly against the national id value. Here all adds only claims and roles,
    /// not containers.
    /// </summary>
    public GetUsersSpecification(NationalId nationalId, bool all = true) :
        base(s => s.UserName == nationalId.Value)
    {
        AddInclude(s => s.UserProfiles);
        if (all)
        {
            AddInclude(s => s.Claims);
            AddInclude(s => s.UserRoles);
        }
    }

    /// <summary>
    /// A user matches only when it has this id and at least one container that carries both the
    /// given container id and the given application id. Containers and selected containers are
    /// loaded.
    /// </summary>
    public GetUsersSpecification(UserId id, IdsApplicationId idsApplicationId, IdsContainerId idsContainerId) :
        base(s => s.Id == id.Value && s.Containers.Any(c => c.Id == idsContainerId && c.IdsApplicationId == idsApplicationId.Value))
    {
        AddInclude(s => s.Containers);
        AddInclude(s => s.UserIdentitySelectedContainers);
    }
}
