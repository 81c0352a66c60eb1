/*
 * Immutable command that carries the audit view type and user id, plus an optional description,
 * table names and extra arguments.
 */
using IAM.Shared.Base;
using IAM.Shared.Enums;
using IAM.Shared.Interfaces;
using MediatR;
using System.Collections.Generic;

namespace IAM.Application.Commands.AuditViews.Commands
{
    public class CreateAuditViewCommand : ICommand
    {
        /// <summary>
        /// Description, tables and args default to null, so the matching properties are null unless
        /// a caller supplies them.
        /// </summary>
        public CreateAuditViewCommand(
            AuditViewType type,
            string userId,
            string? description = null,
            string[]? tables = null,
            Dictionary<string, object>? args = null)
        {
            this.Type = type;
            this.UserId = userId;
            this.Description = description;
            this.Tables = tables;
            this.Args = args;
        }

        public AuditViewType Type { get; }
        public string UserId { get; }
        public string Description { get; }
        public Dictionary<string, object> Args { get; }
        public string[] Tables { get; }
    }
}
