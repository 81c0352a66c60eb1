/*
 * Holds resource key names as constants, where the first three are composite format templates:
 * string.Format(IsTooSmall, "FirstName", 2) gives "FirstNameIsTooSmall.MinimumCharactersIs2".
 */
namespace IAM.Shared;

/// <summary>
/// Keys of the shared localized strings
/// </summary>
public static class SharedResourceKeys
{
    /// <summary>
    /// Only {0} appears here, so string.Format ignores any extra argument.
    /// </summary>
    public const string IsRequired = "{0}IsRequired";
    public const string IsTooSmall = "{0}IsTooSmall.MinimumCharactersIs{1}";
    public const string IsTooLong = "{0}IsTooLong.MaximumCharactersIs{1}";
    public const string UserProfileId = "UserProfileId";
    public const string JobLocationId = "JobLocationId";
    public const string Employer = "Employer";
    public const string JobTitle = "JobTitle";
    public const string JobDescription = "JobDescription";
    public const string StartDate = "StartDate";
    public const string EndDate = "EndDate";
}
