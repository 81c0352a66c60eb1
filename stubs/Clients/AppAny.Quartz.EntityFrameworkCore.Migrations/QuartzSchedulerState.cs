// Stand-in for the maker's AppAny.Quartz.EntityFrameworkCore.Migrations package (not served): the QRTZ_SCHEDULER_STATE row as the compiled EF model maps it.
namespace AppAny.Quartz.EntityFrameworkCore.Migrations;

public class QuartzSchedulerState
{
    public string SchedulerName { get; set; }

    public string InstanceName { get; set; }

    public long LastCheckInTime { get; set; }

    public long CheckInInterval { get; set; }
}
