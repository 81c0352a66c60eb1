/*
 * Named group of mobile numbers that adds numbers in lower case and removes them by
 * case-insensitive match. It exposes the numbers only as a copied read-only list.
 */
using System;
using IAM.Shared.Base;
using System.Collections.Generic;
using System.Linq;
using IAM.Shared.Domain;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces.ValidationErrors;

namespace IAM.Domain.Domains;

public class SmsGroup : IBaseEntity
{
    public SmsGroupId Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public IReadOnlyCollection<SmsGroupMobile> SmsGroupMobiles => _smsGroupMobiles.ToList();

    public SmsGroup(string name, string description=null)
    {
        Name = name;
        Description = description;
    }

    /// <summary>
    /// Stores the lowercased number under the group's current Id, with no duplicate check, and
    /// returns the input as given. A null number throws.
    /// </summary>
    public Result<string> AddMobile(string sms)
    {
        var s = new SmsGroupMobile(Id,sms.ToLower());
        _smsGroupMobiles.Add(s);
        return Result.Ok(sms);
    }
    
    public Result<string> RemoveMobile(string sms)
    {
        // Both sides are lowercased, so "ABC" matches a stored "abc". Only the first match is
        // removed.
        var s = _smsGroupMobiles.FirstOrDefault(s=>s.Mobile.ToLower()==sms.ToLower());
        if (s is null)
            return Result.Fail<string>(Error.NotFound(sms));
        _smsGroupMobiles.Remove(s);
        return Result.Ok(sms);
    }


    /// <summary>
    /// The field initializer runs before the constructor body, so the list exists even though it is
    /// declared last.
    /// </summary>
    private readonly List<SmsGroupMobile> _smsGroupMobiles = new List<SmsGroupMobile>();
}
