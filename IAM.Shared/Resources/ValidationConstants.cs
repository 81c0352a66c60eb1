/*
 * Gathers compile-time limits for profile validation: two anchored character patterns and min/max
 * character counts.
 */
namespace IAM.Shared.Resources;

public static class ValidationConstants
{
    /// <summary>
    /// Because of ^, $ and +, this matches only non-empty text made entirely of Arabic-block
    /// characters (U+0600 to U+06FF) or whitespace.
    /// </summary>
    public const string ArabicCharsAndSpaceOnlyRegex = @"^[\u0600-\u06FF\s]+$";
    /// <summary>
    /// Accepts only ASCII letters and whitespace, so an accented letter such as é fails.
    /// </summary>
    public const string EnglishCharsAndSpaceOnlyRegex = @"^[a-zA-Z\s]+$";
    public const int UserProfileFirstNameMinChar = 2;
    public const int UserProfileFirstNameMaxChar = 50;
    public const int UserProfileFatherNameMinChar = 2;
    public const int UserProfileFatherNameMaxChar = 50;
    public const int UserProfileFamilyNameMinChar = 2;
    public const int UserProfileFamilyNameMaxChar = 50;
    public const int UserProfileFirstNameEnMinChar = 2;
    public const int UserProfileFirstNameEnMaxChar = 50;
    public const int UserProfileFatherNameEnMinChar = 2;
    public const int UserProfileFatherNameEnMaxChar = 50;
    public const int UserProfileFamilyNameEnMinChar = 2;
    public const int UserProfileFamilyNameEnMaxChar = 50;
    public const int UserHealthProblemDescriptionMinChar = 3;
    public const int UserHealthProblemDescriptionMaxChar = 500;
}
