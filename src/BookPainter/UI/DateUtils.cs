/*
 * Local-time helpers for weekdays and day comparison; FutureDay steps forward a day at a time.
 */
using System;

namespace BookPainter.UI
{
    public static class DateUtils
    {
        public static DayOfWeek CurrentDayOfWeek()
        {
            return DateTime.Now.DayOfWeek;
        }

        /// <summary>The next given weekday at hour:00 that is still ahead of now.</summary>
        public static DateTime FutureDay(DayOfWeek day, int hour)
        {
            DateTime now = DateTime.Now;
            DateTime result = now.Date.AddHours(hour);
            // Starts from today at hour:00; if today's slot has passed or the weekday differs, it
            // moves forward one day at a time, at most a week.
            while (result.DayOfWeek != day || result <= now)
            {
                result = result.AddDays(1);
            }
            return result;
        }

        public static bool IsTodayThisDay(DateTime date)
        {
            return date.Date == DateTime.Today;
        }
    }
}
