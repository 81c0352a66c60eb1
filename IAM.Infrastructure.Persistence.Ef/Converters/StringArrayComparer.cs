/*
 * Makes EF Core compare string arrays element by element, in order, and snapshot them as copied
 * arrays.
 */
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System;
using System.Linq;

namespace IAM.Infrastructure.Persistence.Ef.Converters
{
    public class StringArrayComparer : ValueComparer<string[]>
    {
        public StringArrayComparer() : base((c1, c2) => c1.SequenceEqual(c2), t => t.Aggregate(0, (a, v) => HashCode.Combine(a, v)), t => t.ToArray()) { }
    }
}
