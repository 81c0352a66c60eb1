/*
 * Data-transfer shape bound to Nationality with a name, an optional alternate name and flags.
 */
using IAM.Domain.Domains;
using IAM.Shared.Domain;
using Refit;
using System.Globalization;
namespace IAM.Application.Dto;

public class NationalityDto : BaseDto<NationalityDto, Nationality>
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string? NameAlt { get; set; }
    public bool IsNational { get; set; }
    public bool IsActive { get; set; }
    /// <summary>
    /// Returns NameAlt only when it is non-empty and the current culture reads right to left;
    /// otherwise it returns Name, so an empty NameAlt always gives Name.
    /// </summary>
    public string? GetName => string.IsNullOrEmpty(NameAlt) 
        ? Name 
        : CultureInfo.CurrentCulture.TextInfo.IsRightToLeft 
            ? NameAlt
            :Name;
}
