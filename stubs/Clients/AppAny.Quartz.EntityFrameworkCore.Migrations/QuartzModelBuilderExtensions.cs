// Stand-in for the AppAny.Quartz.EntityFrameworkCore.Migrations package (not served): ModelBuilder.AddQuartz(), mapping the Quartz.NET ADO job-store tables (QRTZ_*, MySQL column types) as the compiled EF model of IAM.Infrastructure.Persistence.Ef describes them.
using Microsoft.EntityFrameworkCore;

namespace AppAny.Quartz.EntityFrameworkCore.Migrations;

/// <summary>
/// Unlike the public package, whose AddQuartz takes a callback that picks the database provider
/// (for example UseMySql or UsePostgreSql), this stub's AddQuartz takes no options and always maps
/// every table with MySQL column types.
/// </summary>
public static class QuartzModelBuilderExtensions
{
    /// <summary>
    /// Adds the Quartz.NET job-store entities (QRTZ_* tables, composite keys, column names and types, foreign keys, indexes).
    /// </summary>
    public static ModelBuilder AddQuartz(this ModelBuilder builder)
    {
        builder.Entity<QuartzJobDetail>(b =>
        {
            b.ToTable("QRTZ_JOB_DETAILS");
            b.HasKey(x => new { x.SchedulerName, x.JobName, x.JobGroup });
            b.Property(x => x.SchedulerName).HasColumnName("SCHED_NAME").HasColumnType("varchar(120)").IsRequired();
            b.Property(x => x.JobName).HasColumnName("JOB_NAME").HasColumnType("varchar(200)").IsRequired();
            b.Property(x => x.JobGroup).HasColumnName("JOB_GROUP").HasColumnType("varchar(200)").IsRequired();
            b.Property(x => x.Description).HasColumnName("DESCRIPTION").HasColumnType("varchar(250)");
            b.Property(x => x.JobClassName).HasColumnName("JOB_CLASS_NAME").HasColumnType("varchar(250)").IsRequired();
            b.Property(x => x.IsDurable).HasColumnName("IS_DURABLE").HasColumnType("tinyint(1)").IsRequired();
            b.Property(x => x.IsNonConcurrent).HasColumnName("IS_NONCONCURRENT").HasColumnType("tinyint(1)").IsRequired();
            b.Property(x => x.IsUpdateData).HasColumnName("IS_UPDATE_DATA").HasColumnType("tinyint(1)").IsRequired();
            b.Property(x => x.RequestsRecovery).HasColumnName("REQUESTS_RECOVERY").HasColumnType("tinyint(1)").IsRequired();
            b.Property(x => x.JobData).HasColumnName("JOB_DATA").HasColumnType("blob");
            b.HasIndex(x => x.RequestsRecovery).HasDatabaseName("IDX_QRTZ_J_REQ_RECOVERY");
        });

        builder.Entity<QuartzTrigger>(b =>
        {
            b.ToTable("QRTZ_TRIGGERS");
            b.HasKey(x => new { x.SchedulerName, x.TriggerName, x.TriggerGroup });
            b.Property(x => x.SchedulerName).HasColumnName("SCHED_NAME").HasColumnType("varchar(120)").IsRequired();
            b.Property(x => x.TriggerName).HasColumnName("TRIGGER_NAME").HasColumnType("varchar(200)").IsRequired();
            b.Property(x => x.TriggerGroup).HasColumnName("TRIGGER_GROUP").HasColumnType("varchar(200)").IsRequired();
            b.Property(x => x.JobName).HasColumnName("JOB_NAME").HasColumnType("varchar(200)").IsRequired();
            b.Property(x => x.JobGroup).HasColumnName("JOB_GROUP").HasColumnType("varchar(200)").IsRequired();
            b.Property(x => x.Description).HasColumnName("DESCRIPTION").HasColumnType("varchar(250)");
            b.Property(x => x.NextFireTime).HasColumnName("NEXT_FIRE_TIME").HasColumnType("bigint(19)");
            b.Property(x => x.PreviousFireTime).HasColumnName("PREV_FIRE_TIME").HasColumnType("bigint(19)");
            b.Property(x => x.Priority).HasColumnName("PRIORITY").HasColumnType("integer");
            b.Property(x => x.TriggerState).HasColumnName("TRIGGER_STATE").HasColumnType("varchar(16)").IsRequired();
            b.Property(x => x.TriggerType).HasColumnName("TRIGGER_TYPE").HasColumnType("varchar(8)").IsRequired();
            b.Property(x => x.StartTime).HasColumnName("START_TIME").HasColumnType("bigint(19)").IsRequired();
            b.Property(x => x.EndTime).HasColumnName("END_TIME").HasColumnType("bigint(19)");
            b.Property(x => x.CalendarName).HasColumnName("CALENDAR_NAME").HasColumnType("varchar(200)");
            b.Property(x => x.MisfireInstruction).HasColumnName("MISFIRE_INSTR").HasColumnType("smallint(2)");
            b.Property(x => x.JobData).HasColumnName("JOB_DATA").HasColumnType("blob");
            b.HasOne(x => x.JobDetail)
                .WithMany(x => x.Triggers)
                .HasForeignKey(x => new { x.SchedulerName, x.JobName, x.JobGroup })
                .OnDelete(DeleteBehavior.Cascade);
            b.HasIndex(x => x.NextFireTime).HasDatabaseName("IDX_QRTZ_T_NEXT_FIRE_TIME");
            b.HasIndex(x => x.TriggerState).HasDatabaseName("IDX_QRTZ_T_STATE");
            b.HasIndex(x => new { x.NextFireTime, x.TriggerState }).HasDatabaseName("IDX_QRTZ_T_NFT_ST");
        });

        builder.Entity<QuartzSimpleTrigger>(b =>
        {
            b.ToTable("QRTZ_SIMPLE_TRIGGERS");
            b.HasKey(x => new { x.SchedulerName, x.TriggerName, x.TriggerGroup });
            b.Property(x => x.SchedulerName).HasColumnName("SCHED_NAME").HasColumnType("varchar(120)").IsRequired();
            b.Property(x => x.TriggerName).HasColumnName("TRIGGER_NAME").HasColumnType("varchar(200)").IsRequired();
            b.Property(x => x.TriggerGroup).HasColumnName("TRIGGER_GROUP").HasColumnType("varchar(200)").IsRequired();
            b.Property(x => x.RepeatCount).HasColumnName("REPEAT_COUNT").HasColumnType("bigint(7)").IsRequired();
            b.Property(x => x.RepeatInterval).HasColumnName("REPEAT_INTERVAL").HasColumnType("bigint(12)").IsRequired();
            b.Property(x => x.TimesTriggered).HasColumnName("TIMES_TRIGGERED").HasColumnType("bigint(10)").IsRequired();
            b.HasOne(x => x.Trigger)
                .WithMany(x => x.SimpleTriggers)
                .HasForeignKey(x => new { x.SchedulerName, x.TriggerName, x.TriggerGroup })
                .OnDelete(DeleteBehavior.Cascade);
        });

        builder.Entity<QuartzSimplePropertyTrigger>(b =>
        {
            b.ToTable("QRTZ_SIMPROP_TRIGGERS");
            b.HasKey(x => new { x.SchedulerName, x.TriggerName, x.TriggerGroup });
            b.Property(x => x.SchedulerName).HasColumnName("SCHED_NAME").HasColumnType("varchar(120)").IsRequired();
            b.Property(x => x.TriggerName).HasColumnName("TRIGGER_NAME").HasColumnType("varchar(200)").IsRequired();
            b.Property(x => x.TriggerGroup).HasColumnName("TRIGGER_GROUP").HasColumnType("varchar(200)").IsRequired();
            b.Property(x => x.StringProperty1).HasColumnName("STR_PROP_1").HasColumnType("varchar(512)");
            b.Property(x => x.StringProperty2).HasColumnName("STR_PROP_2").HasColumnType("varchar(512)");
            b.Property(x => x.StringProperty3).HasColumnName("STR_PROP_3").HasColumnType("varchar(512)");
            b.Property(x => x.IntegerProperty1).HasColumnName("INT_PROP_1").HasColumnType("int");
            b.Property(x => x.IntegerProperty2).HasColumnName("INT_PROP_2").HasColumnType("int");
            b.Property(x => x.LongProperty1).HasColumnName("LONG_PROP_1").HasColumnType("BIGINT");
            b.Property(x => x.LongProperty2).HasColumnName("LONG_PROP_2").HasColumnType("BIGINT");
            b.Property(x => x.DecimalProperty1).HasColumnName("DEC_PROP_1").HasColumnType("NUMERIC(13,4)");
            b.Property(x => x.DecimalProperty2).HasColumnName("DEC_PROP_2").HasColumnType("NUMERIC(13,4)");
            b.Property(x => x.BooleanProperty1).HasColumnName("BOOL_PROP_1").HasColumnType("tinyint(1)");
            b.Property(x => x.BooleanProperty2).HasColumnName("BOOL_PROP_2").HasColumnType("tinyint(1)");
            b.Property(x => x.TimeZoneId).HasColumnName("TIME_ZONE_ID").HasColumnType("varchar(80)");
            b.HasOne(x => x.Trigger)
                .WithMany(x => x.SimplePropertyTriggers)
                .HasForeignKey(x => new { x.SchedulerName, x.TriggerName, x.TriggerGroup })
                .OnDelete(DeleteBehavior.Cascade);
        });

        builder.Entity<QuartzCronTrigger>(b =>
        {
            b.ToTable("QRTZ_CRON_TRIGGERS");
            b.HasKey(x => new { x.SchedulerName, x.TriggerName, x.TriggerGroup });
            b.Property(x => x.SchedulerName).HasColumnName("SCHED_NAME").HasColumnType("varchar(120)").IsRequired();
            b.Property(x => x.TriggerName).HasColumnName("TRIGGER_NAME").HasColumnType("varchar(200)").IsRequired();
            b.Property(x => x.TriggerGroup).HasColumnName("TRIGGER_GROUP").HasColumnType("varchar(200)").IsRequired();
            b.Property(x => x.CronExpression).HasColumnName("CRON_EXPRESSION").HasColumnType("varchar(120)").IsRequired();
            b.Property(x => x.TimeZoneId).HasColumnName("TIME_ZONE_ID").HasColumnType("varchar(80)");
            b.HasOne(x => x.Trigger)
                .WithMany(x => x.CronTriggers)
                .HasForeignKey(x => new { x.SchedulerName, x.TriggerName, x.TriggerGroup })
                .OnDelete(DeleteBehavior.Cascade);
        });

        builder.Entity<QuartzBlobTrigger>(b =>
        {
            b.ToTable("QRTZ_BLOB_TRIGGERS");
            b.HasKey(x => new { x.SchedulerName, x.TriggerName, x.TriggerGroup });
            b.Property(x => x.SchedulerName).HasColumnName("SCHED_NAME").HasColumnType("varchar(120)").IsRequired();
            b.Property(x => x.TriggerName).HasColumnName("TRIGGER_NAME").HasColumnType("varchar(200)").IsRequired();
            b.Property(x => x.TriggerGroup).HasColumnName("TRIGGER_GROUP").HasColumnType("varchar(200)").IsRequired();
            b.Property(x => x.BlobData).HasColumnName("BLOB_DATA").HasColumnType("blob");
            b.HasOne(x => x.Trigger)
                .WithMany(x => x.BlobTriggers)
                .HasForeignKey(x => new { x.SchedulerName, x.TriggerName, x.TriggerGroup })
                .OnDelete(DeleteBehavior.Cascade);
        });

        builder.Entity<QuartzCalendar>(b =>
        {
            b.ToTable("QRTZ_CALENDARS");
            b.HasKey(x => new { x.SchedulerName, x.CalendarName });
            b.Property(x => x.SchedulerName).HasColumnName("SCHED_NAME").HasColumnType("varchar(120)").IsRequired();
            b.Property(x => x.CalendarName).HasColumnName("CALENDAR_NAME").HasColumnType("varchar(200)").IsRequired();
            b.Property(x => x.Calendar).HasColumnName("CALENDAR").HasColumnType("blob").IsRequired();
        });

        builder.Entity<QuartzPausedTriggerGroup>(b =>
        {
            b.ToTable("QRTZ_PAUSED_TRIGGER_GRPS");
            b.HasKey(x => new { x.SchedulerName, x.TriggerGroup });
            b.Property(x => x.SchedulerName).HasColumnName("SCHED_NAME").HasColumnType("varchar(120)").IsRequired();
            b.Property(x => x.TriggerGroup).HasColumnName("TRIGGER_GROUP").HasColumnType("varchar(200)").IsRequired();
        });

        builder.Entity<QuartzFiredTrigger>(b =>
        {
            b.ToTable("QRTZ_FIRED_TRIGGERS");
            b.HasKey(x => new { x.SchedulerName, x.EntryId });
            b.Property(x => x.SchedulerName).HasColumnName("SCHED_NAME").HasColumnType("varchar(120)").IsRequired();
            b.Property(x => x.EntryId).HasColumnName("ENTRY_ID").HasColumnType("varchar(140)").IsRequired();
            b.Property(x => x.TriggerName).HasColumnName("TRIGGER_NAME").HasColumnType("varchar(200)").IsRequired();
            b.Property(x => x.TriggerGroup).HasColumnName("TRIGGER_GROUP").HasColumnType("varchar(200)").IsRequired();
            b.Property(x => x.InstanceName).HasColumnName("INSTANCE_NAME").HasColumnType("varchar(200)").IsRequired();
            b.Property(x => x.FiredTime).HasColumnName("FIRED_TIME").HasColumnType("bigint(19)").IsRequired();
            b.Property(x => x.ScheduledTime).HasColumnName("SCHED_TIME").HasColumnType("bigint(19)").IsRequired();
            b.Property(x => x.Priority).HasColumnName("PRIORITY").HasColumnType("integer").IsRequired();
            b.Property(x => x.State).HasColumnName("STATE").HasColumnType("varchar(16)").IsRequired();
            b.Property(x => x.JobName).HasColumnName("JOB_NAME").HasColumnType("varchar(200)");
            b.Property(x => x.JobGroup).HasColumnName("JOB_GROUP").HasColumnType("varchar(200)");
            b.Property(x => x.IsNonConcurrent).HasColumnName("IS_NONCONCURRENT").HasColumnType("tinyint(1)").IsRequired();
            b.Property(x => x.RequestsRecovery).HasColumnName("REQUESTS_RECOVERY").HasColumnType("tinyint(1)");
            b.HasIndex(x => x.TriggerName).HasDatabaseName("IDX_QRTZ_FT_TRIG_NAME");
            b.HasIndex(x => x.TriggerGroup).HasDatabaseName("IDX_QRTZ_FT_TRIG_GROUP");
            b.HasIndex(x => new { x.SchedulerName, x.TriggerName, x.TriggerGroup }).HasDatabaseName("IDX_QRTZ_FT_TRIG_NM_GP");
            b.HasIndex(x => x.InstanceName).HasDatabaseName("IDX_QRTZ_FT_TRIG_INST_NAME");
            b.HasIndex(x => x.JobName).HasDatabaseName("IDX_QRTZ_FT_JOB_NAME");
            b.HasIndex(x => x.JobGroup).HasDatabaseName("IDX_QRTZ_FT_JOB_GROUP");
            b.HasIndex(x => x.RequestsRecovery).HasDatabaseName("IDX_QRTZ_FT_JOB_REQ_RECOVERY");
        });

        builder.Entity<QuartzSchedulerState>(b =>
        {
            b.ToTable("QRTZ_SCHEDULER_STATE");
            b.HasKey(x => new { x.SchedulerName, x.InstanceName });
            b.Property(x => x.SchedulerName).HasColumnName("SCHED_NAME").HasColumnType("varchar(120)").IsRequired();
            b.Property(x => x.InstanceName).HasColumnName("INSTANCE_NAME").HasColumnType("varchar(200)").IsRequired();
            b.Property(x => x.LastCheckInTime).HasColumnName("LAST_CHECKIN_TIME").HasColumnType("bigint(19)").IsRequired();
            b.Property(x => x.CheckInInterval).HasColumnName("CHECKIN_INTERVAL").HasColumnType("bigint(19)").IsRequired();
        });

        builder.Entity<QuartzLock>(b =>
        {
            b.ToTable("QRTZ_LOCKS");
            b.HasKey(x => new { x.SchedulerName, x.LockName });
            b.Property(x => x.SchedulerName).HasColumnName("SCHED_NAME").HasColumnType("varchar(120)").IsRequired();
            b.Property(x => x.LockName).HasColumnName("LOCK_NAME").HasColumnType("varchar(40)").IsRequired();
        });

        return builder;
    }
}
