/*
 * Defines the four $$-wrapped placeholder tokens; EmailTemplate accepts only tokens listed in
 * ArgsList.
 */
namespace IAM.Domain.Helpers;

public class TemplatesHelper
{
	public const string Date = "$$date$$";
	public const string DateTime = "$$dateTime$$";
	public const string Time = "$$time$$";
	public const string Code = "$$code$$";

	public static readonly string[] ArgsList = { Date, DateTime, Time, Code };
}
