namespace Lannenix.Globalization {
    using System;

    /// <summary>
    /// Holds a clock reading (hour, minute, second, millisecond) plus the Persian month, which
    /// decides whether the Tehran daylight offset applies.
    /// </summary>
    public sealed class TimeSpan {
        public TimeSpan() {
            // Each field reads the clock separately, so a second or hour boundary can fall between
            // reads and mix values.
            pMilliSecond = DateTime.UtcNow.Millisecond;
            pSecond = DateTime.UtcNow.Second;
            pMinute = DateTime.UtcNow.Minute;
            pHour = DateTime.UtcNow.Hour;
            // The month comes from local DateTime.Now while the time fields come from UTC.
            month = new DateConvertor().ConvertFrom(DateTime.Now).Month;
        }
        public TimeSpan(ref JalaliDate date) {
            pMilliSecond = date.MilliSecond;
            pSecond = date.Second;
            pMinute = date.Minute;
            pHour = date.Hour;
            month = date.Month;
        }
        public TimeSpan(ref GregorianDate date) {
            pMilliSecond = date.MilliSecond;
            pSecond = date.Second;
            pMinute = date.Minute;
            pHour = date.Hour;
            month = new DateConvertor().ConvertFrom(ref date).Month;
        }

        public void ToLocalTime() {
            pMilliSecond = DateTime.Now.Millisecond;
            pSecond = DateTime.Now.Second;
            pMinute = DateTime.Now.Minute;
            pHour = DateTime.Now.Hour;
        }
        public void ToTehranDayLightTime() {
            pMilliSecond = DateTime.UtcNow.Millisecond;
            pSecond = DateTime.UtcNow.Second;
            // Tehran is 30 minutes off the hour, so the minute wraps and carries into the hour.
            pMinute = (DateTime.UtcNow.Minute + 30) % 60;
            // Months are 1-based here: 1 to 6 use the +4:30 offset, 7 to 12 use +3:30.
            if (month < 7) {
                // Example: UTC 22:45 in month 2 gives minute 15, hour (1 + 4 + 22) % 24 = 3.
                pHour = ((DateTime.UtcNow.Minute + 30) / 60 + 4 + DateTime.UtcNow.Hour) % 24;
            } else {
                pHour = ((DateTime.UtcNow.Minute + 30) / 60 + 3 + DateTime.UtcNow.Hour) % 24;
            }
        }
        public void ToTehranTime() {
            pMilliSecond = DateTime.UtcNow.Millisecond;
            pSecond = DateTime.UtcNow.Second;
            pMinute = (DateTime.UtcNow.Minute + 30) % 60;
            // Fixed +3:30 offset, with no month check.
            pHour = ((DateTime.UtcNow.Minute + 30) / 60 + 3 + DateTime.UtcNow.Hour) % 24;
        }
        public void ToUniversalTime() {
            pMilliSecond = DateTime.UtcNow.Millisecond;
            pSecond = DateTime.UtcNow.Second;
            pMinute = DateTime.UtcNow.Minute;
            pHour = DateTime.UtcNow.Hour;
        }

        /// <summary>
        /// The month of the new instance is taken from the current date, so later conversions use
        /// today's month.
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

        private int month;
        private int pHour;
        private int pMinute;
        private int pSecond;
        private int pMilliSecond;
    }
}
