/*
 * Holds a named group of email addresses and changes its member list only through AddEmail and
 * RemoveEmail, each returning a Result with the address passed in; EmailGroupEmails hands out a
 * copy.
 */
using IAM.Shared.Base;
using IAM.Shared.Domain;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces.ValidationErrors;

namespace IAM.Domain.Domains;

public class EmailGroup : IBaseEntity
{
	private readonly List<EmailGroupEmail> _emailGroupEmails = new();

	public EmailGroup(string name, string? description = null)
	{
		Name = name;
		Description = description;
	}

	public EmailGroupId Id { get; set; }
	public string Name { get; set; }
	public string? Description { get; set; }

	public IReadOnlyCollection<EmailGroupEmail> EmailGroupEmails => _emailGroupEmails.ToList();

	public Result<string> AddEmail(string email)
	{
		EmailGroupEmail obj = new EmailGroupEmail(Id, email.ToLower());

		_emailGroupEmails.Add(obj);

		return Result.Ok(email);
	}

	public Result<string> RemoveEmail(string email)
	{
		// Matching ignores case by lowering both sides, and only the first match is removed.
		var obj = _emailGroupEmails.FirstOrDefault(s => s.Email.ToLower() == email.ToLower());
		if (obj is null)
			return Result.Fail<string>(Error.NotFound(email));

		_emailGroupEmails.Remove(obj);
		return Result.Ok(email);
	}
}
