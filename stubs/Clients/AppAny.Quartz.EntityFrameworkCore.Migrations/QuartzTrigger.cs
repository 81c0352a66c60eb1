// Stand-in for the maker's AppAny.Quartz.EntityFrameworkCore.Migrations package (not served): the QRTZ_TRIGGERS row as the compiled EF model maps it.
namespace AppAny.Quartz.EntityFrameworkCore.Migrations;

public class QuartzTrigger
{
    public string SchedulerName { get; set; }

    public string TriggerName { get; set; }

    public string TriggerGroup { get; set; }

    public string JobName { get; set; }

    public string JobGroup { get; set; }

    public string Description { get; set; }

    public long? NextFireTime { get; set; }

    public long? PreviousFireTime { get; set; }

    public int? Priority { get; set; }

    public string TriggerState { get; set; }

    public string TriggerType { get; set; }

    public long StartTime { get; set; }

    public long? EndTime { get; set; }

    public string CalendarName { get; set; }

    public short? MisfireInstruction { get; set; }

    public byte[] JobData { get; set; }

    public QuartzJobDetail JobDetail { get; set; }

    public ICollection<QuartzSimpleTrigger> SimpleTriggers { get; set; } = new List<QuartzSimpleTrigger>();

    public ICollection<QuartzSimplePropertyTrigger> SimplePropertyTriggers { get; set; } = new List<QuartzSimplePropertyTrigger>();

    public ICollection<QuartzCronTrigger> CronTriggers { get; set; } = new List<QuartzCronTrigger>();

    public ICollection<QuartzBlobTrigger> BlobTriggers { get; set; } = new List<QuartzBlobTrigger>();
}
