/*
 * Holds one filled form: the template it answers, an optional list of question answers, and the
 * initiative registration it belongs to; the Id initializer gives each instance a new
 * FormSubmissionId.
 */
using IAM.Domain.Base;
using IAM.Shared.Domain;
using IAM.Shared.Enums;
using IAM.Shared.Ids;
using IAM.Shared.Models;

namespace IAM.Domain.Domains;

public class FormSubmission : IBaseEntity, IAudiTable
{
    public FormSubmissionId Id { get; set; } = FormSubmissionId.New();

    public FormSubmission(
        FormTemplateId formTemplateId,
        List<QuestionAnswer>? fill = null)
    {
        FormTemplateId = formTemplateId;
        Fill = fill;
    }

    public InitiativeRegisterId InitiativeRegisterId { get; set; }
    public InitiativeRegister? InitiativeRegister { get; set; }


    public FormTemplateId FormTemplateId { get; set; }
    public List<QuestionAnswer>? Fill { get; set; }
}
