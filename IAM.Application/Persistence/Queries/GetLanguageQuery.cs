/*
 * Asks for a page of LanguageDto results selected by a Language specification, carrying the page
 * number and page size the caller supplied.
 */
using IAM.Application.Dto;
using IAM.Application.Interfaces;
using IAM.Domain.Domains;
using Result = IAM.Shared.Base.Result;
using IAM.Shared.Interfaces;

namespace IAM.Application.Persistence.Queries
{
    public class GetLanguageQuery : IQuery<PaginatedList<LanguageDto>>
    {
        public GetLanguageQuery(ISpecification<Language> specification, int? page, int? pageCount)
        {
            this.Specification = specification;
            this.Page = page;
            this.PageCount = pageCount;
        }

        /// <summary>
        /// Values from the constructor, null included, always replace these initializers of 1 and
        /// 10.
        /// </summary>
        public int? Page { get; set; } = 1;
        public int? PageCount { get; set; } = 10;
        public ISpecification<Language> Specification { get; set; }
    }
}
