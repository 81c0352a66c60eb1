/*
 * Builds the read-only EF Core runtime metadata for the Audit entity. Create registers the entity
 * type on a RuntimeModel, maps each auto-property through its compiler backing field, attaches
 * value converters for the strongly typed ids, and makes Id the single-column primary key.
 * CreateAnnotations then takes that same entity type and adds the relational mapping, which sends
 * rows to the AuditLogs table. The two methods share no state beyond the RuntimeEntityType passed
 * between them.
 */
using System;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using IAM.Domain.Base;
using IAM.Shared.Ids;

namespace IAM.Infrastructure.Persistence.Ef.Optimized;

/// <summary>
/// Static holder for the Audit mapping, used while the runtime model is being assembled.
/// </summary>
internal class AuditEntityType
{
	/// <summary>
	/// Returns the new entity type so the caller can pass it to CreateAnnotations; baseEntityType
	/// stays null unless Audit is placed under an inheritance parent.
	/// </summary>
	public static RuntimeEntityType Create(RuntimeModel model, RuntimeEntityType baseEntityType = null)
	{
		// Snapshot tracking means EF detects changes by comparing current values against a copy
		// taken when the entity was attached, so Audit needs no change notifications.
		RuntimeEntityType runtimeEntityType = model.AddEntityType("IAM.Domain.Base.Audit", typeof(Audit), baseEntityType, false, null, ChangeTrackingStrategy.Snapshot, null, false);
		RuntimeEntityType runtimeEntityType2 = runtimeEntityType;
		string memberInfo = "Id";
		Type type = typeof(AuditId);
		PropertyInfo property = typeof(Audit).GetProperty("Id", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
		FieldInfo field = typeof(Audit).GetField("<Id>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
		// PreferField makes EF read and write the backing field directly, so property getters or
		// setters with logic are bypassed during materialization and save.
		PropertyAccessMode propertyAccessMode = PropertyAccessMode.PreferField;
		bool nullable = false;
		bool concurrencyToken = false;
		ValueGenerated valueGenerated = ValueGenerated.Never;
		PropertySaveBehavior beforeSaveBehavior = PropertySaveBehavior.Save;
		// Throw after save means that changing Id on an already saved Audit fails at SaveChanges
		// instead of silently rewriting the key.
		PropertySaveBehavior afterSaveBehavior = PropertySaveBehavior.Throw;
		// Converts the AuditId wrapper to and from the provider column type; without it EF could
		// not store the struct.
		ValueConverter valueConverter = new Converters.IdsConverters.AuditIdConverter();
		RuntimeProperty property2 = runtimeEntityType2.AddProperty(memberInfo, type, property, field, propertyAccessMode, nullable, concurrencyToken, valueGenerated, beforeSaveBehavior, afterSaveBehavior, valueConverter: valueConverter);
		// AffectedColumns, NewValues and OldValues are nullable, so an audit row may omit them,
		// while DateTime, PrimaryKey, TableName and Type are required.
		runtimeEntityType.AddProperty("AffectedColumns", typeof(string), typeof(Audit).GetProperty("AffectedColumns", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly), typeof(Audit).GetField("<AffectedColumns>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), PropertyAccessMode.PreferField, nullable: true, concurrencyToken: false, ValueGenerated.Never, PropertySaveBehavior.Save, PropertySaveBehavior.Save);
		runtimeEntityType.AddProperty("DateTime", typeof(DateTime), typeof(Audit).GetProperty("DateTime", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly), typeof(Audit).GetField("<DateTime>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), PropertyAccessMode.PreferField, nullable: false, concurrencyToken: false, ValueGenerated.Never, PropertySaveBehavior.Save, PropertySaveBehavior.Save);
		runtimeEntityType.AddProperty("NewValues", typeof(string), typeof(Audit).GetProperty("NewValues", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly), typeof(Audit).GetField("<NewValues>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), PropertyAccessMode.PreferField, nullable: true, concurrencyToken: false, ValueGenerated.Never, PropertySaveBehavior.Save, PropertySaveBehavior.Save);
		runtimeEntityType.AddProperty("OldValues", typeof(string), typeof(Audit).GetProperty("OldValues", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly), typeof(Audit).GetField("<OldValues>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), PropertyAccessMode.PreferField, nullable: true, concurrencyToken: false, ValueGenerated.Never, PropertySaveBehavior.Save, PropertySaveBehavior.Save);
		// PrimaryKey is an ordinary string column holding data, not this entity's key, which is Id
		// alone.
		runtimeEntityType.AddProperty("PrimaryKey", typeof(string), typeof(Audit).GetProperty("PrimaryKey", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly), typeof(Audit).GetField("<PrimaryKey>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), PropertyAccessMode.PreferField, nullable: false, concurrencyToken: false, ValueGenerated.Never, PropertySaveBehavior.Save, PropertySaveBehavior.Save);
		runtimeEntityType.AddProperty("TableName", typeof(string), typeof(Audit).GetProperty("TableName", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly), typeof(Audit).GetField("<TableName>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), PropertyAccessMode.PreferField, nullable: false, concurrencyToken: false, ValueGenerated.Never, PropertySaveBehavior.Save, PropertySaveBehavior.Save);
		runtimeEntityType.AddProperty("Type", typeof(string), typeof(Audit).GetProperty("Type", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly), typeof(Audit).GetField("<Type>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), PropertyAccessMode.PreferField, nullable: false, concurrencyToken: false, ValueGenerated.Never, PropertySaveBehavior.Save, PropertySaveBehavior.Save);
		RuntimeEntityType runtimeEntityType3 = runtimeEntityType;
		string memberInfo2 = "UserId";
		// The nullable UserId? type lets an audit row exist without a user, matching nullable2
		// being true.
		Type type2 = typeof(UserId?);
		PropertyInfo property3 = typeof(Audit).GetProperty("UserId", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
		FieldInfo field2 = typeof(Audit).GetField("<UserId>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
		PropertyAccessMode propertyAccessMode2 = PropertyAccessMode.PreferField;
		bool nullable2 = true;
		bool concurrencyToken2 = false;
		ValueGenerated valueGenerated2 = ValueGenerated.Never;
		PropertySaveBehavior beforeSaveBehavior2 = PropertySaveBehavior.Save;
		PropertySaveBehavior afterSaveBehavior2 = PropertySaveBehavior.Save;
		// The shared valueConverter variable is reused; the Id property already received its own
		// AuditIdConverter instance.
		valueConverter = new Converters.IdsConverters.UserIdConverter();
		runtimeEntityType3.AddProperty(memberInfo2, type2, property3, field2, propertyAccessMode2, nullable2, concurrencyToken2, valueGenerated2, beforeSaveBehavior2, afterSaveBehavior2, valueConverter: valueConverter);
		// The key contains only the Id property, so Audit has a single-column primary key.
		RuntimeKey runtimeKey = runtimeEntityType.AddKey(new RuntimeProperty[] { property2 });
		runtimeEntityType.SetPrimaryKey(runtimeKey);
		return runtimeEntityType;
	}

	/// <summary>
	/// Expects the entity type returned by Create and adds the relational table mapping to it.
	/// </summary>
	public static void CreateAnnotations(RuntimeEntityType runtimeEntityType)
	{
		// Null function, SQL query and view annotations mean Audit maps to a table only, and a
		// null schema leaves it in the database default schema.
		runtimeEntityType.AddAnnotation("Relational:FunctionName", (object)null);
		runtimeEntityType.AddAnnotation("Relational:Schema", (object)null);
		runtimeEntityType.AddAnnotation("Relational:SqlQuery", (object)null);
		runtimeEntityType.AddAnnotation("Relational:TableName", "AuditLogs");
		runtimeEntityType.AddAnnotation("Relational:ViewName", (object)null);
		runtimeEntityType.AddAnnotation("Relational:ViewSchema", (object)null);
	}
}
