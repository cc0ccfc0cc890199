// Stand-in for a scheduled Android local notification (the notification plug-in is not available here): one entry of the schedule.
using System;

namespace BookPainter.UI
{
    public partial class ScheduledNotification
    {
        public readonly int Id;
        public readonly string Title;
        public readonly string Text;
        public readonly DateTime Time;

        public ScheduledNotification(int id, string title, string text, DateTime time)
        {
            Id = id;
            Title = title;
            Text = text;
            Time = time;
        }

        public override string ToString()
        {
            return "#" + Id + " at " + Time.ToString("yyyy-MM-dd HH:mm") + ": " + Title + " | " + Text;
        }
    }
}
