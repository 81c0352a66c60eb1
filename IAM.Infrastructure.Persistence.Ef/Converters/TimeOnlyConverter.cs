/*
 * Maps TimeOnly to TimeSpan for storage and back, so a 14:30 value travels as a 14:30:00 TimeSpan.
 */
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using System;

namespace IAM.Infrastructure.Persistence.Ef.Converters
{
    public class TimeOnlyConverter : ValueConverter<TimeOnly, TimeSpan>
    {
        public TimeOnlyConverter() : base(
           timeOnly => timeOnly.ToTimeSpan(),
        timeSpan => TimeOnly.FromTimeSpan(timeSpan))
        { }
    }
}
