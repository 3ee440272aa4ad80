using System;

namespace Lannenix.Globalization
{
    /// <summary>
    /// Convert Each one To Other an Vise Versa
    /// </summary>
    public sealed class DateConvertor
    {
        private double julianDay;
        private GregorianDate gDate;
        private JalaliDate jDate;

        public DateConvertor()
        {

        }

        /// <summary>
        /// Calculates correct mod (not remainder mod) 
        /// </summary>
        /// <param name="a">number which mod should be calculated</param>
        /// <param name="b">module</param>
        /// <returns>a mod b</returns>
        private double mod(double a, double b)
        {
            // Floored modulo, so the result takes the sign of b, e.g. mod(-7, 3) = -7 - 3 *
            // floor(-2.33) = 2, where % would give -1. The 2820-year cycle math relies on this for
            // years before the cycle base.
            return a - b * Math.Floor(a / b);
        }

        /// <summary>
        /// Calculates the julian day from a given date
        /// </summary>
        /// <param name="year">Year</param>
        /// <param name="mon">Month</param>
        /// <param name="day">Day</param>
        /// <returns>Julian day</returns>
        private double gregorian_to_jd(int year, int mon, int day)
        {
            // Returns a Julian day ending in .5, because Julian days start at noon. For example,
            // 2000-01-01 gives 2451544.5.
            double century, centuryCorrection;
            double countedMonth = mon;
            double countedYear = year;
            // January and February count as months 13 and 14 of the previous year, so the leap day
            // falls at the end of the counted year and the 30.6001 month term stays linear.
            if (countedMonth <= 2)
            {
                countedYear -= 1;
                countedMonth += 12;
            }
            /* For dates in the Gregorian calendar:
				GREGORIAN_EPOCH is 1721425.5 */
            if (year < 1582 || (year == 1582 && (mon < 9 || (mon == 9 && day < 5))))
                centuryCorrection = 0;
            else
            {
                // Gregorian century correction. For 2000-01-01, countedYear = 1999, century = 19
                // and the correction is 2 - 19 + 4 = -13. Dates before the cutoff above stay Julian
                // with a correction of 0.
                century = Math.Floor(countedYear / 100d);
                centuryCorrection = 2 - century + Math.Floor(century / 4);
            }
            return Math.Floor(365.25 * (countedYear + 4716)) +
                    Math.Floor(30.6001 * (countedMonth + 1)) + day + centuryCorrection - 1524.5;
        }

        /// <summary>
        /// Calculates WeekDay
        /// </summary>
        /// <param name="j">JulianDay</param>
        /// <returns>a double number</returns>
        private double jwday(double j)
        {
            // Adding 1.5 moves from noon-based Julian days to whole civil days. For example,
            // 2451544.5 gives floor(2451546) % 7 = 6 for 2000-01-01. Correct only for non-negative
            // Julian days, since % keeps the sign.
            return Math.Floor(j + 1.5) % 7;
        }

        /// <summary>
        /// Julian Day From Persian Date
        /// </summary>
        /// <param name="year">year</param>
        /// <param name="month">month</param>
        /// <param name="day">day</param>
        /// <returns></returns>
        private double persian_to_jd(int year, int month, int day)
        {
            /* This is an intermediate variable. Epoch is the (not necessarily
				astronomical) Julian day number of the sunset at the beginning
				of the day of the first day of the year (i.e. the evening of the
				last day of the previous year). As (for example) the next
				vernal equinox (Farvardin 001 of the following year) occurs
				later in that same Gregorian day, the Julian day number
				corresponding to the next Vernal Equinox are not integer
				numbers. */
            double epBase = year - (year >= 0 ? 474 : 473);
            // Brings the year into the 2820-year cycle that starts at 474. For years before 474,
            // mod wraps backwards and the floor(epBase / 2820) term below subtracts whole cycles of
            // 1029983 days.
            double epYear = 474 + mod(epBase, 2820);
            // Months 1 to 7 have 31 days and later months 30. Month 8 starts after 7 * 30 + 6 =
            // 216 days, which matches the 216 in the Jalali DaysToMonth table.
            return day +
                    (month <= 7 ? (month - 1) * 31 : (month - 1) * 30 + 6) +
                    Math.Floor((epYear * 682 - 110) / 2816d) +
                    (epYear - 1) * 365 +
                    Math.Floor(epBase / 2820d) * 1029983 +
                    (Constants.PERSIAN_EPOCH - 1);
        }

        /// <summary>
        /// Calculates Gregorian Date From jd
        /// </summary>
        /// <param name="td">Julian Day</param>
        private void jd_to_gregorian(double td)
        {
            // Shifts from noon-based to midnight-based days. dayFraction keeps the fraction of the
            // day, which is added back into the day number.
            td += 0.5;
            double wholeDay = Math.Floor(td);
            double dayFraction = td - wholeDay;
            double correctedDay;
            // Julian day 2299161 is the Gregorian changeover. Days before it skip the century
            // correction.
            if (wholeDay < 2299161)
                correctedDay = wholeDay;
            else
            {
                double centuries = Math.Floor((wholeDay - 1867216.25) / 36524.25);
                correctedDay = wholeDay + 1 + centuries - Math.Floor(centuries / 4);
            }
            double shiftedDay = correctedDay + 1524;
            double yearCount = Math.Floor((shiftedDay - 122.1) / 365.25);
            double yearDays = Math.Floor(365.25 * yearCount);
            double monthCount = Math.Floor((shiftedDay - yearDays) / 30.6001);
            // Turns the 4-to-15 March-based month back into 1 to 12. Months 1 and 2 belong to the
            // next year, which is why the year offset is 4715 rather than 4716.
            double monthNumber = Math.Floor(monthCount < 14 ? monthCount - 1 : monthCount - 13);
            int year = (int)Math.Floor(monthNumber > 2 ? yearCount - 4716 : yearCount - 4715);
            int month = (int)monthNumber;
            int day = (int)Math.Floor(shiftedDay - yearDays - Math.Floor(30.6001 * monthCount) + dayFraction);
            // Only the date changes. Hour, minute, second and millisecond keep their current
            // values in gDate.
            this.gDate.SetDateTime(year, month, day, this.gDate.Hour, this.gDate.Minute, this.gDate.Second, this.gDate.MilliSecond);
        }

        /// <summary>
        /// Calculate Persian Date From Julian
        /// </summary>
        /// <param name="jd"></param>
        private void jd_to_persian(ref double jd)
        {
            // Normalises the input to the .5 start of its day. It is passed by ref, so the
            // caller's variable changes too.
            jd = Math.Floor(jd) + 0.5;
            int year, month, day;
            double epochDays = jd - persian_to_jd(475, 1, 1);
            double cycle = Math.Floor(epochDays / 1029983.0d);
            double cycleDay = mod(epochDays, 1029983.0d);
            double cycleYear;
            // The last day of a 1029983-day cycle maps to year 2820 of that cycle. The general
            // formula would otherwise give a year one cycle too far.
            if (cycleDay == 1029982)
                cycleYear = 2820;
            else
            {
                /* The year is divided into five "years" of 128 years
					(l. 1) followed by four of 130 years (l. 2). The 128-year
					period is based on 128 Julian years of 365.25 days each. The
					130-year period is based on 52 leap years followed by 78
					common years. The regulation occuring in 2820-year cycles
					(that is, every 33rd 128-year period) is not utilized until
					AP 2346. These years (AP 2346, 2474, 2602, 2730) are longer
					by seven days than the other years in their cycles. */
                double yearsOf366 = Math.Floor(cycleDay / 366.0d);
                double dayOf366 = mod(cycleDay, 366);
                cycleYear = Math.Floor((2134 * yearsOf366 + 2816 * dayOf366 + 2815.0d) / 1028522.0d) +
                    yearsOf366 + 1;
            }

            // There is no year 0, so a result of 0 or below is moved one further back.
            year = (int)(cycleYear + 2820 * cycle) + 474;
            if (year <= 0)
                year -= 1;
            double dayOfYear = jd - persian_to_jd(year, 1, 1) + 1;
            // Day 186 is the last day of the six 31-day months (6 * 31). Later days are counted in
            // 30-day months after removing those 6 extra days.
            if (dayOfYear <= 186)
                month = (int)Math.Ceiling(dayOfYear / 31.0);
            else
                month = (int)Math.Ceiling(((dayOfYear - 6.0) / 30.0));
            day = (int)(jd - persian_to_jd(year, month, 1)) + 1;
            // The time of day is the one of the Gregorian date that was converted.
            this.jDate.SetDateTime(year, month, day, this.gDate.Hour, this.gDate.Minute, this.gDate.Second, this.gDate.MilliSecond);
        }

        /// <summary>
        /// Update Gregorian Date
        /// </summary>
        private void updateFromGregorian()
        {
            // Reads only the date part of gDate. Both the weekday and the Jalali date come from
            // this same Julian day, so the two calendars stay in step.
            double j = this.gregorian_to_jd(this.gDate.Year, this.gDate.Month, this.gDate.Day);
            this.julianDay = j;
            int wDay = (int)jwday(j);
            this.gDate.SetDayOfWeek((GregorianWeekdays)wDay);
            // j is passed by ref and normalised in place, but julianDay has already stored the
            // unnormalised value.
            jd_to_persian(ref j);
            this.jDate.SetDayOfWeek((JalaliEnWeekdays)wDay);
        }

        /// <summary>
        /// calculates gregorian from jd
        /// </summary>
        private void calcJulian()
        {
            // Rebuilds gDate from julianDay and then runs back through updateFromGregorian. Day
            // overflow such as 31 February is therefore normalised to a real date.
            this.jd_to_gregorian(this.julianDay);
            this.updateFromGregorian();
        }

        /// <summary>
        /// Set jd to gregorian and persian date
        /// </summary>
        /// <param name="j">julian day</param>
        private void setJulian(double j)
        {
            this.julianDay = j;
            this.calcJulian();
        }

        /// <summary>
        /// Converts Gregorian to Jalali
        /// </summary>
        /// <param name="date">Gregorian Date</param>
        /// <returns>Jalali Date</returns>
        public JalaliDate ConvertFrom(DateTime date)
        {
            // The time on the result is the one of the DateTime, handed on through gDate.
            this.gDate.SetDateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second, date.Millisecond);
            var j = this.gregorian_to_jd(date.Year, date.Month, date.Day);
            this.julianDay = j;
            this.jd_to_persian(ref j);
            // Uses the normalised j from jd_to_persian, which at that point ends in .5, like a
            // direct gregorian_to_jd result.
            int wDay = (int)jwday(j);
            this.jDate.SetDayOfWeek((JalaliEnWeekdays)wDay);
            this.jDate.SetFirstDayOfYear(PersianFirstDayOfYear(this.jDate.Year));
            this.jDate.SetLeapYear(this.IsLeapYear(this.jDate.Year, true));
            return this.jDate;
        }

        /// <summary>
        /// Converts Gregorian to Jalali
        /// </summary>
        /// <param name="date">Gregorian date</param>
        /// <returns>Jalali date</returns>
        public JalaliDate ConvertFrom(ref GregorianDate date)
        {
            // GregorianDate is a struct, so this copies it. The caller sees the updated weekday
            // and leap year fields only through the ref write-back below.
            this.gDate = date;
            this.updateFromGregorian();
            this.jDate.SetFirstDayOfYear(PersianFirstDayOfYear(this.jDate.Year));
            this.jDate.SetLeapYear(this.IsLeapYear(this.jDate.Year, true));
            // First day of year is set before leap year because SetLeapYear also recomputes
            // DayOfYear from the now-normalised month and day.
            this.gDate.SetFirstDayOfYear(GregorianFirstDayOfYear(this.gDate.Year));
            this.gDate.SetLeapYear(this.IsLeapYear(this.gDate.Year, false));
            date = gDate;
            return this.jDate;
        }

        /// <summary>
        /// Converts Jalali to Gregorian
        /// </summary>
        /// <param name="date">Jalali date</param>
        /// <returns>Gregorian date</returns>
        public GregorianDate ConvertFrom(ref JalaliDate date)
        {
            this.jDate = date;
            // Overwrites gDate entirely with the converted date and the time of the given date.
            this.gDate.SetDateTime(this.gDate.Year, this.gDate.Month, this.gDate.Day, date.Hour, date.Minute, date.Second, date.MilliSecond);
            this.setJulian(this.persian_to_jd(this.jDate.Year, this.jDate.Month,
                this.jDate.Day));
            this.jDate.SetFirstDayOfYear(PersianFirstDayOfYear(this.jDate.Year));
            this.jDate.SetLeapYear(this.IsLeapYear(this.jDate.Year, true));
            this.gDate.SetFirstDayOfYear(GregorianFirstDayOfYear(this.gDate.Year));
            this.gDate.SetLeapYear(this.IsLeapYear(this.gDate.Year, false));
            date = this.jDate;
            return this.gDate;
        }

        /// <summary>
        /// Sets new gregorian value
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        /// <param name="hour"></param>
        /// <param name="minute"></param>
        /// <param name="second"></param>
        /// <param name="millisecond"></param>
        /// <returns>new Gregorian date</returns>
        public GregorianDate SetNewGregorian(int year, int month, int day,
            int hour, int minute, int second, int millisecond)
        {
            this.gDate.SetDateTime(year, month, day, hour, minute, second, millisecond);
            // The Julian round trip normalises overflowing day values, e.g. day 32 of January
            // becomes 1 February. Leap year and DaysToMonth are refreshed after that.
            this.setJulian(this.gregorian_to_jd(year, month, day));
            this.gDate.SetFirstDayOfYear(GregorianFirstDayOfYear(this.gDate.Year));
            this.gDate.SetLeapYear(this.IsLeapYear(this.gDate.Year, false));
            this.jDate.SetFirstDayOfYear(PersianFirstDayOfYear(this.jDate.Year));
            this.jDate.SetLeapYear(this.IsLeapYear(this.jDate.Year, true));
            return this.gDate;
        }

        /// <summary>
        /// Sets new jalali value
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        /// <param name="hour"></param>
        /// <param name="minute"></param>
        /// <param name="second"></param>
        /// <param name="millisecond"></param>
        /// <returns>new JAlali Date</returns>
        public JalaliDate SetNewJalali(int year, int month, int day,
            int hour, int minute, int second, int millisecond)
        {
            jDate.SetDateTime(year, month, day, hour, minute, second, millisecond);
            this.gDate.SetDateTime(this.gDate.Year, this.gDate.Month, this.gDate.Day, hour, minute, second, millisecond);
            // Jalali day overflow is normalised the same way, through the Julian day and back.
            this.setJulian(this.persian_to_jd(
                year, month, day));
            this.jDate.SetFirstDayOfYear(PersianFirstDayOfYear(this.jDate.Year));
            this.jDate.SetLeapYear(this.IsLeapYear(this.jDate.Year, true));
            this.gDate.SetFirstDayOfYear(GregorianFirstDayOfYear(this.gDate.Year));
            this.gDate.SetLeapYear(this.IsLeapYear(this.gDate.Year, false));
            return this.jDate;
        }

        /// <summary>
        /// Translates Jalali to Gregorian
        /// </summary>
        /// <param name="jalaliDate">a jalali date</param>
        /// <returns>an int array, Gregorian date</returns>
        public int[] SetFromJalali(int[] jalaliDate)
        {
            // Expects at least three elements in year, month, day order, otherwise the indexing
            // throws. Returns a new year, month, day array.
            this.setJulian(this.persian_to_jd(
                jalaliDate[0], jalaliDate[1], jalaliDate[2]));
            int[] gregorianDate = new int[3];
            gregorianDate[0] = this.gDate.Year;
            gregorianDate[1] = this.gDate.Month;
            gregorianDate[2] = this.gDate.Day;
            return gregorianDate;
        }

        /// <summary>
        /// Compares two gregorian date
        /// </summary>
        /// <param name="baseDate">comparing date</param>
        /// <param name="newDate">the date to compare with</param>
        /// <param name="absolute">if absolute, regardless is given dates what order, returns days from base</param>
        /// <returns></returns>
        public double CompareDate(GregorianDate baseDate, GregorianDate newDate, bool absolute)
        {
            double b = this.gregorian_to_jd(baseDate.Year, baseDate.Month, baseDate.Day);
            double n = this.gregorian_to_jd(newDate.Year, newDate.Month, newDate.Day);
            // Whole-day difference in Julian days, positive when newDate is later. The time of day
            // is ignored.
            return absolute ? Math.Abs((n - b)) : (n - b);
        }

        /// <summary>
        /// Compares two Jalali date
        /// </summary>
        /// <param name="baseDate">comparing date</param>
        /// <param name="newDate">the date to compare with</param>
        /// <param name="absolute">if absolute, regardless is given dates what order, returns days from base</param>
        /// <returns></returns>
        public double CompareDate(JalaliDate baseDate, JalaliDate newDate, bool absolute)
        {
            double b = this.persian_to_jd(baseDate.Year, baseDate.Month, baseDate.Day);
            double n = this.persian_to_jd(newDate.Year, newDate.Month, newDate.Day);
            // Same difference computed from the Jalali side. For the same two days, both overloads
            // return the same number.
            return absolute ? Math.Abs((n - b)) : (n - b);
        }

        /// <summary>
        /// Calculates weekday of a jalali date
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        /// <returns></returns>
        internal JalaliEnWeekdays GetJalaliWeekday(int year, int month, int day)
        {
            this.jDate.SetDate(year, month, day);
            this.setJulian(this.persian_to_jd(jDate.Year, jDate.Month, jDate.Day));
            // Returns the weekday of the normalised date, since setJulian recomputes jDate.
            return this.jDate.DayOfWeekEn;
        }

        /// <summary>
        /// Calculates weekday of a gregorian date
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        /// <returns></returns>
        internal GregorianWeekdays GetGregorianWeekday(int year, int month, int day)
        {
            this.gDate.SetDate(year, month, day);
            this.updateFromGregorian();
            return this.gDate.DayOfWeek;
        }

        /// <summary>
        /// Calculates first day of a jalali year
        /// </summary>
        /// <param name="year"></param>
        /// <returns></returns>
        internal JalaliEnWeekdays PersianFirstDayOfYear(int year)
        {
            // Repeats persian_to_jd for Farvardin 1, then converts to a Gregorian date and back to
            // a Julian day to get its weekday.
            double epBase = year - (year >= 0 ? 474 : 473);
            double epYear = 474 + mod(epBase, 2820);
            double td = 1 + Math.Floor((epYear * 682 - 110) / 2816d) +
                     (epYear - 1) * 365 +
                     Math.Floor(epBase / 2820d) * 1029983 +
                     (Constants.PERSIAN_EPOCH - 1);
            #region Gregorian
            // Same steps as jd_to_gregorian, but written into local variables so the converter's
            // fields stay unchanged.
            td += 0.5;
            double wholeDay = Math.Floor(td);
            double dayFraction = td - wholeDay;
            double correctedDay;
            if (wholeDay < 2299161)
                correctedDay = wholeDay;
            else
            {
                double centuries = Math.Floor((wholeDay - 1867216.25) / 36524.25);
                correctedDay = wholeDay + 1 + centuries - Math.Floor(centuries / 4);
            }
            double shiftedDay = correctedDay + 1524;
            double yearCount = Math.Floor((shiftedDay - 122.1) / 365.25);
            double yearDays = Math.Floor(365.25 * yearCount);
            double monthCount = Math.Floor((shiftedDay - yearDays) / 30.6001);
            double monthNumber = Math.Floor(monthCount < 14 ? monthCount - 1 : monthCount - 13);
            year = (int)Math.Floor(monthNumber > 2 ? yearCount - 4716 : yearCount - 4715);
            int month = (int)monthNumber;
            int day = (int)Math.Floor(shiftedDay - yearDays - Math.Floor(30.6001 * monthCount) + dayFraction);
            #endregion

            // The month and year are adjusted the same way as in gregorian_to_jd.
            double countedMonth = month;
            double countedYear = year;
            if (countedMonth <= 2)
            {
                countedYear -= 1;
                countedMonth += 12;
            }
            /* For dates in the Gregorian calendar:
				GREGORIAN_EPOCH is 1721425.5 */
            double centuryCorrection;
            if (year < 1582 || (year == 1582 && (month < 9 || (month == 9 && day < 5))))
                centuryCorrection = 0;
            else
            {
                double century = Math.Floor(countedYear / 100d);
                centuryCorrection = 2 - century + Math.Floor(century / 4);
            }
            double jd = Math.Floor(365.25 * (countedYear + 4716)) +
                    Math.Floor(30.6001 * (countedMonth + 1)) + day + centuryCorrection - 1524.5;
            // Same weekday formula as jwday, cast to the Jalali weekday enum with the same
            // numbering.
            return (JalaliEnWeekdays)(int)(Math.Floor(jd + 1.5) % 7);
        }

        /// <summary>
        /// Calculates first day of a gregorian year
        /// </summary>
        /// <param name="year"></param>
        /// <returns></returns>
        internal GregorianWeekdays GregorianFirstDayOfYear(int year)
        {
            // Month 1 always takes the Jan/Feb branch, so the year is decreased and the month
            // becomes 13 without a test.
            int month = 1;
            int day = 1;
            //Gregorian To Julian
            double countedMonth = month;
            double countedYear = year;
            countedYear -= 1;
            countedMonth += 12;
            /* For dates in the Gregorian calendar:
				GREGORIAN_EPOCH is 1721425.5 */
            double centuryCorrection;
            if (year < 1582 || (year == 1582 && (month < 9 || (month == 9 && day < 5))))
                centuryCorrection = 0;
            else
            {
                double century = Math.Floor(countedYear / 100);
                centuryCorrection = 2 - century + Math.Floor(century / 4);
            }
            // Julian day of 1 January of the given year. Its weekday uses the same numbering as
            // jwday.
            double jd = Math.Floor(365.25 * (countedYear + 4716)) +
                    Math.Floor(30.6001 * (countedMonth + 1)) + day + centuryCorrection - 1524.5;

            return (GregorianWeekdays)(int)(Math.Floor(jd + 1.5) % 7);
        }

        /// <summary>
        /// Calculates if a year is leapYear
        /// </summary>
        /// <param name="year"></param>
        /// <param name="isJalali">if isn't jalali calc gregorian</param>
        /// <returns></returns>
        internal bool IsLeapYear(int year, bool isJalali)
        {
            if (isJalali)
            {
                // Leap test within the 2820-year cycle. Adding 38 lines the year up with the
                // cycle's 128-year subcycles.
                int cycleYear = ((year + 38) % 2820);
                //2346, 2474, 2602, and 2730 over each 2820-year cycle
                int subcycleYear = cycleYear % 128;
                if (subcycleYear == 0)
                    return true;
                // After the first 29 years, the rest of each subcycle repeats in 33-year blocks.
                // Remainders of 5, 9, 13 and so on are leap, but 1 is not.
                if (subcycleYear > 29)
                    subcycleYear -= 29;
                while (subcycleYear > 33) subcycleYear -= 33;
                if (subcycleYear > 1 && subcycleYear % 4 == 1)
                    return true;
                return false;
            }
            else
            {
                // Gregorian rule: 1900 is not a leap year, but 2000 and 2024 are.
                if (year % 100 == 0)
                {
                    if (year % 400 == 0)
                        return true;
                    return false;
                }
                if (year % 4 == 0)
                    return true;
                return false;
            }
        }
    }
}
