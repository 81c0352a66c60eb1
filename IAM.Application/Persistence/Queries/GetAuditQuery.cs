/*
 * Request object that pairs an Audit specification with an optional page number and page size, and
 * is typed to yield a PaginatedList of Audit entities.
 */
using IAM.Application.Interfaces;
using IAM.Domain.Base;
using IAM.Shared.Interfaces;

namespace IAM.Application.Persistence.Queries
{
    public class GetAuditQuery : IQuery<PaginatedList<Audit>>
    {
        public GetAuditQuery(ISpecification<Audit> specification, int? page, int? pageCount)
        {
            this.Specification = specification;
            this.Page = page;
            this.PageCount = pageCount;
        }

        /// <summary>
        /// The constructor assigns after these defaults of 1 and 10, so passing null leaves Page
        /// and PageCount null.
        /// </summary>
        public int? Page { get; set; } = 1;
        public int? PageCount { get; set; } = 10;
        public ISpecification<Audit> Specification { get; set; }
    }
}
