// Stand-in for the maker's AppAny.Quartz.EntityFrameworkCore.Migrations package (not served): the QRTZ_JOB_DETAILS row as the compiled EF model maps it.
namespace AppAny.Quartz.EntityFrameworkCore.Migrations;

public class QuartzJobDetail
{
    public string SchedulerName { get; set; }

    public string JobName { get; set; }

    public string JobGroup { get; set; }

    public string Description { get; set; }

    public string JobClassName { get; set; }

    public bool IsDurable { get; set; }

    public bool IsNonConcurrent { get; set; }

    public bool IsUpdateData { get; set; }

    public bool RequestsRecovery { get; set; }

    public byte[] JobData { get; set; }

    public ICollection<QuartzTrigger> Triggers { get; set; } = new List<QuartzTrigger>();
}
