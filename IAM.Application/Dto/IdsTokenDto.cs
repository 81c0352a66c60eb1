/*
 * Carries a token's id, creation and expiration dates, status, subject and type, mapped to and
 * from IdsToken through BaseDto.
 */
using IAM.Domain.Domains;

namespace IAM.Application.Dto;

public class IdsTokenDto : BaseDto<IdsTokenDto, IdsToken>
{
    public long Id { get; set; }
    public DateTime? CreationDate { get; set; }
    public DateTime? ExpirationDate { get; set; }
    public string? Status { get; set; }
    public string? Subject { get; set; }
    public string? Type { get; set; }
}
