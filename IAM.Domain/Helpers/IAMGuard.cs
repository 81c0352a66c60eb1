/*
 * Adds ValidId overloads to the Ardalis Guard.Against clause for UserId, AuditId and AuditViewId;
 * each throws ArgumentException naming the parameter when the id equals its type's Empty value,
 * and otherwise returns the id so it can be assigned inline.
 */
using Ardalis.GuardClauses;
using IAM.Shared.Ids;

namespace IAM.Domain.Helpers;

public static class IAMGuard
{
    public static UserId ValidId(this IGuardClause guardClause,
        UserId input,
        string parameterName)
    {
        if (input == UserId.Empty)
        {
            throw new ArgumentException("Value cannot be null.", parameterName);
        }
        return input;
    }

    public static AuditId ValidId(this IGuardClause guardClause,
        AuditId input,
        string parameterName)
    {
        if (input == AuditId.Empty)
        {
            throw new ArgumentException("Value cannot be null.", parameterName);
        }
        return input;
    }

    public static AuditViewId ValidId(this IGuardClause guardClause,
        AuditViewId input,
        string parameterName)
    {
        if (input == AuditViewId.Empty)
        {
            throw new ArgumentException("Value cannot be null.", parameterName);
        }
        return input;
    }
}
