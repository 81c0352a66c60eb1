using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using System;

namespace IAM.Infrastructure.Persistence.Ef.Converters
{
#nullable disable
  /// <summary>
  /// The date is written as midnight, and any time of day is dropped on read.
  /// </summary>
  public class DateOnlyConverter : ValueConverter<DateOnly, DateTime>
  {
    /// <summary>
    /// Creates a new instance of this converter.
    /// </summary>
    public DateOnlyConverter() : base(
        dateOnly => dateOnly.ToDateTime(TimeOnly.MinValue),
        dateTime => DateOnly.FromDateTime(dateTime))
    { }
  }
}
