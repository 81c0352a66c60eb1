// Stand-in for the maker's AppAny.Quartz.EntityFrameworkCore.Migrations package (not served): the QRTZ_CALENDARS row as the compiled EF model maps it.
namespace AppAny.Quartz.EntityFrameworkCore.Migrations;

public class QuartzCalendar
{
    public string SchedulerName { get; set; }

    public string CalendarName { get; set; }

    public byte[] Calendar { get; set; }
}
