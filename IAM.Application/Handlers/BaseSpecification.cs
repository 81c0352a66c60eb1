/*
 * Reusable query description implementing ISpecification: a filter expression, lists of include
 * paths given as expressions or strings, and ascending or descending sort expressions. Subclasses
 * fill these through the protected helpers, and whatever consumes the specification reads the
 * public properties.
 */
using System.Linq.Expressions;
using IAM.Application.Interfaces;
namespace IAM.Application.Handlers;


public class BaseSpecification<T> : ISpecification<T>
{
    /// <summary>
    /// Leaves Criteria null, so this form describes no filter.
    /// </summary>
    public BaseSpecification()
    {

    }

    public BaseSpecification(Expression<Func<T, bool>> criteria)
    {
        Criteria = criteria;
    }

    /// <summary>
    /// Get-only and set only by the constructor, so it cannot change after construction.
    /// </summary>
    public Expression<Func<T, bool>> Criteria { get; }

    public List<Expression<Func<T, object>>> Includes { get; } = new List<Expression<Func<T, object>>>();

    public List<string> IncludeStrings { get; } = new List<string>();

    public Expression<Func<T, object>> OrderBy { get; set; }

    public Expression<Func<T, object>> OrderByDescending { get; set; }


    #region EF Api filter and Include
    protected void AddInclude(Expression<Func<T, object>> includeExpression)
    {
        Includes.Add(includeExpression);
    }

    /// <summary>
    /// String overload for include paths given by name; these go to IncludeStrings, kept apart from
    /// expression includes.
    /// </summary>
    protected void AddInclude(string include)
    {
        IncludeStrings.Add(include);
    }
    #endregion

    #region Order
    /// <summary>
    /// Each call replaces the previous expression instead of adding a second sort key; the same
    /// holds for AddOrderByDescending.
    /// </summary>
    protected void AddOrderBy(Expression<Func<T, object>> orderByExpression)
    {
        OrderBy = orderByExpression;
    }

    protected void AddOrderByDescending(Expression<Func<T, object>> orderByDescExpression)
    {
        OrderByDescending = orderByDescExpression;
    }
    #endregion
}
