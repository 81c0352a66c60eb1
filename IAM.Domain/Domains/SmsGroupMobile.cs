/*
 * Link row that ties one mobile number string to its SMS group through SmsGroupId; it has no Id of
 * its own.
 */
using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Domain.Domains;

public class SmsGroupMobile: IBaseEntity
{
    public SmsGroupId SmsGroupId { get; set; }
    public string Mobile { get; set; }

    public SmsGroupMobile(SmsGroupId smsGroupId, string mobile)
    {
        SmsGroupId = smsGroupId;
        Mobile = mobile;
    }
}
