/*
 * Carries an SMS template's text, active flag and message arguments, linked to SmsTemplate through
 * BaseDto. SmsMessageArgs starts as an empty list, not null.
 */
using System.Collections.Generic;
using IAM.Domain.Domains;
using IAM.Shared.Domain;
using MediatR;

namespace IAM.Application.Dto;

/// <inheritdoc />
public class SmsTemplateDto : BaseDto<SmsTemplateDto, SmsTemplate>
{
    public Guid Id { get; set; }
    public string SmsMessage { get; set; }
    
    public bool IsActive { get; set; }

    /// <summary>
    /// پارامتر پیام پیام
    /// </summary>
    public List<string> SmsMessageArgs { get; set; } = new();
}
