namespace IAM.Shared.Constants;

/// <summary>
/// Keys of the cached reference lists (the lookup query reads them under the same names)
/// </summary>
public static class CacheKeysConstants
{
    /// <summary>
    /// The string value, not the member name, is the cache key.
    /// </summary>
    public const string Country = "Country";
    public const string EducationalEntity = "EducationalEntity";
}
