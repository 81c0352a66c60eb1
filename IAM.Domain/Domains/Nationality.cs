/*
 * Holds a nationality with a native name, an optional alternate name, and active and national
 * flags, and defines one predefined instance.
 */
using System;
using IAM.Shared.Base;
using IAM.Shared.Domain;
using IAM.Shared.Interfaces.ValidationErrors;
using IAM.Shared.Ids;
using System.Security.Cryptography;
using System.Text;

namespace IAM.Domain.Domains;

public class Nationality : IBaseEntity
{
    public NationalityId Id { get; set; }
    public string Name { get; set; }
    public string? NameAlt { get; set; }
    public bool IsNational { get; set; }
    public bool IsActive { get; set; }

    public Nationality(string name, bool isActive = false, bool isNational = false, string? nameAlt = null)
    {
        Name = name;
        IsActive = isActive;
        IsNational = isNational;
        NameAlt = nameAlt;
    }

    /// <summary>
    /// A single static instance shared by every caller. Its Id is the 16-byte MD5 hash of the
    /// name's Encoding.Default bytes, so the same name and encoding give the same Id on every run.
    /// The Id is set here because the constructor leaves it unset.
    /// </summary>
    public static Nationality SaudiArabia=new ("سعودي",true,true,"Saudi")
    {
        Id=new NationalityId(new Guid(MD5.Create().ComputeHash(Encoding.Default.GetBytes("سعودي"))))
    };
}
