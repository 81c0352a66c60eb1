/*
 * Holds the name and active flag for a new language; CreateLanguageCommandHandler maps it onto
 * LanguageDto, and the constructor leaves Id at its default.
 */
using IAM.Shared;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.Languages.Commands
{
    public class CreateLanguageCommand : ICommand<LanguageId>
    {
        public CreateLanguageCommand(string name, bool isActive)
        {
            Name = name;
            IsActive = isActive;
        }
        public LanguageId Id { get; set; }
        public string Name { get; set; } = default!;
        public bool IsActive { get; set; } = default!;

    }
}
