/*
 * Holds a named educational entity with an active flag; the constructor assigns no Id, so only the
 * shared Other instance gets one here, from an MD5 hash of a constant string.
 */
using System.Security.Cryptography;
using System.Text;
using IAM.Shared.Domain;
using IAM.Shared.Ids;

namespace IAM.Domain.Domains;

public class EducationalEntity : IBaseEntity
{
	public static EducationalEntity Other = new EducationalEntity("اخرى",true)
	{
		Id = new EducationalEntityId(new Guid(MD5.Create().ComputeHash(Encoding.Default.GetBytes("اخرى"))))
	};

	public EducationalEntity(string name, bool isActive = true)
	{
		Name = name;
		IsActive = isActive;
	}

	public EducationalEntityId Id { get; set; }
	public string Name { get; set; }
	public bool IsActive { get; set; }
}
