// Stand-in for the maker's AppAny.Quartz.EntityFrameworkCore.Migrations package (not served): the QRTZ_PAUSED_TRIGGER_GRPS row as the compiled EF model maps it.
namespace AppAny.Quartz.EntityFrameworkCore.Migrations;

public class QuartzPausedTriggerGroup
{
    public string SchedulerName { get; set; }

    public string TriggerGroup { get; set; }
}
