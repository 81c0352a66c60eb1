/*
 * Treats two TimeOnly values as equal for EF Core change tracking when their tick counts match.
 */
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System;
using System.Linq.Expressions;

namespace IAM.Infrastructure.Persistence.Ef.Converters
{
    public class TimeOnlyComparer : ValueComparer<TimeOnly>
    {
        public TimeOnlyComparer() : base((t1, t2) => t1.Ticks == t2.Ticks, t => t.GetHashCode())
        {
        }
    }
}
