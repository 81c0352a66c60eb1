/*
 * Holds an email subject and body with placeholder tokens and the list of tokens each one uses.
 * SetSubjectsArgs and SetEmailBodyArgs accept a token list only if every distinct token is in
 * TemplatesHelper.ArgsList and occurs in the text; ProcessSubject and ProcessBody then replace
 * those stored tokens with caller values, so on a new instance the setters must run first for any
 * replacement to happen.
 */
using IAM.Domain.Helpers;
using IAM.Shared.Base;
using IAM.Shared.Domain;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces.ValidationErrors;

namespace IAM.Domain.Domains;

public class EmailTemplate : IBaseEntity
{
    public EmailTemplate(
        string emailSubject,
        string emailBody)
    {
        EmailSubject = emailSubject;
        EmailBody = emailBody;
    }

    public EmailTemplateId Id { get; set; }
    public string EmailSubject { get; set; }
    public string EmailBody { get; set; }
    public List<string> EmailSubjectArgs { get; private set; } = new();
    public List<string> EmailBodyArgs { get; private set; } = new();


    /// <summary>
    /// Each foreach returns on its first offending token, acting as an any-check, and a failure
    /// leaves the stored list unchanged. E.g. subject "Code $$code$$" with ["$$code$$","$$code$$"]
    /// stores ["$$code$$"], while ["$$date$$"] fails because the subject lacks it.
    /// </summary>
    public Result SetSubjectsArgs(List<string> args)
    {
        var list = args.Distinct().ToList();
        foreach (var arg in list.Where(arg => !TemplatesHelper.ArgsList.Contains(arg)))
            return Result.Fail(Error.Invalid(nameof(EmailSubjectArgs)));

        foreach (var arg in list.Where(arg => !EmailSubject.Contains(arg)))
            return Result.Fail(Error.Invalid(nameof(EmailSubjectArgs)));

        EmailSubjectArgs = list;
        return Result.Ok();
    }

    public Result SetEmailBodyArgs(List<string> args)
    {
        var list = args.Distinct().ToList();
        foreach (var arg in list.Where(arg => !TemplatesHelper.ArgsList.Contains(arg)))
            return Result.Fail(Error.Invalid(nameof(EmailBodyArgs)));

        foreach (var arg in list.Where(arg => !EmailBody.Contains(arg)))
            return Result.Fail(Error.Invalid(nameof(EmailBodyArgs)));

        EmailBodyArgs = list;
        return Result.Ok();
    }


    public Result<string> ProcessSubject(Dictionary<string, string> values)
    {
        var args = EmailSubjectArgs.Distinct().ToList();
        foreach (var value in values.Where(value => !TemplatesHelper.ArgsList.Contains(value.Key)))
            Result.Fail<string>(Error.Invalid(nameof(EmailSubjectArgs)));


        if (values.Count != args.Count)
            Result.Fail<string>(Error.Invalid("Values"));

        // A stored token with no key in values makes the call fail; with no stored tokens the
        // subject comes back unchanged.
        if (args.Any(arg => !values.ContainsKey(arg)))
            return Result.Fail<string>(Error.Invalid("Values"));

        var subject = EmailSubject;
        foreach (var arg in args.OrderDescending())
            subject = subject.Replace(arg, values[arg]);

        return Result.Ok(subject);
    }

    public Result<string> ProcessBody(Dictionary<string, string> values)
    {
        var args = EmailBodyArgs.Distinct().ToList();
        foreach (var value in values.Where(value => !TemplatesHelper.ArgsList.Contains(value.Key)))
            Result.Fail<string>(Error.Invalid(nameof(EmailBodyArgs)));

        if (values.Count != args.Count)
            Result.Fail<string>(Error.Invalid("Values"));

        if (args.Any(arg => !values.ContainsKey(arg)))
            return Result.Fail<string>(Error.Invalid("Values"));

        var body = EmailBody;
        // Tokens are replaced in descending string order, e.g. $$date$$ before $$code$$: "Code
        // $$code$$ on $$date$$" with values 1234 and Mon becomes "Code 1234 on Mon".
        foreach (var arg in args.OrderDescending())
            body = body.Replace(arg, values[arg]);

        return Result.Ok(body);
    }
}
