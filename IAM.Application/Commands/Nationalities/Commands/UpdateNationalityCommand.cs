/*
 * Holds an existing nationality's id and the replacement values for all four editable fields.
 * Leaving out isNational sets it to false, and the update handler then writes that over the stored
 * flag.
 */
using IAM.Shared;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.Nationalities.Commands
{
    public class UpdateNationalityCommand : ICommand<NationalityId>
    {
        public UpdateNationalityCommand(NationalityId id, string name, string nameAlt, bool isActive, bool isNational = false)
        {
            Id = id;
            Name = name;
            NameAlt = nameAlt;
            IsActive = isActive;
            IsNational = isNational;
        }

        public NationalityId Id { get; set; }
        public string Name { get; set; } = default!;
        public string? NameAlt { get; set; } = default!;
        public bool IsActive { get; set; } = default!;
        public bool IsNational { get; set; } = default!;
    }
}
