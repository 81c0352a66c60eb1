/*
 * Turns money into whole hundredths and back, and encrypts such an integer as Base64 text with AES
 * in CBC mode.
 */
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace IAM.Shared.Extensions;

/// <summary>
/// Amounts kept as encrypted text (the Secure*Converter columns): money is stored in hundredths as an integer
/// </summary>
public static class CurrencyConversion
{
    /// <summary>
    /// Math.Round on decimal rounds halves to even, so 12.345 gives 1234.5 and then 1234, while
    /// 12.355 gives 1236. Values beyond the int range throw OverflowException on the cast.
    /// </summary>
    public static int ConvertToAmount(decimal value) => (int)Math.Round(value * 100);

    public static decimal ConvertFromAmount(int amount) => amount / 100m;

    public static string SecureAmount(int amount, string? key)
    {
        using var aes = CreateAes(key);
        var plain = Encoding.UTF8.GetBytes(amount.ToString(CultureInfo.InvariantCulture));
        return Convert.ToBase64String(aes.EncryptCbc(plain, aes.IV));
    }

    public static int UnsecureAmount(string value, string? key)
    {
        using var aes = CreateAes(key);
        var plain = aes.DecryptCbc(Convert.FromBase64String(value), aes.IV);
        return int.Parse(Encoding.UTF8.GetString(plain), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Key and IV are both derived from the key text, so SecureAmount and UnsecureAmount round-trip
    /// only when they are given the same key.
    /// </summary>
    private static Aes CreateAes(string? key)
    {
        var hash = SHA256.HashData(Encoding.UTF8.GetBytes(key ?? nameof(CurrencyConversion)));
        var aes = Aes.Create();
        aes.Key = hash;
        aes.IV = hash[..16];
        return aes;
    }
}
