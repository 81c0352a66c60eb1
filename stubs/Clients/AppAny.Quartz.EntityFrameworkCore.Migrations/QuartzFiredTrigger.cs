// Stand-in for the maker's AppAny.Quartz.EntityFrameworkCore.Migrations package (not served): the QRTZ_FIRED_TRIGGERS row as the compiled EF model maps it.
namespace AppAny.Quartz.EntityFrameworkCore.Migrations;

public class QuartzFiredTrigger
{
    public string SchedulerName { get; set; }

    public string EntryId { get; set; }

    public string TriggerName { get; set; }

    public string TriggerGroup { get; set; }

    public string InstanceName { get; set; }

    public long FiredTime { get; set; }

    public long ScheduledTime { get; set; }

    public int Priority { get; set; }

    public string State { get; set; }

    public string JobName { get; set; }

    public string JobGroup { get; set; }

    public bool IsNonConcurrent { get; set; }

    public bool? RequestsRecovery { get; set; }
}
