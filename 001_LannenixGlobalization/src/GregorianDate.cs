/*
 * Holds a Gregorian date and time of day with values derived from them: weekday, weekday of
 * January 1, leap flag, a cumulative month table and day of year. Constructors carry months above
 * 12 into the year and time overflow into the day, then ask a DateConvertor for the derived
 * values. Each Add method rewrites this value's own fields through Wind, then passes them to
 * DateConvertor.SetNewGregorian. That method goes through the Julian day, so a day past the
 * month's end rolls into a later month, and returns a new value. DateConvertor calls the setters
 * while it builds its results.
 */
using System;

namespace Lannenix.Globalization
{
    public struct GregorianDate
    {
        #region Private Properties
        private int pYear;
        private int pMonth;
        private int pDay;
        private int pHour;
        private int pMinute;
        private int pSecond;
        private int pMillisecond;
        /// <summary>
        /// Ordinal day in the year, counted from 1, as pDaysToMonth[pMonth - 1] + pDay. Only the
        /// constructor and SetLeapYear recompute it, so SetDate and SetDateTime leave it as it was.
        /// </summary>
        private int pDayOfYear;
        private bool pIsLeapYear;
        /// <summary>
        /// Cumulative day counts: entry m - 1 holds the days before month m, and entry 12 is the
        /// year length, 366 or 365. The DaysToMonth property returns this same array.
        /// </summary>
        private int[] pDaysToMonth;
        private GregorianWeekdays pDayOfWeek;
        private GregorianWeekdays pFirstDayOfYear;
        /// <summary>
        /// Used by the constructors for derived values and by the Add methods to normalize a date;
        /// copies of this struct share the same converter object.
        /// </summary>
        private DateConvertor dConvertor;
        #endregion

        /// <summary>
        /// Creates an instance with gregorian calendar
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        /// <param name="hour"></param>
        /// <param name="minute"></param>
        /// <param name="second"></param>
        /// <param name="millisecond"></param>
        public GregorianDate(int year, int month, int day, 
            int hour, int minute, int second, int millisecond)
        {
            #region "correct wrong arguments"
            // The time of day becomes one millisecond total in int arithmetic, so the total must
            // stay within int range; hour 25 gives 90000000.
            int totalTime = hour * Constants.MillisecondPerHour +
                minute * Constants.MillisecondPerMinute +
                second * Constants.MillisecondPerSecond + millisecond;
            // Only months above 12 are carried: month 14 gives 13 / 12 = 1 extra year and month 13
            // % 12 + 1 = 2. Month 0 or below passes through unchanged.
            if (month > 12)
            {
                pYear = year + (month - 1) / 12;
                pMonth = (month - 1) % 12 + 1;
            }
            else
            {
                pYear = year;
                pMonth = month;
            }
            // Whole days of the time total are added to the day: 90000000 / 86400000 = 1, so 25:00
            // becomes hour 1 of the next day. Integer division truncates toward zero, so a
            // negative total adds no days and the time fields below come out negative.
            pDay = day + totalTime/Constants.MillisecondPerDay;
            // Each field is what remains after the larger units are taken off: 90061001 ms gives
            // hour 1, minute 1, second 1 and millisecond 1 within the day.
            pHour = (totalTime % Constants.MillisecondPerDay) / Constants.MillisecondPerHour;
            pMinute = (totalTime % Constants.MillisecondPerDay % Constants.MillisecondPerHour) /
                Constants.MillisecondPerMinute;
            pSecond = (totalTime % Constants.MillisecondPerDay % Constants.MillisecondPerHour %
                Constants.MillisecondPerMinute) / Constants.MillisecondPerSecond;
            pMillisecond = (totalTime % Constants.MillisecondPerDay % Constants.MillisecondPerHour %
                Constants.MillisecondPerMinute % Constants.MillisecondPerSecond);
            #endregion
            this.dConvertor = new DateConvertor();
            // The weekday is floor(jd + 1.5) mod 7 of the Julian day, so 2000-01-01 (jd 2451544.5)
            // gives 6. A day past the month's end gives the weekday of the date it rolls into,
            // such as February 1 for January 32, while pDay keeps 32.
            pDayOfWeek = dConvertor.GetGregorianWeekday(pYear, pMonth, pDay);
            // Weekday of January 1 of pYear from the same Julian-day formula; GetFirstDayOfMonth
            // counts forward from it.
            pFirstDayOfYear = dConvertor.GregorianFirstDayOfYear(pYear);
            this.pIsLeapYear = dConvertor.IsLeapYear(pYear, false);
            // The leap flag picks the table; in a leap year every entry from March on is one
            // higher, so 60 days come before March instead of 59.
            if(pIsLeapYear)
                this.pDaysToMonth = new int[] { 0, 31, 60, 91, 121, 152, 182, 213,
                    244, 274, 305, 335, 366 };
            else
                this.pDaysToMonth = new int[] { 0, 31, 59, 90, 120, 151, 181, 212,
                    243, 273, 304, 334, 365 };
            // Example: 2000 is a leap year, so March 1 gives 60 + 1 = 61. pMonth must be 1 to 12
            // or the index throws; pDay is not checked, so day 40 of January gives 40.
            pDayOfYear = pDaysToMonth[pMonth-1] + pDay; 
        }

        /// <summary>
        /// Creates an instance with gregorian calendar
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        /// <param name="hour"></param>
        /// <param name="minute"></param>
        /// <param name="second"></param>
        public GregorianDate(int year, int month, int day, 
            int hour, int minute, int second)
            : this(year, month, day, hour, minute, second, DateTime.Now.Millisecond)
        { }

        /// <summary>
        /// Creates an instance with gregorian calendar
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        public GregorianDate(int year, int month, int day)
            // One clock reading: the milliseconds of the day carry into hour, minute and second.
            : this(year, month, day, 0, 0, 0, (int)DateTime.Now.TimeOfDay.TotalMilliseconds)
        { }

        /// <summary>
        /// Sets Gregorian attribute with .Net DateTime
        /// </summary>
        /// <param name="date">DateTime</param>
        public GregorianDate(DateTime date)
            :this(date.Year, date.Month, date.Day, date.Hour, date.Minute,
                date.Second, date.Millisecond)
        { }

        #region Public Properties
        public int MilliSecond
        {
            get { return pMillisecond; }
        }
        public int Second
        {
            get { return pSecond; }
        }
        public int Minute
        {
            get { return pMinute; }
        }
        public int Hour
        {
            get { return pHour; }
        }
        public int Day
        {
            get { return pDay; }
        }
        public int Month
        {
            get { return pMonth; }
        }
        public int Year
        {
            get { return pYear; }
        }
        public bool IsLeapYear
        {
            get { return pIsLeapYear; }
        }

        public int[] DaysToMonth
        {
            get { return pDaysToMonth; }
        }
        public GregorianWeekdays DayOfWeek
        {
            get { return pDayOfWeek; }
        }
        public GregorianWeekdays FirstDayOfYear
        {
            get { return pFirstDayOfYear; }
        }
        public int DayOfYear
        {
            get { return pDayOfYear; }
        }
        #endregion

        #region Adding
        /// <summary>
        /// Wind leaves carried but not yet normalized values in this value's fields, and
        /// SetNewGregorian builds a normalized date from them with weekday, first weekday, leap
        /// flag and day of year recomputed. Callers need the returned value, because this one keeps
        /// the wound fields and its old derived fields. Adding 1500 ms at 23:59:59.000 gives the
        /// next day at 00:00:00.500.
        /// </summary>
        public GregorianDate AddMillisecond(int value)
        {
            Wind(pYear, pMonth, pDay, pHour, pMinute, pSecond, pMillisecond + value);
            return this.dConvertor.SetNewGregorian(
                pYear, pMonth, pDay, pHour, pMinute, pSecond, pMillisecond);
        }
        
        public GregorianDate AddSecond(int value)
        {
            Wind(pYear, pMonth, pDay, pHour, pMinute, pSecond + value, pMillisecond);
            return this.dConvertor.SetNewGregorian(
                pYear, pMonth, pDay, pHour, pMinute, pSecond, pMillisecond);
        }
        
        public GregorianDate AddMinute(int value)
        {
            Wind(pYear, pMonth, pDay, pHour, pMinute + value, pSecond, pMillisecond);
            return this.dConvertor.SetNewGregorian(
                pYear, pMonth, pDay, pHour, pMinute, pSecond, pMillisecond);
        }
        
        public GregorianDate AddHour(int value)
        {
            Wind(pYear, pMonth, pDay, pHour + value, pMinute, pSecond, pMillisecond);
            return this.dConvertor.SetNewGregorian(
                pYear, pMonth, pDay, pHour, pMinute, pSecond, pMillisecond);
        }
        
        /// <summary>
        /// Day overflow is rolled by the Julian-day step in SetNewGregorian: 2020-01-31 plus 1 is
        /// passed as January 32 and comes back as 2020-02-01. Negative values work the same way, so
        /// January 0 becomes December 31 of the year before.
        /// </summary>
        public GregorianDate AddDays(int value)
        {
            Wind(pYear, pMonth, pDay + value, pHour, pMinute, pSecond, pMillisecond);
            return this.dConvertor.SetNewGregorian(
                pYear, pMonth, pDay, pHour, pMinute, pSecond, pMillisecond);
        }
        
        /// <summary>
        /// Seven days per week, rolled the same way as in AddDays.
        /// </summary>
        public GregorianDate AddWeeks(int value)
        {
            Wind(pYear, pMonth, pDay + value * 7, pHour, pMinute, pSecond, pMillisecond);
            return this.dConvertor.SetNewGregorian(
                pYear, pMonth, pDay, pHour, pMinute, pSecond, pMillisecond);
        }
        
        /// <summary>
        /// Wind carries the month, but the day is kept, so a day past the new month's end rolls
        /// over: 2020-01-31 plus one month is February 31, which comes back as 2020-03-02.
        /// </summary>
        public GregorianDate AddMonths(int value)
        {
            Wind(pYear, pMonth + value, pDay, pHour, pMinute, pSecond, pMillisecond);
            return this.dConvertor.SetNewGregorian(
                pYear, pMonth, pDay, pHour, pMinute, pSecond, pMillisecond);
        }
        /// <summary>
        /// A leap day rolls forward when the target year is common: 2020-02-29 plus one year is
        /// 2021-02-29, which comes back as 2021-03-01.
        /// </summary>
        public GregorianDate AddYears(int value)
        {
            Wind(pYear + value, pMonth, pDay, pHour, pMinute, pSecond, pMillisecond);
            return this.dConvertor.SetNewGregorian(
                pYear, pMonth, pDay, pHour, pMinute, pSecond, pMillisecond);
        }
        #endregion

        #region TimeSpan
        /// <summary>
        /// Fetches local time
        /// </summary>
        /// <returns>TimeSpan</returns>
        public TimeSpan GetLocalTime()
        {
            return TimeSpan.GetLocalTime();
        }

        /// <summary>
        /// Fetches Tehran Time (UTC + 3:30)
        /// </summary>
        /// <returns></returns>
        public TimeSpan GetTehranTime()
        {
            return TimeSpan.GetTehranTime();
        }

        /// <summary>
        /// Fetches Tehran Daylight Time (UTC + 4:30)
        /// </summary>
        /// <returns></returns>
        public TimeSpan GetTehranDayLightTime()
        {
            return TimeSpan.GetTehranDayLightTime();
        }

        /// <summary>
        /// Fetches UTC time
        /// </summary>
        /// <returns></returns>
        public TimeSpan GetUniversalTime()
        {
            return TimeSpan.GetUniversalTime();
        }
        #endregion

        #region Work with month
        /// <summary>
        /// Gets Gregorian month name
        /// </summary>
        /// <param name="month">Month Number</param>
        /// <returns>a month name as string</returns>
        public GregorianMonths GetMonthName(int month)
        {
            // Month 1 maps to enum value 0; the cast has no range check.
            return (GregorianMonths)(month - 1);
        }


        /// <summary>
        /// Gets first day of a month
        /// </summary>
        /// <param name="month"></param>
        /// <returns></returns>
        public GregorianWeekdays GetFirstDayOfMonth(int month)
        {
            // Moves forward from the weekday of January 1 by the days before the month: in 2000
            // (first weekday 6) March starts on day 61, and (60 + 6) % 7 = 3. It uses this value's
            // year and table, and month must be 1 to 12.
            int day = pDaysToMonth[month-1] + 1;
            return (GregorianWeekdays)((day - 1 + (int)pFirstDayOfYear)%7);
        }

        /// <summary>
        /// Get Number of days to sepcific month
        /// </summary>
        /// <param name="year">Year</param>
        /// <param name="month">Month</param>
        /// <returns>Number of Days</returns>
        public int GetDaysToMonth(int year, int month)
        {
            int[] daysToMonth;
            // Works for any year, apart from this value, and needs a fresh converter only for the
            // leap test. Returns one month's length as the difference of adjacent entries:
            // February 2000 gives 60 - 31 = 29, and February 1900 gives 28 because 1900 divides by
            // 100 but not by 400. Month must be 1 to 12.
            if (new DateConvertor().IsLeapYear(year, false))
                daysToMonth = new int[] { 0, 31, 60, 91, 121, 152, 182, 213,
                    244, 274, 305, 335, 366 };
            else
                daysToMonth = new int[] { 0, 31, 59, 90, 120, 151, 181, 212,
                    243, 273, 304, 334, 365 };
            return daysToMonth[month] - daysToMonth[month-1];
        }
        #endregion

        /// <summary>
        /// Converts date to a formatted string
        /// </summary>
        /// <param name="separator"></param>
        /// <returns>a new string</returns>
        public string ToString(char separator)
        {
            string month, day;
            #region Correcting Month/Day Numbers
            // Month and day are padded to two digits but the year is not, so year 999 gives the
            // 7-character form 9990101.
            if (pMonth.ToString().Length < 2)
                month = "0" + pMonth.ToString();
            else
                month = pMonth.ToString();
            if (pDay.ToString().Length < 2)
                day = "0" + pDay.ToString();
            else
                day = pDay.ToString();
            #endregion
            // The null character means no separator: 2020-03-05 gives 2020-03-05 with '-' and
            // 20200305 without.
            if (separator != '\0')
                return pYear.ToString() + separator + month + separator + day;
            else
                return pYear.ToString() + month + day;
        }

        public override string ToString()
        {
            return this.ToString('\0');
        }

        /// <summary>
        /// Converts Date To Integer
        /// </summary>
        /// <returns>Date as int</returns>
        public int ToInteger()
        {
            // Parses the form without separators, so 2020-03-05 becomes the int 20200305.
            return int.Parse(ToString());
        }

        #region Setters
        public void SetLeapYear(bool leap)
        {
            // Replaces the table and recomputes pDayOfYear from the current month and day, so
            // DateConvertor calls it after SetDateTime; an earlier call would base the day of year
            // on the previous date.
            this.pIsLeapYear = leap;
            if (leap)
                this.pDaysToMonth = new int[] { 0, 31, 60, 91, 121, 152, 182, 213,
                    244, 274, 305, 335, 366 };
            else
                this.pDaysToMonth = new int[] { 0, 31, 59, 90, 120, 151, 181, 212,
                    243, 273, 304, 334, 365 };
            this.pDayOfYear = pDaysToMonth[pMonth - 1] + pDay; 
        }

        public void SetDayOfWeek(GregorianWeekdays wDay)
        {
            this.pDayOfWeek = wDay;
        }

        public void SetFirstDayOfYear(GregorianWeekdays wDay)
        {
            this.pFirstDayOfYear = wDay;
        }

        /// <summary>
        /// Writes only year, month and day; time, weekday, leap flag and day of year keep their
        /// values. DateConvertor calls it before it works out a weekday.
        /// </summary>
        public void SetDate(int year, int month, int day)
        {
            this.pYear = year;
            this.pMonth = month;
            this.pDay = day;
        }

        /// <summary>
        /// Assigns the fields as given, with no carrying or checks; the derived fields change only
        /// through the other setters.
        /// </summary>
        public void SetDateTime(int year, int month, int day,
            int hour, int minute, int second, int millisecond)
        {
            this.pYear = year;
            this.pMonth = month;
            this.pDay = day;
            this.pHour = hour;
            this.pMinute = minute;
            this.pSecond = second;
            this.pMillisecond = millisecond;
        }
        #endregion

        /// <summary>
        /// Winds date during mathematical operations
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        /// <param name="hour"></param>
        /// <param name="minute"></param>
        /// <param name="second"></param>
        /// <param name="millisecond"></param>
        private void Wind(int year, int month, int day,
            int hour, int minute, int second, int millisecond)
        {
            #region Wind
            // A date that the converter handed back has no converter of its own.
            if (this.dConvertor == null)
                this.dConvertor = new DateConvertor();
            // The products are double, so several hundred hours do not overflow.
            double totalTime = hour * (double)Constants.MillisecondPerHour +
                minute * (double)Constants.MillisecondPerMinute +
                second * (double)Constants.MillisecondPerSecond + millisecond;
            // Months above 12 carry into years and months below 1 borrow from them.
            if (month > 12 || month < 1)
            {
                // Floor division also covers months below 1: month 0 gives floor(-1 / 12) = -1, so
                // the year drops by one and the month becomes 0 + 12 = 12; month 14 gives the next
                // year and month 2.
                pYear = year + (int)Math.Floor((month - 1) / 12d);
                pMonth = month - (pYear - year) * 12;
            }
            else
            {
                pYear = year;
                pMonth = month;
            }
            pDay = day + (int)Math.Floor(totalTime / Constants.MillisecondPerDay);
            // A negative time borrows whole days, so the fields below stay within their day.
            totalTime -= (pDay - day) * (double)Constants.MillisecondPerDay;
            // After the borrow totalTime lies between 0 and just under 86400000, so each cast
            // truncates a non-negative quotient.
            pHour = (int)((totalTime % Constants.MillisecondPerDay) / Constants.MillisecondPerHour);
            pMinute = (int)((totalTime % Constants.MillisecondPerDay % Constants.MillisecondPerHour) /
                Constants.MillisecondPerMinute);
            pSecond = (int)((totalTime % Constants.MillisecondPerDay % Constants.MillisecondPerHour %
                Constants.MillisecondPerMinute) / Constants.MillisecondPerSecond);
            pMillisecond = (int)((totalTime % Constants.MillisecondPerDay % Constants.MillisecondPerHour %
                Constants.MillisecondPerMinute % Constants.MillisecondPerSecond));
            #endregion
        }
    }
}
