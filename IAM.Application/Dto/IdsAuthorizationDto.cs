/*
 * Data-transfer shape bound to IdsAuthorization, holding one authorization's application, status,
 * subject, scopes, type, JSON properties and its tokens.
 */
using System.Diagnostics.CodeAnalysis;
using IAM.Domain.Domains;
using IAM.Shared.Domain;
namespace IAM.Application.Dto;

public class IdsAuthorizationDto : BaseDto<IdsAuthorizationDto, IdsAuthorization>
{
    public long Id { get; set; }

    public virtual IdsApplicationDto? Application { get; set; }

    /// <summary>
    /// Each new instance gets a freshly generated GUID string unless a caller overwrites it.
    /// </summary>
    public string? ConcurrencyToken { get; set; } = Guid.NewGuid().ToString();

    public DateTime? CreationDate { get; set; }

    /// <summary>
    /// The attribute marks the content as JSON for tooling only.
    /// </summary>
    [StringSyntax(StringSyntaxAttribute.Json)]
    public string? Properties { get; set; }

    public string? Scopes { get; set; }

    public string? Status { get; set; }

    public string? Subject { get; set; }

    public string? Type { get; set; }

    /// <summary>
    /// Get-only set created empty per instance; tokens are added to it in place.
    /// </summary>
    public virtual ICollection<IdsTokenDto> Tokens { get; } =
        new HashSet<IdsTokenDto>();
}
