/*
 * Supplies database access and paging helpers. DapperContext reads one connection string when it
 * is built and hands out a new MySQL connection on each call. PaginatedList is a List holding one
 * page's items plus the 1-based page index, total count and page count. Its CreateAsync overloads
 * count the whole source, skip to the requested page and take one page, all synchronously, then
 * return an already completed task.
 */
using Microsoft.Extensions.Configuration;
using MySql.Data.MySqlClient;
using System.Data;
using System.Linq.Expressions;
using IAM.Application.Specifications;
using Mapster;

namespace IAM.Application
{
    public class DapperContext
    {
        private readonly IConfiguration _configuration;
        private readonly string _connectionString;
        /// <summary>
        /// Reads the DefaultConnection string only once. The instance is registered as a singleton,
        /// so every connection it creates uses that same value.
        /// </summary>
        public DapperContext(IConfiguration configuration)
        {
            _configuration = configuration;
            _connectionString = _configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Returns a fresh, unopened connection on each call; the caller owns it and must dispose
        /// it.
        /// </summary>
        public IDbConnection CreateConnection() => new MySqlConnection(_connectionString);
    }

    public class PaginatedList<T> : List<T>
    {
        public PaginatedList(List<T> items, int count, int pageIndex, int pageSize)
        {
            PageIndex = pageIndex;
            TotalCount = count;
            // Rounds up so that a partial last page still counts: 25 items at 10 per page gives 3
            // pages.
            TotalPages = (int)Math.Ceiling(count / (double)pageSize);
            AddRange(items);
        }

        public PaginatedList()
        {

        }
        public int PageIndex { get; set; }
        public int TotalPages { get; set; }
        public int TotalCount { get; set; }
        public bool HasPreviousPage => PageIndex > 1;
        public bool HasNextPage => PageIndex < TotalPages;

        public static Task<PaginatedList<T>> CreateAsync(List<T> source, int count, int pageIndex, int pageSize)
        {
            return Task.FromResult(new PaginatedList<T>(source, count, pageIndex, pageSize));
        }

        public static Task<PaginatedList<T>> CreateAsync(IQueryable<T> source, int pageIndex, int pageSize)
        {
            var count = source.Count();
            // Pages are 1-based: page 3 with size 10 skips 20 items. This overload adds no
            // ordering, so the source's own order decides what lands on each page.
            var items = source.Skip((pageIndex - 1) * pageSize)
                .Take(pageSize).ToList();
            return Task.FromResult(new PaginatedList<T>(items, count, pageIndex, pageSize));
        }

        public static Task<PaginatedList<T>> CreateAsync(IQueryable<T> source, Expression<Func<T, object>> orderBy,
            int pageIndex, int pageSize)
        {
            var count = source.Count();
            var items = source.OrderBy(orderBy).Skip((pageIndex - 1) * pageSize)
                .Take(pageSize).ToList();
            return Task.FromResult(new PaginatedList<T>(items, count, pageIndex, pageSize));
        }

        public static Task<PaginatedList<TD>> CreateAsync<TD>(IQueryable<T> source, Expression<Func<T, object>> orderBy,
            int pageIndex, int pageSize)
        {
            var count = source.Count();
            // The page is read into memory with ToList first, and Mapster then projects those
            // loaded items to TD.
            var items = source.OrderBy(orderBy).Skip((pageIndex - 1) * pageSize)
                .Take(pageSize).ToList().AsQueryable().ProjectToType<TD>().ToList();

            return Task.FromResult(new PaginatedList<TD>(items, count, pageIndex, pageSize));
        }
    }

    public class SharedResource
    {
    }
}
