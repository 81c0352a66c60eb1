using IAM.Application.Handlers;
using IAM.Shared.Domain;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Principal;
using System.Threading.Tasks;

namespace IAM.Application.Interfaces;
/// <summary>
/// Read-only access. Query methods return IQueryable, so filtering runs only when the result is
/// enumerated, and noTracking defaults to true on every read overload. GetByIdAsync takes the key
/// as object, so a wrong key type is not caught at compile time. The IList overload applies the
/// specification to an in-memory list.
/// </summary>
public interface IGenericRepository<T> where T : IBaseEntity
{
    /// <summary>
    /// Get Entities  by ID
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    Task<T?> GetByIdAsync(object id);
    /// <summary>
    /// Get Entities  by GetEntities
    /// </summary>
    /// <returns></returns>
    IQueryable<T> GetAll(bool noTracking = true);
    /// <summary>
    /// Get Entities  by GetEntitiesAsync
    /// </summary>
    /// <returns></returns>
    Task<IQueryable<T>> GetAllAsync(bool noTracking = true);
    /// <summary>
    /// Find with query and not Tracking
    /// </summary>
    /// <param name="query"></param>
    /// <returns></returns>
    IQueryable<T> GetAll(System.Linq.Expressions.Expression<System.Func<T, bool>> query, bool noTracking = true);
    /// <summary>
    /// Find with query and not Tracking
    /// </summary>
    /// <param name="query"></param>
    /// <returns></returns>
    Task<IQueryable<T>> GetAllAsync(System.Linq.Expressions.Expression<System.Func<T, bool>> query, bool noTracking = true);

    /// <summary>
    /// Finds Entities Using Specification Pattern
    /// </summary>
    /// <param name="specification"></param>
    /// <returns></returns>
    IQueryable<T> FindWithSpecificationPattern(ISpecification<T>? specification = null);
    /// <summary>
    /// Finds Entities Using Specification Pattern
    /// </summary>
    /// <param name="query"></param>
    /// <param name="specification"></param>
    /// <returns></returns>
    IQueryable<T> FindWithSpecificationPattern(IList<T> query, ISpecification<T>? specification = null);
}
