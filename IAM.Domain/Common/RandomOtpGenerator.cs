using System.Security.Cryptography;

namespace IAM.Domain.Common;

/// <summary>
/// Upper bound is exclusive, so values run 0 to 999999. D6 pads with zeros, e.g. 42 becomes
/// "000042".
/// </summary>
public static class RandomOtpGenerator
{
    /// <summary>
    /// A random one-time password of six digits
    /// </summary>
    public static string Generate() => RandomNumberGenerator.GetInt32(0, 1_000_000).ToString("D6");
}
