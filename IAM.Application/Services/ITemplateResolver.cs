/*
 * Supplies shared template values as a string dictionary inside a Result.
 */
using IAM.Shared.Base;
using System.Collections.Generic;

namespace IAM.Application.Services
{
    public interface ITemplateResolver
    {
        Result<Dictionary<string, string>> GetShared();
    }
}
