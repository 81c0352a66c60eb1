/*
 * Data-transfer shape bound to FormSubmission, pairing a form template id with its question
 * answers.
 */
using IAM.Domain.Domains;
using IAM.Shared.Domain;
using IAM.Shared.Interfaces;
using IAM.Shared.Models;
namespace IAM.Application.Dto;

public class FormSubmissionDto : BaseDto<FormSubmissionDto, FormSubmission>
{
    public Guid Id { get; set; }
    public Guid FormTemplateId { get; set; }
    /// <summary>
    /// Has no initializer, so it is null until a list is assigned.
    /// </summary>
    public List<QuestionAnswer> Fill { get; set; }
}
