/*
 * Carries an educational entity's id and name, and starts as active when constructed.
 */
using IAM.Domain.Domains;

namespace IAM.Application.Dto;

public class EducationalEntityDto : BaseDto<EducationalEntityDto, EducationalEntity>
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public bool IsActive { get; set; } = true;
}
