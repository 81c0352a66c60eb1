/*
 * Checks Saudi identity numbers and mobile numbers, and works out an age from a birth date against
 * the local current day.
 */
namespace IAM.Shared.Extensions;

public static class SaudiNationalIdExtensions
{
    /// <summary>
    /// Checks a Saudi national id (starts with 1) or residence id (iqama, starts with 2): ten digits with a Luhn check digit
    /// </summary>
    public static NationIdType NationalIdCheck(this string nationalId)
    {
        var id = nationalId?.Trim();
        if (id is null || id.Length != 10 || !id.All(char.IsDigit) || (id[0] != '1' && id[0] != '2'))
            return NationIdType.Invalid;

        var sum = 0;
        for (var i = 0; i < 10; i++)
        {
            var digit = id[i] - '0';
            // Luhn check: digits at even indexes from the left are doubled, and a two-digit result
            // loses 9, so 7 becomes 14 and then 5. The id passes when the total of all ten digits
            // is a multiple of 10.
            if (i % 2 == 0)
            {
                digit *= 2;
                if (digit > 9) digit -= 9;
            }
            sum += digit;
        }

        if (sum % 10 != 0)
            return NationIdType.Invalid;
        return id[0] == '1' ? NationIdType.Saudi : NationIdType.NonSaudi;
    }

    public static bool IsValidMobile(this string mobile)
    {
        // FixMobileNumber normalizes local forms first, so 0501234567 becomes 966501234567, which
        // is twelve digits starting with 9665. A null input becomes an empty string and fails.
        var fixedMobile = mobile.FixMobileNumber();
        return fixedMobile.Length == 12 && fixedMobile.StartsWith("9665");
    }

    public static int GetAge(this DateOnly birthdate)
    {
        var today = DateOnly.FromDateTime(DateTime.Today);
        var age = today.Year - birthdate.Year;
        // Subtracts one year when this year's birthday is still ahead of today.
        return birthdate > today.AddYears(-age) ? age - 1 : age;
    }
}
