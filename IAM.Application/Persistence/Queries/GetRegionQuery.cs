/*
 * Requests a page of regions, filtering Region entities by a specification and declaring a
 * PaginatedList of RegionDto as the result, with caller-chosen page and size.
 */
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using Result = IAM.Shared.Base.Result;
using IAM.Shared.Interfaces;

namespace IAM.Application.Persistence.Queries
{
    public class GetRegionQuery : IQuery<PaginatedList<RegionDto>>
    {
        public GetRegionQuery(ISpecification<Region> specification, int? page, int? pageCount)
        {
            this.Specification = specification;
            this.Page = page;
            this.PageCount = pageCount;
        }

        /// <summary>
        /// Set unconditionally by the constructor, so a null argument replaces the default values
        /// of 1 and 10.
        /// </summary>
        public int? Page { get; set; } = 1;
        public int? PageCount { get; set; } = 10;
        public ISpecification<Region> Specification { get; set; }
    }
}
