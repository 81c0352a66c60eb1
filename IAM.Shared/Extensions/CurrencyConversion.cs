using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace IAM.Shared.Extensions;

/// <summary>
/// Amounts kept as encrypted text (the Secure*Converter columns): money is stored in hundredths as an integer,
/// each value with its own random IV before it; without a key the key is the IAM_AMOUNT_KEY environment setting
/// </summary>
public static class CurrencyConversion
{
    public static int ConvertToAmount(decimal value) => (int)Math.Round(value * 100);

    public static decimal ConvertFromAmount(int amount) => amount / 100m;

    public static string SecureAmount(int amount, string? key)
    {
        using var aes = CreateAes(key);
        var plain = Encoding.UTF8.GetBytes(amount.ToString(CultureInfo.InvariantCulture));
        return Convert.ToBase64String([..aes.IV, ..aes.EncryptCbc(plain, aes.IV)]);
    }

    public static int UnsecureAmount(string value, string? key)
    {
        using var aes = CreateAes(key);
        var cipher = Convert.FromBase64String(value);
        var plain = aes.DecryptCbc(cipher.AsSpan(16), cipher.AsSpan(0, 16));
        return int.Parse(Encoding.UTF8.GetString(plain), CultureInfo.InvariantCulture);
    }

    private static Aes CreateAes(string? key)
    {
        key ??= Environment.GetEnvironmentVariable("IAM_AMOUNT_KEY")
                ?? throw new InvalidOperationException("IAM_AMOUNT_KEY is not set");
        var aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
        return aes;
    }
}
