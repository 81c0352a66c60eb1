/*
 * Carries only the id of the city to delete.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.Cities.Commands
{
    public class DeleteCityCommand : ICommand
    {
        public DeleteCityCommand(CityId id)
        {
            Id = id;
        }
        /// <summary>
        /// Index
        /// </summary>
        public CityId Id { get; set; }

    }
}
