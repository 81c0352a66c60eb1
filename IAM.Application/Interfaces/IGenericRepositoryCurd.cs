/*
 * Adds write operations to IGenericRepository: create one or many entities, update, delete by id,
 * entity, specification or predicate, and save. The Update overloads take an optional action for
 * the entities they select. The city handlers call CreateAsync, DeleteById and Update here, then
 * persist through IUnitOfWork.SaveChangesAsync.
 */
using IAM.Application.Handlers;
using IAM.Shared.Domain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace IAM.Application.Interfaces;
public interface IGenericRepositoryCurd<T> : IGenericRepository<T> where T : IBaseEntity
{
    void Create(T model);
    Task CreateAsync(T model, CancellationToken cancellationToken);
    void Create(List<T> models);
    void Update(T model);
    void Update(ISpecification<T> specification, Action<T>? method);
    void Update(IQueryable<T> query, Action<T>? method);
    void Update(Expression<Func<T, bool>> query, Action<T>? method);
    void DeleteById(object id);
    void Delete(T item);
    void Delete(ISpecification<T> specification);
    void Delete(Expression<Func<T, bool>>? query);
    void Save();
    Task SaveAsync();
}
