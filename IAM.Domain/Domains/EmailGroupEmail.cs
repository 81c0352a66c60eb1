/*
 * Holds one lower-cased address of an email group, keyed by the group's EmailGroupId;
 * EmailGroup.AddEmail creates it.
 */
using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Domain.Domains;

public class EmailGroupEmail : IBaseEntity
{
	public EmailGroupEmail(EmailGroupId emailGroupId, string email)
	{
		EmailGroupId = emailGroupId;
		Email = email;
	}

	public EmailGroupId EmailGroupId { get; set; }
	public string Email { get; set; }
}
