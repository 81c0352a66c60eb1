/*
 * Carries a job location's id and name, and starts as active when constructed.
 */
using IAM.Domain.Domains;

namespace IAM.Application.Dto;

public class JobLocationDto : BaseDto<JobLocationDto, JobLocation>
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public bool IsActive { get; set; } = true;
}
