/*
 * The specification here filters UserIdentity entities while the declared result is a
 * PaginatedList of UserIdentityApplicationDto, so the filter and the returned shape use different
 * types.
 */
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using IAM.Shared.Interfaces;

namespace IAM.Application.Persistence.Queries
{
    public class GetUserIdentityApplicationQuery : IQuery<PaginatedList<UserIdentityApplicationDto>>
    {
        public GetUserIdentityApplicationQuery(ISpecification<UserIdentity> specification, int? page, int? pageCount)
        {
            this.Specification = specification;
            this.Page = page;
            this.PageCount = pageCount;
        }

        /// <summary>
        /// The constructor replaces these defaults of 1 and 10 with its arguments, so passing null
        /// leaves them null.
        /// </summary>
        public int? Page { get; set; } = 1;
        public int? PageCount { get; set; } = 10;
        public ISpecification<UserIdentity> Specification { get; set; }
    }
}
