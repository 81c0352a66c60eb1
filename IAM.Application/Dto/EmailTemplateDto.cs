/*
 * Data-transfer shape bound to the EmailTemplate domain type, holding a subject and body with
 * separate argument lists for each.
 */
using IAM.Shared.Domain;
using IAM.Shared.Ids;
using IAM.Domain.Domains;

namespace IAM.Application.Dto;

public class EmailTemplateDto:BaseDto<EmailTemplateDto,EmailTemplate>
{
    public EmailTemplateId Id { get; set; }

    public string EmailSubject { get; set; } = null!;

    public string EmailBody { get; set; } = null!;

    /// <summary>
    /// The private setter means callers add to this list, which starts empty, instead of replacing
    /// it.
    /// </summary>
    public List<string> EmailSubjectArgs { get; private set; } = new List<string>();

    public List<string> EmailBodyArgs { get; private set; } = new List<string>();
}
