using System.Net.Mail;

namespace IAM.Shared.Extensions;

public static class StringExtensions
{
    public static bool IsNullOrEmpty(this string? value) => string.IsNullOrEmpty(value);

    /// <summary>
    /// Returns the e-mail address trimmed, or throws when it is not an e-mail address
    /// </summary>
    public static string ValidateEmail(this string email)
    {
        // The parsed address must equal the trimmed input, so display-name forms that MailAddress
        // accepts are rejected. Null input also throws.
        if (!MailAddress.TryCreate(email?.Trim(), out var address) || address.Address != email.Trim())
            throw new ArgumentException($"Invalid e-mail address: {email}", nameof(email));
        return address.Address;
    }

    /// <summary>
    /// Saudi mobile number in its international form (9665XXXXXXXX)
    /// </summary>
    public static string FixMobileNumber(this string mobile)
    {
        var digits = new string((mobile ?? string.Empty).Where(char.IsDigit).ToArray());
        // A 00 international prefix is dropped first, so 00966 numbers reach the 966 form.
        if (digits.StartsWith("00")) digits = digits[2..];
        // Only 10-digit 05 and 9-digit 5 numbers gain 966: 0501234567 becomes 966501234567. Other
        // inputs pass through as bare digits.
        if (digits.StartsWith("05") && digits.Length == 10) digits = "966" + digits[1..];
        if (digits.StartsWith('5') && digits.Length == 9) digits = "966" + digits;
        return digits;
    }
}
