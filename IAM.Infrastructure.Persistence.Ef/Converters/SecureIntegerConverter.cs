using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using IAM.Shared.Extensions;

namespace IAM.Infrastructure.Persistence.Ef.Converters
{
#nullable disable
  /// <summary>
  /// The column holds a string, so SQL cannot compare or sort these values as numbers.
  /// </summary>
  public class SecureIntegerConverter : ValueConverter<int, string>
  {
    /// <summary>
    /// Creates a new instance of this converter.
    /// </summary>
    public SecureIntegerConverter() : base(
        v => CurrencyConversion.SecureAmount(v, null),
        v => CurrencyConversion.UnsecureAmount(v, null))
    { }
  }
}
