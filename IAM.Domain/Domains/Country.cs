/*
 * Holds a country with names, active and national flags and its regions; the shared SaudiArabia
 * instance carries a fixed id.
 */
using IAM.Shared.Ids;
using System.Security.Cryptography;
using System.Text;
using IAM.Shared.Domain;

namespace IAM.Domain.Domains;

public class Country : IBaseEntity
{
	/// <summary>
	/// Its initializer overwrites the id set by the constructor with a Guid built from the 16-byte
	/// MD5 hash of a constant string, so this id is the same on every run.
	/// </summary>
	public static Country SaudiArabia = new Country("المملكة العربية السعودية", true, true,"Saudi Arabia")
	{
		Id = new CountryId(new Guid(MD5.Create().ComputeHash(Encoding.Default.GetBytes("اللملكة العربية السعودية"))))
	};

	public Country(string name, bool isActive = true, bool isNational = false, string? nameAlt = null)
	{
		Name = name;
		IsActive = isActive;
		IsNational = isNational;
		NameAlt = nameAlt;
		Id = CountryId.New();
	}

	public CountryId Id { get; set; }
	public string Name { get; set; }
	public string? NameAlt { get; set; }
	public bool IsActive { get; set; }
	public bool IsNational { get; set; }

	public ICollection<Region>? Regions { get; set; }
}
