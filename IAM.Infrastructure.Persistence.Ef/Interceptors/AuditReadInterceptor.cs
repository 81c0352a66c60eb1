/*
 * Hooks EF Core's data-reader commands, both sync and async. Before each command runs, it writes
 * the command's SQL text and its parameter names to the console. Parameter values are not printed,
 * and the incoming result is returned unchanged, so execution goes on normally.
 */
using System;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace IAM.Infrastructure.Persistence.Ef.Interceptors;

public class AuditReadInterceptor : DbCommandInterceptor
{
    public override InterceptionResult<DbDataReader> ReaderExecuting(DbCommand command, CommandEventData eventData,
        InterceptionResult<DbDataReader> result)
    {
        ModifyCommand(command);

        return result;
    }

    public override ValueTask<InterceptionResult<DbDataReader>> ReaderExecutingAsync(DbCommand command,
        CommandEventData eventData,
        InterceptionResult<DbDataReader> result, CancellationToken cancellationToken = new CancellationToken())
    {
        ModifyCommand(command);


        // Returning the result it was given lets EF run the command as usual instead of
        // substituting a result.
        return new ValueTask<InterceptionResult<DbDataReader>>(result);
    }

    private static void ModifyCommand(DbCommand command)
    {
        Console.WriteLine(command.CommandText);
        foreach (DbParameter t in command.Parameters)
        {
            Console.WriteLine();
            Console.WriteLine(t.ParameterName);
        }
    }
}
