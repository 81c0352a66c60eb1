/*
 * Wraps one EF Core DbSet and hands out queries over an entity type. Query methods return an
 * IQueryable that has not run yet, so filters and the no-tracking choice reach the database only
 * when the caller enumerates. The async variants wrap that same query in a completed task.
 * Specification lookups pass a source to SpecificationEvaluator. Disposing the repository also
 * disposes the DbContext it was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using IAM.Application.Interfaces;
using IAM.Shared.Domain;
using Microsoft.EntityFrameworkCore;

namespace IAM.Infrastructure.Persistence.Ef.Implementations
{
    public class GenericRepository<T> : IDisposable, IGenericRepository<T> where T : class, IBaseEntity
    {
        protected readonly DbContext Context;
        protected readonly DbSet<T> DbSet;
        private bool _disposed;

        // Constructor
        public GenericRepository(DbContext context)
        {
            Context = context;
            DbSet = context.Set<T>();
        }

        // Dispose
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Get All
        public Task<IQueryable<T>> GetAllAsync(bool noTracking = true)
        {
            // noTracking defaults to true, so the returned entities are not tracked and edits to
            // them are not saved unless they are attached. Pass false to get tracked entities.
            if (noTracking)
                return Task.FromResult(DbSet.AsQueryable().AsNoTracking());

            return Task.FromResult(DbSet.AsQueryable());
        }
        public IQueryable<T> GetAll(bool noTracking = true)
        {
            if (noTracking)
                return DbSet.AsQueryable().AsNoTracking();

            return DbSet.AsQueryable();
        }
        public Task<IQueryable<T>> GetAllAsync(Expression<Func<T, bool>> query, bool noTracking = true)
        {
            if (noTracking)
                return Task.FromResult(DbSet.AsQueryable().Where(query).AsNoTracking());

            return Task.FromResult(DbSet.AsQueryable().Where(query));
        }
        public IQueryable<T> GetAll(Expression<Func<T, bool>> query, bool noTracking = true)
        {
            if (noTracking)
                return DbSet.AsQueryable().Where(query).AsNoTracking();

            return DbSet.AsQueryable().Where(query);
        }

        // Get By Id
        public async Task<T> GetByIdAsync(object id)
        {
            // FindAsync looks in the context's tracked entities before it queries the database,
            // and it returns null when no row has that key.
            return await DbSet.FindAsync(id);
        }

        public IQueryable<T> FindWithSpecificationPattern(
            ISpecification<T> specification = null)
        {
            return SpecificationEvaluator<T>.GetQuery(DbSet.AsQueryable(), specification);
        }
        /// <summary>
        /// Takes a list the caller has already loaded instead of the DbSet, so the specification is
        /// applied to that list.
        /// </summary>
        public IQueryable<T> FindWithSpecificationPattern(IList<T> query,
            ISpecification<T> specification = null)
        {
            return SpecificationEvaluator<T>.GetQuery(query, specification);
        }

        // Dispose
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls harmless: the shared context is disposed only
            // once, on the first call with disposing true.
            if (!_disposed)
                if (disposing)
                    Context.Dispose();
            _disposed = true;
        }
    }
}
