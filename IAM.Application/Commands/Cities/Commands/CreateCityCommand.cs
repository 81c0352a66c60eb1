/*
 * Command that carries the region, names and active flag for a new city. The handler maps it into
 * a CityDto by property name.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.Cities.Commands
{
    public class CreateCityCommand : ICommand<CityId>
    {
        /// <summary>
        /// Sets every property except Id, which stays at its default unless assigned. The handler
        /// returns the id from the created entity instead.
        /// </summary>
        public CreateCityCommand(RegionId regionId, string name, string nameAlt, bool isActive)
        {
            RegionId = regionId;
            Name = name;
            NameAlt = nameAlt;
            IsActive = isActive;
        }
        /// <summary>
        /// Index
        /// </summary>
        public CityId Id { get; set; }
        public RegionId RegionId { get; set; }
        /// <summary>
        ///  City Name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// City NameAlt
        /// </summary>
        public string NameAlt { get; set; }
        public bool IsActive { get; set; }
    }
}
