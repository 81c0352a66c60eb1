/*
 * Data-transfer shape bound to SmsGroupMobile, pairing an SMS group id with one mobile number.
 */
using IAM.Domain.Domains;
using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Application.Dto;

public class SmsGroupMobileDto : BaseDto<SmsGroupMobileDto,SmsGroupMobile>
{
    public Guid SmsGroupId { get; set; }
    public string Mobile { get; set; } = null!;
}
