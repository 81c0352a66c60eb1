/*
 * Adds write operations to a generic EF Core repository: adding, attaching as modified, running an
 * action over matched entities, and removing, all against the DbSet and Context from
 * GenericRepository. These calls only change the context's state; nothing reaches the database
 * until Save or SaveAsync runs SaveChanges. SpecificationEvaluator turns an ISpecification into a
 * query, and the specification-based Update and Delete overloads use it to find their targets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using IAM.Shared.Domain;
using IAM.Application.Interfaces;

namespace IAM.Infrastructure.Persistence.Ef.Implementations
{
    public class GenericRepositoryCurd<T> : GenericRepository<T>, IGenericRepositoryCurd<T> where T :class, IBaseEntity
    {
 
        public GenericRepositoryCurd(DbContext context) : base(context) { }

        #region [Convertional Methods]

        public void Create(T model)
        {
                DbSet?.Add(model);
        }

        public async Task CreateAsync(T model, CancellationToken cancellationToken)
        {
            await DbSet.AddAsync(model, cancellationToken);
        }

        public void Create(List<T> models)
        {
            DbSet?.AddRangeAsync(models);
        }

        public void Update(T model)
        {
            DbSet?.Attach(model);
            // Marking the entry Modified flags every property, so the next save updates all mapped
            // columns, not just the ones that changed.
            Context.Entry(model).State = EntityState.Modified;
        }

        public void Update(ISpecification<T> specification, Action<T> method)
        {
            var result = SpecificationEvaluator<T>.GetQuery(DbSet.AsQueryable(), specification);
            Update(result, method);
        }

        /// <summary>
        /// Runs the action on each entity the query loads. The changes reach the database only if
        /// the context tracks those entities and Save is called afterwards.
        /// </summary>
        public void Update(IQueryable<T> query, Action<T> method)
        {
            foreach (var item in query)
            {
                method(item);
            }
        }

        public void Update(Expression<Func<T, bool>> query, Action<T> method)
        {
            var result = DbSet.AsQueryable().Where(query);
            Update(result, method);
        }

        public void DeleteById(object id)
        {
            // A null id is rejected before the lookup. Find checks entities the context already
            // tracks before querying the database, and a miss ends in a NotFound exception.
            if (id == null) throw new Exception("InvalidId");
            var item = DbSet?.Find(id) ?? throw new Exception("NotFound");
            Delete(item);
        }

        public void Delete(T item)
        {
            if (item == null) throw new Exception("NotFound" );
                DbSet?.Remove(item);
        }

        public void Delete(ISpecification<T> specification)
        {
            // Each matching entity is loaded and marked for removal one at a time; the rows
            // disappear at the next save.
            foreach (var item in SpecificationEvaluator<T>.GetQuery(DbSet.AsQueryable(), specification))
            {
                Delete(item);
            }
        }

        public void Delete(Expression<Func<T, bool>> query)
        {
            foreach (var item in DbSet.AsQueryable().Where(query))
            {
                Delete(item);
            }
        } 

        #endregion

        #region [Save]
        public void Save()
        {
            Context.SaveChanges();
        }

        public Task SaveAsync(){
            return Context.SaveChangesAsync();
        }
        #endregion
    }

    public class SpecificationEvaluator<TEntity> where TEntity :class{
        public static IQueryable<TEntity> GetQuery(IQueryable<TEntity> inputQuery,ISpecification<TEntity> spec){
            var query = inputQuery;
            if (spec.Criteria != null)
            {
                query = query.Where(spec.Criteria);
            }
            if (spec.OrderBy != null)
            {
                query = query.OrderBy(spec.OrderBy);
            }
            // When both orderings are set, this later OrderByDescending call replaces the
            // ascending one as the sort.
            if (spec.OrderByDescending != null)
            {
                query = query.OrderByDescending(spec.OrderByDescending);
            }

            // Each include expression, then each include path string, is chained onto the query in
            // turn.
            query = spec.Includes.Aggregate(query, (current, include) => current.Include(include));
            query = spec.IncludeStrings.Aggregate(query, (current, include) => current.Include(include));

            return query;
        }

        /// <summary>
        /// Overload for an in-memory list: only Criteria is applied, and the specification's
        /// ordering and includes are ignored.
        /// </summary>
        public static IQueryable<TEntity> GetQuery(IList<TEntity> inputQuery,ISpecification<TEntity> spec){
            IQueryable<TEntity> query = inputQuery.AsQueryable();
            if (spec.Criteria != null)
            {
                query = query.Where(spec.Criteria);
            }

            return query;
        }
    }
}
