/*
 * Identity user with a string key that also owns profiles, application containers, notifications
 * and per-application selected containers. UserProfileId marks the current profile, and the name,
 * national id and photo properties read from that profile. Each list is private and exposed only
 * as a ToList copy, so editing a copy leaves the entity unchanged. Methods that look items up
 * return a NotFound Result when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using IAM.Shared.Base;
using IAM.Shared.Domain;
using IAM.Shared.Ids;
using IAM.Shared.Enums;
using IAM.Shared.ValueObjects;
using Microsoft.AspNetCore.Identity;
using System;
using IAM.Shared.Interfaces.ValidationErrors;

namespace IAM.Domain.Domains;

public class UserIdentity:IdentityUser<string>, IBaseEntity
{
    #region Profile
    public UserProfileId? UserProfileId { get; set; }
    private readonly List<UserProfile> _userProfiles = new ();
    public IReadOnlyCollection<UserProfile> UserProfiles => _userProfiles.ToList();
    /// <summary>
    /// Joins the current profile's three names with spaces and trims only the ends, so FirstName
    /// "A", FatherName null and FamilyName "C" give "A  C". Returns null when UserProfileId matches
    /// no profile.
    /// </summary>
    public string FullName => _userProfiles.FirstOrDefault(s => s.Id == UserProfileId) is { } p ? $"{p.FirstName} {p.FatherName} {p.FamilyName}".Trim() : null;
    public string FullNameAlt => _userProfiles.FirstOrDefault(s => s.Id == UserProfileId) is { } p ? $"{p.FirstNameEn} {p.FatherNameEn} {p.FamilyNameEn}".Trim() : null;
    public string NationalId => _userProfiles.FirstOrDefault(s => s.Id == UserProfileId)?.NationalId?.Value;
    public string ProfilePhoto => _userProfiles.FirstOrDefault(s => s.Id == UserProfileId)?.Avatar;
    #endregion
    #region Claims
    public virtual ICollection<UserIdentityUserClaim> Claims { get; set; }
    public virtual ICollection<UserIdentityUserRole> UserRoles { get; set; }
    private readonly List<IdsContainer> _containers = new();
    public IReadOnlyCollection<IdsContainer> Containers => _containers.ToList();
    #endregion
    #region Notification
    private readonly List<UserIdentityNotification> _userIdentityNotifications = new();
    public IReadOnlyCollection<UserIdentityNotification> UserIdentityNotifications => _userIdentityNotifications.ToList();
    #endregion
    #region Selected Container
    private readonly List<UserIdentitySelectedContainer> _userIdentitySelectedContainers = new();
    public IReadOnlyCollection<UserIdentitySelectedContainer> UserIdentitySelectedContainers =>
            _userIdentitySelectedContainers.ToList();

    public void SetSelectedContainer(IdsContainerId containerId, IdsApplicationId applicationId)
    {
        // Every earlier selection for the same application is dropped first, so this method keeps
        // at most one selected container per application.
        _userIdentitySelectedContainers.RemoveAll(s =>
            s.IdsApplicationId == applicationId.Value
        );
        _userIdentitySelectedContainers.Add(new UserIdentitySelectedContainer(Id,containerId,applicationId.Value));
    }
    #endregion



    #region Methods
    /// <summary>
    /// Creates a container owned by this user, adds each role's Id to it, and returns the new
    /// container Id. It always succeeds, and a null roles list throws.
    /// </summary>
    public Result<IdsContainerId> AddContainer(long idsApplicationId,string name, List<IdsApplicationRole> roles, string nameAlt = null,
        DateOnly? expireDate = null, TimeOnly? expireTime = null)
    {
        var container = new IdsContainer(Id,idsApplicationId, name, nameAlt, expireDate, expireTime);
        roles.ForEach(s => container.AddRole(s.Id));
        _containers.Add(container);
        return Result.Ok(container.Id);
    }

    /// <summary>
    /// Marks one of this user's containers as expired now by setting its expire date and time from
    /// the local clock. Returns NotFound when the id is not in this user's list.
    /// </summary>
    public Result<IdsContainerId> SetContainerExpire(IdsContainerId id)
    {
        var container = _containers.FirstOrDefault(s => s.Id == id);
        if (container == null)
            return Result.Fail<IdsContainerId>(Error.NotFound(id.Value.ToString()));
        container.ExpireDate=DateOnly.FromDateTime(DateTime.Now);
        container.ExpireTime= TimeOnly.FromDateTime(DateTime.Now);
        return Result.Ok(container.Id);
    }

    public Result RemoveContainer(IdsContainerId id)
    {
        var container = _containers.FirstOrDefault(s => s.Id == id);
        if (container is null)
            return Result.Fail(Error.NotFound(id.Value.ToString()));
        _containers.Remove(container);
        return Result.Ok();
    }

    /// <summary>
    /// Adds a new profile and makes it the current one. Calling this again keeps the old profile in
    /// the list but switches the current profile, which changes FullName and the other derived
    /// values.
    /// </summary>
    public Result<UserProfileId> InitProfile(string firstName, NationalId nationalId, DateOnly birthdate, string mobile)
    {
        var profile = new UserProfile
        {
            Id = IAM.Shared.Ids.UserProfileId.New(),
            UserId=Id,
            FirstName = firstName,
            NationalId = nationalId,
            Mobile = new Mobile(mobile),
            Birthdate = birthdate,
        };
        _userProfiles.Add(profile);
        UserProfileId = profile.Id;
        return Result.Ok(profile.Id);
    }

    /// <summary>
    /// Fills the remaining fields of the current profile and overwrites any earlier values. Fails
    /// with NotFound, giving empty id text when UserProfileId is null.
    /// </summary>
    public Result CompleteProfile(string fatherName, string familyName, string firstNameEn, string fatherNameEn, string familyNameEn, Gender gender, NationalityId nationalityId,
        CityId cityId)
    {
        var profile = _userProfiles.FirstOrDefault(s => s.Id==UserProfileId);
        if (profile is null)
            return Result.Fail(Error.NotFound(UserProfileId?.Value.ToString() ?? string.Empty));

        profile.FatherName = fatherName;
        profile.FamilyName = familyName;
        profile.FirstNameEn = firstNameEn;
        profile.FatherNameEn = fatherNameEn;
        profile.FamilyNameEn = familyNameEn;
        profile.Gender = gender;
        profile.NationalityId = nationalityId;
        profile.CityId = cityId;
        return Result.Ok();
    }
    #endregion
}
