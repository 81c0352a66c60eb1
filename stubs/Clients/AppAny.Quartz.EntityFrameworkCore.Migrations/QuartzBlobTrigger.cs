// Stand-in for the maker's AppAny.Quartz.EntityFrameworkCore.Migrations package (not served): the QRTZ_BLOB_TRIGGERS row as the compiled EF model maps it.
namespace AppAny.Quartz.EntityFrameworkCore.Migrations;

public class QuartzBlobTrigger
{
    public string SchedulerName { get; set; }

    public string TriggerName { get; set; }

    public string TriggerGroup { get; set; }

    public byte[] BlobData { get; set; }

    public QuartzTrigger Trigger { get; set; }
}
