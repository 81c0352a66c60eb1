/*
 * Carries a new language level's name to its handler, which answers with a LanguageLevelId; the
 * constructor leaves Id at its default.
 */
using IAM.Shared;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;

namespace IAM.Application.Commands.LanguageLevels.Commands
{
    public class CreateLanguageLevelCommand : ICommand<LanguageLevelId>
    {
        public CreateLanguageLevelCommand(string name)
        {
            Name = name;
        }
        public LanguageLevelId Id { get; set; }
        public string Name { get; set; } = default!;
    }
}
