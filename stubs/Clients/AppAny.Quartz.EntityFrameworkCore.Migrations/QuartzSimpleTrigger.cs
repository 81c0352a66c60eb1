// Stand-in for the maker's AppAny.Quartz.EntityFrameworkCore.Migrations package (not served): the QRTZ_SIMPLE_TRIGGERS row as the compiled EF model maps it.
namespace AppAny.Quartz.EntityFrameworkCore.Migrations;

public class QuartzSimpleTrigger
{
    public string SchedulerName { get; set; }

    public string TriggerName { get; set; }

    public string TriggerGroup { get; set; }

    public long RepeatCount { get; set; }

    public long RepeatInterval { get; set; }

    public long TimesTriggered { get; set; }

    public QuartzTrigger Trigger { get; set; }
}
