/*
 * Command that carries the id of the city to change, together with the new name, alternate name,
 * active flag and region.
 */
using IAM.Shared.Base;
using IAM.Shared.Ids;
using IAM.Shared.Interfaces;
using MediatR;

namespace IAM.Application.Commands.Cities.Commands
{
    public class UpdateCityCommand : ICommand<CityId>
    {

        public UpdateCityCommand(CityId id, RegionId RegionId, string name, string nameAlt, bool isActive)
        {
            Id = id; ;
            Name = name;
            NameAlt = nameAlt;
            IsActive = isActive;
            // The parameter is named RegionId like the property, so this. is needed to assign the
            // property rather than assign the parameter to itself.
            this.RegionId = RegionId;
        }
        /// <summary>
        /// Index
        /// </summary>
        public CityId Id { get; set; }
        /// <summary>
        ///  City Name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// City NameAlt
        /// </summary>
        public string NameAlt { get; set; }
        public bool IsActive { get; set; }

        public RegionId RegionId { get; set; }
    }
}
