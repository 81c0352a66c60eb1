using Microsoft.Extensions.Caching.Memory;

namespace IAM.Shared.Models;

/// <summary>
/// A memory cache of its own (one instance for the application), kept apart from the shared IMemoryCache
/// </summary>
public class MyMemoryCache
{
    /// <summary>
    /// Each MyMemoryCache makes its own MemoryCache, so separate instances share no entries.
    /// </summary>
    public MemoryCache Cache { get; } = new(new MemoryCacheOptions());
}
