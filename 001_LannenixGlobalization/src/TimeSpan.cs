/*
 * A time of day held as hour, minute, second and millisecond, filled from the system clock or
 * copied from a date object. Each constructor also stores a month, which only ToTehranDayLightTime
 * reads, to choose between a 4:30 and a 3:30 offset from UTC. The To methods read the clock again
 * on each call and overwrite the time fields. The static Get methods build a default instance and
 * then call the matching To method.
 */
namespace Lannenix.Globalization {
    using System;

    public sealed class TimeSpan {
        public TimeSpan() {
            // The clock is read once, so all fields come from the same moment.
            DateTime utc = DateTime.UtcNow;
            pMilliSecond = utc.Millisecond;
            pSecond = utc.Second;
            pMinute = utc.Minute;
            pHour = utc.Hour;
            // The month is Tehran's (UTC + 3:30), which decides the daylight offset.
            month = new DateConvertor().ConvertFrom(utc.AddMinutes(210)).Month;
        }
        public TimeSpan(ref JalaliDate date) {
            pMilliSecond = date.MilliSecond;
            pSecond = date.Second;
            pMinute = date.Minute;
            pHour = date.Hour;
            month = date.Month;
        }
        /// <summary>
        /// The month comes from the converted date rather than the Gregorian month, as in the
        /// default constructor.
        /// </summary>
        public TimeSpan(ref GregorianDate date) {
            pMilliSecond = date.MilliSecond;
            pSecond = date.Second;
            pMinute = date.Minute;
            pHour = date.Hour;
            month = new DateConvertor().ConvertFrom(ref date).Month;
        }

        public void ToLocalTime() {
            DateTime now = DateTime.Now;
            pMilliSecond = now.Millisecond;
            pSecond = now.Second;
            pMinute = now.Minute;
            pHour = now.Hour;
        }
        public void ToTehranDayLightTime() {
            DateTime utc = DateTime.UtcNow;
            pMilliSecond = utc.Millisecond;
            pSecond = utc.Second;
            pMinute = (utc.Minute + 30) % 60;
            // Example: at 22:45 UTC with month 3, the minute is 15 and the hour sum is 1 + 4 + 22
            // = 27 before wrapping by HourPerDay. At the same time with month 9, the sum is 26.
            if (month < 7) {
                pHour = ((utc.Minute + 30) / 60 + 4 + utc.Hour) % Constants.HourPerDay;
            } else {
                pHour = ((utc.Minute + 30) / 60 + 3 + utc.Hour) % Constants.HourPerDay;
            }
        }
        public void ToTehranTime() {
            DateTime utc = DateTime.UtcNow;
            pMilliSecond = utc.Millisecond;
            pSecond = utc.Second;
            pMinute = (utc.Minute + 30) % 60;
            // Adding 30 minutes can carry one hour into the hour sum. No date is kept, so crossing
            // midnight only wraps the hour.
            pHour = ((utc.Minute + 30) / 60 + 3 + utc.Hour) % Constants.HourPerDay;
        }
        public void ToUniversalTime() {
            DateTime utc = DateTime.UtcNow;
            pMilliSecond = utc.Millisecond;
            pSecond = utc.Second;
            pMinute = utc.Minute;
            pHour = utc.Hour;
        }

        /// <summary>
        /// The constructor already reads the clock once, and the To call reads it again, so the
        /// returned fields come from the second read.
        /// </summary>
        public static TimeSpan GetLocalTime() {
           TimeSpan temp =  new TimeSpan();
            temp.ToLocalTime();
            return temp;
        }
        public static TimeSpan GetTehranDayLightTime() {
            TimeSpan temp = new TimeSpan();
            temp.ToTehranDayLightTime();
            return temp;
        }
        public static TimeSpan GetTehranTime() {
            TimeSpan temp = new TimeSpan();
            temp.ToTehranTime();
            return temp;
        }
        public static TimeSpan GetUniversalTime() {
            TimeSpan temp = new TimeSpan();
            temp.ToUniversalTime();
            return temp;
        }

        public int Hour {
            get { return pHour; }
        }
        public int Minute {
            get { return pMinute; }
        }
        public int Second {
            get { return pSecond; }
        }
        public int MilliSecond {
            get { return pMilliSecond; }
        }

        /// <summary>
        /// Set by every constructor. The To methods leave it unchanged.
        /// </summary>
        private int month;
        private int pHour;
        private int pMinute;
        private int pSecond;
        private int pMilliSecond;
    }
}
