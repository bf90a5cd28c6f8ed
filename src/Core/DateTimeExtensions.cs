using System;
using System.Globalization;

namespace Lanvoza.Core
{
    public static class DateTimeExtensions
    {
        /// <summary>yyyy-MM-dd, as the databases and sync store a date.</summary>
        public static string formatAnsiDate(this DateTime value)
        {
            return (value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }

        /// <summary>yyyy-MM-dd HH:mm:ss, as the databases and sync store a date-time.</summary>
        public static string formatAnsiDateTime(this DateTime value)
        {
            return (value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
        }

        /// <summary>Is there a date (not DateTime.MinValue)?</summary>
        public static bool IsSomething(this DateTime value)
        {
            return (value != DateTime.MinValue);
        }

        /// <summary>A day to show, such as "Mon 14 Dec 2026".</summary>
        public static string formatDateDue(this DateTime value)
        {
            return (value.ToString("ddd d MMM yyyy"));
        }

        /// <summary>A moment to show, such as "14 Dec 2026 16:05".</summary>
        public static string formatDateTimeAt(this DateTime value)
        {
            return (value.ToString("d MMM yyyy HH:mm"));
        }
    }
}
