/*
 * SMS template whose text contains placeholder names. SetSmsMessageArgs records which placeholders
 * the text uses, checking them against TemplatesHelper.ArgsList, and ProcessMessage substitutes
 * the supplied values for them.
 */
using System;
using IAM.Shared.Base;
using System.Collections.Generic;
using System.Linq;
using IAM.Shared.Domain;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces.ValidationErrors;
using IAM.Domain.Helpers;

namespace IAM.Domain.Domains;

public class SmsTemplate : IBaseEntity
{
    public SmsTemplateId Id { get; set; }
    public string SmsMessage { get; set; }
    public bool IsActive { get; set; }

    #region additional properties

    public List<string> SmsMessageArgs { get; private set; } = new List<string>();

    #endregion

    public SmsTemplate(string smsMessage)
    {
        SmsMessage = smsMessage;
    }

    /// <summary>
    /// Duplicates are dropped first. If any name is outside ArgsList, it fails and leaves the
    /// stored args unchanged; otherwise the distinct list replaces them, and an empty list clears
    /// them.
    /// </summary>
    public Result SetSmsMessageArgs(List<string> args)
    {
        var listDistinct = args.Distinct().ToList();
        foreach (var a in listDistinct)
        {
            if (!TemplatesHelper.ArgsList.Contains(a))
            {
                return Result.Fail(Error.Invalid("SmsMessageArgs"));
            }
        }
        foreach (var n in listDistinct)
        {
            if (!SmsMessageArgs.Contains(n))
            {
                Result.Fail(Error.Invalid("SmsMessageArgs"));
            }
        }
        SmsMessageArgs = listDistinct;
        return Result.Ok();
    }

    public Result<string> ProcessMessage(Dictionary<string, string> values)
    {
        var listDistinct = SmsMessageArgs.Distinct().ToList();
        foreach (var item in values)
        {
            if (!TemplatesHelper.ArgsList.Contains(item.Key))
            {
                return Result.Fail<string>(Error.Invalid("SmsMessageArgs"));
            }
        }
        // The keys must match the stored args exactly: with args X and Y, values {X} fails on
        // count, and values {X, Z}, where Z is an allowed name, fails because Y is missing.
        if (values.Count != listDistinct.Count || listDistinct.Any(n => !values.ContainsKey(n)))
        {
            return Result.Fail<string>(Error.Invalid("Values"));
        }
        var res = SmsMessage;
        // Descending order replaces a longer name before any of its prefixes. With args Name and
        // NameAlt, "Hi NameAlt" receives the NameAlt value rather than the Name value followed by
        // "Alt".
        foreach (var n in listDistinct.OrderDescending())
        {
            res = res.Replace(n, values[n]);
        }
        return Result.Ok(res);
    }
}
