/*
 * Builds shared template placeholder values by walking TemplatesHelper.ArgsList and, for each of
 * three date and time tokens found, adding the current local date or time as text; other names are
 * skipped.
 */
using IAM.Shared.Base;
using IAM.Domain.Helpers;

namespace IAM.Application.Services;

public class TemplateResolver : ITemplateResolver
{
    public Result<Dictionary<string, string>> GetShared()
    {
        Dictionary<string, string> result = new();
        // TryAdd keeps the first value if the list repeats a token, and each case reads
        // DateTime.Now on its own.
        foreach (var item in TemplatesHelper.ArgsList)
            switch(item)
            {
                 case "$$date$$":
                    result.TryAdd(item, DateTime.Now.Date.ToString("dd-MM-yyyy"));
                    break;
                case "$$dateTime$$":
                    // hh is a 12-hour clock and tt is the culture's AM/PM designator, so 14:05:09
                    // gives 02:05:09 PM.
                    result.TryAdd(item, DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss tt"));
                    break;
                 case "$$time$$":
                    result.TryAdd(item, DateTime.Now.ToString("hh:mm:ss tt"));
                    break;
            }

        return Result.Ok(result);
    }
}
