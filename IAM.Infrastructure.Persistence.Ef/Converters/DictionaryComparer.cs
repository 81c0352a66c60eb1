/*
 * Lets EF Core detect changes in Dictionary<string, object> properties: entries are compared in
 * order, the hash is folded over every key and value, and snapshots are shallow copies.
 */
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IAM.Infrastructure.Persistence.Ef.Converters
{
    public class DictionaryComparer : ValueComparer<Dictionary<string, object>>
    {
        public DictionaryComparer() : base((c1, c2) => c1.SequenceEqual(c2), t => t.Aggregate(0, (a, v) => HashCode.Combine(a, v.Key, v.Value)), t => t.ToDictionary(kv => kv.Key, kv => kv.Value)) { }
    }
}
