/*
 * Holds a Jalali date and time of day with derived values: the weekday and the weekday of month 1
 * day 1, each in two enum forms, plus a leap flag, a cumulative month table and day of year.
 * Constructors carry months above 12 into the year and time overflow into the day, then ask a
 * DateConvertor for the derived values; the DateTime constructor converts through a GregorianDate
 * instead. Each Add method winds the raw fields with Wind and hands them to
 * DateConvertor.SetNewJalali. That call goes through a Julian day and a Gregorian date and back,
 * so days past a month's end roll forward into a new returned value.
 */
using System;

namespace Lannenix.Globalization
{
    public struct JalaliDate
    {
        #region Private Properties
        private int pYear;
        private int pMonth;
        private int pDay;
        private int pHour;
        private int pMinute;
        private int pSecond;
        private int pMillisecond;
        private int pDayOfYear;
        private bool pIsLeapYear;
        /// <summary>
        /// Cumulative day counts: months 1 to 6 have 31 days, months 7 to 11 have 30, and month 12
        /// has 30 in a leap year and 29 otherwise, so entry 6 is 186 and entry 12 is the year
        /// length.
        /// </summary>
        private int[] pDaysToMonth;
        /// <summary>
        /// Every write sets the Fa field to the same integer as the En field, cast to the other
        /// enum.
        /// </summary>
        private JalaliEnWeekdays pDayOfWeekEn;
        /// <summary>
        /// Weekday of month 1, day 1 of pYear, kept as the same integer in both enum forms;
        /// GetFirstDayOfMonth counts from the Fa one.
        /// </summary>
        private JalaliEnWeekdays pFirstDayOfYearEn;
        private JalaliFaWeekdays pDayOfWeekFa;
        private JalaliFaWeekdays pFirstDayOfYearFa;
        /// <summary>
        /// Copies of this struct share this converter object; the Add methods pass their wound
        /// fields to it.
        /// </summary>
        private DateConvertor dConvertor;
        #endregion

        public JalaliDate(int year, int month, int day,
            int hour, int minute, int second, int millisecond)
        {
            //correct wrong arguments
            int totalTime = hour * Constants.MillisecondPerHour +
                minute * Constants.MillisecondPerMinute +
                second * Constants.MillisecondPerSecond + millisecond;
            // Same carry as in the Gregorian constructor: month 25 gives two extra years and month
            // 24 % 12 + 1 = 1, and months of 0 or below are left as given.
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
            // Time overflow carries into the day by integer division, so hour 48 adds 2 days and
            // leaves hour 0; the day is not checked against the month's length.
            pDay = day + totalTime / Constants.MillisecondPerDay;
            pHour = (totalTime % Constants.MillisecondPerDay) / Constants.MillisecondPerHour;
            pMinute = (totalTime % Constants.MillisecondPerDay % Constants.MillisecondPerHour) /
                Constants.MillisecondPerMinute;
            pSecond = (totalTime % Constants.MillisecondPerDay % Constants.MillisecondPerHour %
                Constants.MillisecondPerMinute) / Constants.MillisecondPerSecond;
            pMillisecond = (totalTime % Constants.MillisecondPerDay % Constants.MillisecondPerHour %
                Constants.MillisecondPerMinute % Constants.MillisecondPerSecond);

            this.dConvertor = new DateConvertor();
            // Weekday and year data use the carried year, month and day, as in the Gregorian
            // constructor.
            pDayOfWeekEn = dConvertor.GetJalaliWeekday(pYear, pMonth, pDay);
            pDayOfWeekFa = (JalaliFaWeekdays)pDayOfWeekEn;
            // PersianFirstDayOfYear turns month 1, day 1 of pYear into a Gregorian date and back
            // into a Julian day in local variables, so the converter's stored dates from the
            // weekday call above stay as they are.
            pFirstDayOfYearEn = dConvertor.PersianFirstDayOfYear(pYear);
            pFirstDayOfYearFa = (JalaliFaWeekdays)pFirstDayOfYearEn;
            // Uses the 2820-year rule in DateConvertor.IsLeapYear: 1399 gives (1399 + 38) % 2820 %
            // 128 = 29, and 29 % 4 == 1, so 1399 is a leap year; 1400 gives 30, which reduces to
            // 1, so 1400 is common.
            pIsLeapYear = dConvertor.IsLeapYear(pYear, true);
            // Only the last entry differs between the two tables, since only month 12 changes
            // length.
            if (pIsLeapYear)
                pDaysToMonth = new int[] { 0, 31, 62, 93, 124, 155, 186, 216,
                    246, 276, 306, 336, 366 };
            else
                pDaysToMonth = new int[] { 0, 31, 62, 93, 124, 155, 186, 216,
                    246, 276, 306, 336, 365 };
            // Needs pMonth between 1 and 12, otherwise the index throws.
            pDayOfYear = pDaysToMonth[pMonth - 1] + pDay; 
        }

        /// <summary>
        /// The milliseconds are read from the clock at the call, so two values made with equal
        /// arguments can differ in MilliSecond.
        /// </summary>
        public JalaliDate(int year, int month, int day,
            int hour, int minute, int second)
            : this(year, month, day, hour, minute, second, DateTime.Now.Millisecond)
        { }

        public JalaliDate(int year, int month, int day)
            // One clock reading: the milliseconds of the day carry into hour, minute and second.
            : this(year, month, day, 0, 0, 0, (int)DateTime.Now.TimeOfDay.TotalMilliseconds)
        { }
        /// <summary>
        /// Sets Jalali attributes by Microsoft .Net DateTime
        /// </summary>
        /// <param name="date">DateTime</param>
        public JalaliDate(DateTime date)
        {
            // Goes through a Gregorian struct and replaces this whole value with the converter's
            // Jalali result, which keeps the time of day of the DateTime.
            GregorianDate gDate = new GregorianDate(date);
            this.dConvertor = new DateConvertor();
            // In a struct constructor, assigning to this replaces every field at once, which also
            // meets the rule that all fields be assigned.
            this = this.dConvertor.ConvertFrom(ref gDate);
        }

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
        public JalaliEnWeekdays DayOfWeekEn
        {
            get { return pDayOfWeekEn; }
        }
        public JalaliFaWeekdays DayOfWeekFa
        {
            get { return pDayOfWeekFa; }
        }
        public JalaliEnWeekdays FirstDayOfYearEn
        {
            get { return pFirstDayOfYearEn; }
        }
        public JalaliFaWeekdays FirstDayOfYearFa
        {
            get { return pFirstDayOfYearFa; }
        }
        public int DayOfYear
        {
            get { return pDayOfYear; }
        }
        #endregion

        #region Adding
        /// <summary>
        /// SetNewJalali turns the wound fields into a Julian day, then into a Gregorian date and
        /// back into Jalali. The returned value is therefore normalized, with weekday, first
        /// weekday, leap flag and day of year recomputed, and its time comes through the
        /// converter's Gregorian date. This value keeps the wound fields, so callers use the
        /// returned one.
        /// </summary>
        public JalaliDate AddMillisecond(int value)
        {
            Wind(pYear, pMonth, pDay, pHour, pMinute, pSecond, pMillisecond + value);
            return this.dConvertor.SetNewJalali(
                pYear, pMonth, pDay, pHour, pMinute, pSecond, pMillisecond);
        }

        public JalaliDate AddSecond(int value)
        {
            Wind(pYear, pMonth, pDay, pHour, pMinute, pSecond + value, pMillisecond);
            return this.dConvertor.SetNewJalali(
                pYear, pMonth, pDay, pHour, pMinute, pSecond, pMillisecond);
        }

        public JalaliDate AddMinute(int value)
        {
            Wind(pYear, pMonth, pDay, pHour, pMinute + value, pSecond, pMillisecond);
            return this.dConvertor.SetNewJalali(
                pYear, pMonth, pDay, pHour, pMinute, pSecond, pMillisecond);
        }

        public JalaliDate AddHour(int value)
        {
            Wind(pYear, pMonth, pDay, pHour + value, pMinute, pSecond, pMillisecond);
            return this.dConvertor.SetNewJalali(
                pYear, pMonth, pDay, pHour, pMinute, pSecond, pMillisecond);
        }

        public JalaliDate AddDays(int value)
        {
            // A day past the year's end rolls into the next year: in leap year 1399, 1399-12-30
            // plus 1 is passed as 1399-12-31, whose Julian day is that of 1400-01-01.
            Wind(pYear, pMonth, pDay + value, pHour, pMinute, pSecond, pMillisecond);
            return this.dConvertor.SetNewJalali(
                pYear, pMonth, pDay, pHour, pMinute, pSecond, pMillisecond);
        }

        public JalaliDate AddWeeks(int value)
        {
            Wind(pYear, pMonth, pDay + value * 7, pHour, pMinute, pSecond, pMillisecond);
            return this.dConvertor.SetNewJalali(
                 pYear, pMonth, pDay, pHour, pMinute, pSecond, pMillisecond);
        }

        public JalaliDate AddMonths(int value)
        {
            // The day is kept, so 1399-06-31 plus one month is 1399-07-31; month 7 has 30 days,
            // and the result is 1399-08-01.
            Wind(pYear, pMonth + value, pDay, pHour, pMinute, pSecond, pMillisecond);
            return this.dConvertor.SetNewJalali(
                 pYear, pMonth, pDay, pHour, pMinute, pSecond, pMillisecond);
        }

        public JalaliDate AddYears(int value)
        {
            // 1399-12-30 plus one year is 1400-12-30; 1400 is a common year, so the result is
            // 1401-01-01.
            Wind(pYear + value, pMonth, pDay, pHour, pMinute, pSecond, pMillisecond);
            return this.dConvertor.SetNewJalali(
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
        /// Gets Jalali English month name
        /// </summary>
        /// <param name="month">Month Number</param>
        /// <returns>a month name as string</returns>
        public JalaliEnMonths GetEnMonthName(int month)
        {
            // Month 1 maps to enum value 0, cast with no range check; GetFaMonthName uses the same
            // numbering.
            return (JalaliEnMonths)(month - 1);
        }

        /// <summary>
        /// Gets Jalali Farsi month name
        /// </summary>
        /// <param name="month">Month Number</param>
        /// <returns>a month name as string</returns>
        public JalaliFaMonths GetFaMonthName(int month)
        {
            return (JalaliFaMonths)(month - 1);
        }


        /// <summary>
        /// Gets first day of a month
        /// </summary>
        /// <param name="month"></param>
        /// <returns></returns>
        public JalaliFaWeekdays GetFirstDayOfMonth(int month)
        {
            // Counts from the weekday of month 1, day 1: month 7 starts on day 187, and 186 % 7 =
            // 4, so it falls four weekdays after the first day of the year. Uses this value's
            // table, and month must be 1 to 12.
            int day = pDaysToMonth[month - 1] + 1;
            return (JalaliFaWeekdays)((day - 1 + (int)pFirstDayOfYearFa) % 7);
        }

        /// <summary>
        /// Get Number of days to specific month
        /// </summary>
        /// <param name="year">Year</param>
        /// <param name="month">Month</param>
        /// <returns>Number of Days</returns>
        public int GetDaysToMonth(int year, int month)
        {
            int[] daysToMonth;
            // Length of one month of any year: month 12 gives 366 - 336 = 30 in the leap year 1399
            // and 365 - 336 = 29 in 1400.
            if (new DateConvertor().IsLeapYear(year, true))
                daysToMonth = new int[] { 0, 31, 62, 93, 124, 155, 186, 216,
                    246, 276, 306, 336, 366 };
            else
                daysToMonth = new int[] { 0, 31, 62, 93, 124, 155, 186, 216,
                    246, 276, 306, 336, 365 };
            return daysToMonth[month] - daysToMonth[month - 1];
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
            // Month and day are padded as in the Gregorian form: 1399-01-05 gives 1399/01/05 with
            // '/' and 13990105 with the null character, which ToInteger parses to the int
            // 13990105.
            if (pMonth.ToString().Length < 2)
                month = "0" + pMonth.ToString();
            else
                month = pMonth.ToString();
            if (pDay.ToString().Length < 2)
                day = "0" + pDay.ToString();
            else
                day = pDay.ToString();
            #endregion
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
            return int.Parse(ToString());
        }

        #region Setters
        public void SetLeapYear(bool leap)
        {
            // Must run after SetDateTime, since it recomputes pDayOfYear from the current month
            // and day: month 7, day 1 gives 186 + 1 = 187.
            this.pIsLeapYear = leap;
            if (leap)
                this.pDaysToMonth = new int[] { 0, 31, 62, 93, 124, 155, 186, 216,
                    246, 276, 306, 336, 366 };
            else
                this.pDaysToMonth = new int[] { 0, 31, 62, 93, 124, 155, 186, 216,
                    246, 276, 306, 336, 365};
            this.pDayOfYear = pDaysToMonth[pMonth - 1] + pDay; 
        }

        public void SetDayOfWeek(JalaliEnWeekdays wDay)
        {
            // Both weekday forms get the same integer, so DayOfWeekEn and DayOfWeekFa stay in
            // step.
            this.pDayOfWeekEn = wDay;
            this.pDayOfWeekFa = (JalaliFaWeekdays)wDay;
        }

        public void SetFirstDayOfYear(JalaliEnWeekdays wDay)
        {
            // Keeps both first-weekday forms on the same integer; GetFirstDayOfMonth reads the Fa
            // one.
            this.pFirstDayOfYearEn = wDay;
            this.pFirstDayOfYearFa = (JalaliFaWeekdays)wDay;
        }

        /// <summary>
        /// Writes only the date; the converter's GetJalaliWeekday calls it and then derives the
        /// weekday from these fields.
        /// </summary>
        public void SetDate(int year, int month, int day)
        {
            this.pYear = year;
            this.pMonth = month;
            this.pDay = day;
        }

        /// <summary>
        /// Assigns the fields as given, with no carrying; the converter passes the time of its
        /// Gregorian date here when it builds a Jalali result.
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
                // Month -1 gives floor(-2 / 12) = -1, so the year drops by one and the month
                // becomes -1 + 12 = 11.
                pYear = year + (int)Math.Floor((month - 1) / 12d);
                pMonth = month - (pYear - year) * 12;
            }
            else
            {
                pYear = year;
                pMonth = month;
            }
            // Floor division: 90000000 ms adds one day, while -1 ms takes one away and, after the
            // borrow, leaves 86399999 ms, which is 23:59:59.999.
            pDay = day + (int)Math.Floor(totalTime / Constants.MillisecondPerDay);
            // A negative time borrows whole days, so the fields below stay within their day.
            totalTime -= (pDay - day) * (double)Constants.MillisecondPerDay;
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
