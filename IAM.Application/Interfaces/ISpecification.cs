/*
 * Describes a query for FindWithSpecificationPattern: an optional filter, related data to include
 * by expression or by path string, and optional ascending or descending ordering.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
namespace IAM.Application.Interfaces;
public interface ISpecification<T>
{
    Expression<Func<T, bool>>? Criteria { get; }

    List<Expression<Func<T, object>>> Includes { get; }

    List<string> IncludeStrings { get; }

    Expression<Func<T, object>>? OrderBy { get; }

    Expression<Func<T, object>>? OrderByDescending { get; }
}
