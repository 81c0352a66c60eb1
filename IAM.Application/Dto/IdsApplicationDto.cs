/*
 * Data-transfer shape bound to IdsApplication, describing an application with its URL, logos,
 * client id, display names, roles and authorizations.
 */
using System.Diagnostics.CodeAnalysis;
using IAM.Shared.Domain;
using IAM.Domain.Domains;
using IAM.Shared.Ids;

namespace IAM.Application.Dto;

public class IdsApplicationDto: BaseDto<IdsApplicationDto,IdsApplication>
{
    public IdsApplicationId Id { get; set; }

    public string? Url { get; set; }

    public string? Logo { get; set; }

    public string? LogoAlt { get; set; }

    public string? ClientId { get; set; }
    public string DisplayName { get; set; }

    /// <summary>
    /// The attribute only tells tooling the string holds JSON; nothing in this class parses it.
    /// </summary>
    [StringSyntax(StringSyntaxAttribute.Json)]
    public string? DisplayNames { get; set; }
    public IList<IdsApplicationRoleDto>? IdsApplicationRoles { get; set; }

    /// <summary>
    /// Get-only and created empty for each instance, so authorizations are added to this set rather
    /// than assigned.
    /// </summary>
    public virtual ICollection<IdsAuthorizationDto> Authorizations { get; } = new HashSet<IdsAuthorizationDto>();
}
