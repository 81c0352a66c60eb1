/*
 * Stores decimal properties as strings. Writing converts the value with ConvertToAmount and then
 * SecureAmount. Reading applies UnsecureAmount and then ConvertFromAmount. Both directions pass
 * null as the second argument.
 */
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using IAM.Shared.Extensions;

namespace IAM.Infrastructure.Persistence.Ef.Converters
{
#nullable disable
  public class SecureMoneyConverter : ValueConverter<decimal, string>
  {
    /// <summary>
    /// Creates a new instance of this converter.
    /// </summary>
    public SecureMoneyConverter() : base(
        v => CurrencyConversion.SecureAmount(CurrencyConversion.ConvertToAmount(v), null),
        v => CurrencyConversion.ConvertFromAmount(CurrencyConversion.UnsecureAmount(v, null)))
    { }
  }
}
