/*
 * Tells EF Core change tracking to treat two DateOnly values as equal when their day numbers
 * match.
 */
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System;
using System.Linq.Expressions;

namespace IAM.Infrastructure.Persistence.Ef.Converters
{
#nullable disable
  public class DateOnlyComparer : ValueComparer<DateOnly>
  {
    public DateOnlyComparer() : base(
        (d1, d2) => d1.DayNumber == d2.DayNumber,
        d => d.GetHashCode())
    { }
  }
}
