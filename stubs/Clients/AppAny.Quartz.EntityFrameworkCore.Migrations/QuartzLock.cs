// Stand-in for the maker's AppAny.Quartz.EntityFrameworkCore.Migrations package (not served): the QRTZ_LOCKS row as the compiled EF model maps it.
namespace AppAny.Quartz.EntityFrameworkCore.Migrations;

public class QuartzLock
{
    public string SchedulerName { get; set; }

    public string LockName { get; set; }
}
