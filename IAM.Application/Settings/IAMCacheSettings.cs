/*
 * Holds the cache switch and expiry, which default to caching on for 600 seconds.
 */
using System.ComponentModel.DataAnnotations;

namespace IAM.Application.Settings;

public class IAMCacheSettings
{
    public bool UseCache { get; set; } = true;

    /// <summary>
    /// The Range limit applies only where data annotations get validated.
    /// </summary>
    [Range(0, 1000000, ErrorMessage =
        "Value for {0} must be between {1} and {2}.")]
    public int ExpireSeconds { get; set; } = (int)TimeSpan.FromMinutes(10).TotalSeconds;
}
