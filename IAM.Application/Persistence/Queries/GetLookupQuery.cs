/*
 * Lookup request that names the entity type to read at runtime, with an optional id and paging,
 * and is typed to yield a PaginatedList of LookupDictionary items.
 */
using System.Linq.Expressions;
using IAM.Shared.Models;
using Result = IAM.Shared.Base.Result;
using IAM.Shared.Interfaces;

namespace IAM.Application.Persistence.Queries
{
    public class GetLookupQuery : IQuery<PaginatedList<LookupDictionary>>
    {
        /// <summary>
        /// page and pageCount default to null, so a call that omits them sets Page and PageCount to
        /// null and not to 1 or 10.
        /// </summary>
        public GetLookupQuery(Type type, string? id = null, int? page = default, int? pageCount = default)
        {
            this.Entity = type;
            this.Id = id;
            this.Page = page;
            this.PageCount = pageCount;
        }

        public Type Entity { get; set; }
        /// <summary>
        /// Has no setter, so the id can only be set through the constructor; it is null when
        /// omitted.
        /// </summary>
        public string? Id { get; }


        public int? Page { get; set; } = 1;
        public int? PageCount { get; set; } = 10;
    }
}
