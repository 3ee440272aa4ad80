/*
 * Exercises the Gregorian and Jalali date types and DateConvertor: conversion both ways, calendar
 * facts such as weekday, leap year and day of year, and normalising months, days and hours that
 * overflow. Arithmetic methods return new dates, so calls are chained. TimeSpan readings are
 * checked against DateTime clocks with a one-minute tolerance. Two sweeps compare the Gregorian
 * rules with System.DateTime and the Jalali rules with the converter over several centuries.
 */
using System;
using Xunit;

namespace Lannenix.Globalization.Tests
{
    public class GlobalizationTests
    {
        [Fact]
        public void GregorianConvertsToJalali()
        {
            // The DateTime overload keeps the time of day, and 1979-02-11 was a Sunday, which the
            // weekday enum calls Yekshanbeh.
            JalaliDate j = new DateConvertor().ConvertFrom(new DateTime(1979, 2, 11, 9, 30, 0));
            Assert.Equal("1357/11/22", j.ToString('/'));
            Assert.Equal(new[] { 9, 30 }, new[] { j.Hour, j.Minute });
            Assert.Equal(JalaliEnWeekdays.Yekshanbeh, j.DayOfWeekEn);

            GregorianDate g = new GregorianDate(2000, 1, 1, 0, 0, 0, 0);
            // The GregorianDate overload takes its argument by ref.
            j = new DateConvertor().ConvertFrom(ref g);
            Assert.Equal("1378/10/11", j.ToString('/'));
            Assert.Equal(JalaliEnWeekdays.Shanbeh, j.DayOfWeekEn);

            j = new JalaliDate(new DateTime(2000, 1, 1));
            Assert.Equal("1378/10/11", j.ToString('/'));
            Assert.Equal(JalaliFaWeekdays.شنبه, j.DayOfWeekFa);
        }

        [Fact]
        public void JalaliConvertsToGregorian()
        {
            // Jalali 1403/01/01 is 2024-03-20, a Wednesday, and the hour survives the conversion.
            JalaliDate j = new JalaliDate(1403, 1, 1, 9, 0, 0, 0);
            GregorianDate g = new DateConvertor().ConvertFrom(ref j);
            Assert.Equal("2024/03/20", g.ToString('/'));
            Assert.Equal(new[] { 9, 9 }, new[] { g.Hour, j.Hour });
            Assert.Equal(GregorianWeekdays.Wednesday, g.DayOfWeek);
            // SetFromJalali works on a year, month, day int array and returns the Gregorian triple
            // in the same layout.
            Assert.Equal(new[] { 2024, 3, 20 }, new DateConvertor().SetFromJalali(new[] { 1403, 1, 1 }));
        }

        [Fact]
        public void GregorianDateHasItsCalendarFactsAndCarries()
        {
            // 2024 is leap, so Feb 29 is day 31 + 29 = 60. DaysToMonth holds cumulative days
            // through the end of each month, so index 2 is also 60.
            GregorianDate g = new GregorianDate(2024, 2, 29, 0, 0, 0, 0);
            Assert.Equal(GregorianWeekdays.Thursday, g.DayOfWeek);
            Assert.Equal(GregorianWeekdays.Monday, g.FirstDayOfYear);
            Assert.True(g.IsLeapYear);
            Assert.Equal(60, g.DayOfYear);
            Assert.Equal(60, g.DaysToMonth[2]);

            // Month 14 of 2023 carries twelve months into 2024/02, and hour 25 carries one day,
            // giving Jan 2 at 01:00.
            Assert.Equal("2024/02/01", new GregorianDate(2023, 14, 1, 0, 0, 0, 0).ToString('/'));
            g = new GregorianDate(2024, 1, 1, 25, 30, 0, 0);
            Assert.Equal(new[] { 2, 1, 30 }, new[] { g.Day, g.Hour, g.Minute });
        }

        [Fact]
        public void JalaliDateHasItsCalendarFacts()
        {
            // The first six Jalali months have 31 days, so 1403/07/01 is day 6 × 31 + 1 = 187.
            JalaliDate j = new JalaliDate(1403, 7, 1, 0, 0, 0, 0);
            Assert.Equal(JalaliEnWeekdays.Yekshanbeh, j.DayOfWeekEn);
            Assert.Equal(JalaliFaWeekdays.يکشنبه, j.DayOfWeekFa);
            Assert.Equal(JalaliEnWeekdays.Chaharshanbeh, j.FirstDayOfYearEn);
            Assert.Equal(JalaliFaWeekdays.چهارشنبه, j.FirstDayOfYearFa);
            Assert.Equal(187, j.DayOfYear);
            Assert.False(j.IsLeapYear);

            // 1395 is leap, so Esfand 30 is day 366, and the cumulative count through month 12 is
            // 366.
            j = new JalaliDate(1395, 12, 30, 0, 0, 0, 0);
            Assert.True(j.IsLeapYear);
            Assert.Equal(366, j.DayOfYear);
            Assert.Equal(366, j.DaysToMonth[12]);
        }

        [Fact]
        public void JalaliMonthAboveTwelveCarriesIntoTheYear()
        {
            // Month 14 normalises to 1403/02/01, day 31 + 1 = 32. The year facts then follow 1403,
            // not the 1402 that was passed in.
            JalaliDate j = new JalaliDate(1402, 14, 1, 0, 0, 0, 0);
            Assert.Equal("1403/02/01", j.ToString('/'));
            Assert.Equal(JalaliEnWeekdays.Shanbeh, j.DayOfWeekEn);
            Assert.Equal(JalaliEnWeekdays.Chaharshanbeh, j.FirstDayOfYearEn);
            Assert.False(j.IsLeapYear);
            Assert.Equal(32, j.DayOfYear);
            // Hour 24 rolls 1403/07/01, a Sunday, into Monday.
            Assert.Equal(JalaliEnWeekdays.Doshanbeh, new JalaliDate(1403, 7, 1, 24, 0, 0, 0).DayOfWeekEn);
        }

        [Fact]
        public void GregorianArithmeticChainsOnReturnedDates()
        {
            // Adding a month to Jan 31 gives Feb 31, which overflows past leap February's 29 days
            // into Mar 2. Adding a day, a week and a year then reaches 2025/03/10.
            GregorianDate g = new GregorianDate(2024, 1, 31, 10, 0, 0, 0).AddMonths(1);
            Assert.Equal("2024/03/02", g.ToString('/'));
            g = g.AddDays(1).AddWeeks(1).AddYears(1);
            Assert.Equal("2025/03/10", g.ToString('/'));
            Assert.Equal(GregorianWeekdays.Monday, g.DayOfWeek);
            // Starting at hour 10, adding 15 hours gives 01:00 on Mar 11. Each of the other three
            // calls adds exactly one day, ending on Mar 14 at hour 1.
            g = g.AddHour(15).AddMinute(1440).AddSecond(86400).AddMillisecond(86400000);
            Assert.Equal("2025/03/14", g.ToString('/'));
            Assert.Equal(1, g.Hour);
            Assert.Equal(29, g.GetDaysToMonth(2024, 2));

            // 600 hours and 36000 minutes are both 25 days.
            Assert.Equal("2024/01/26", new GregorianDate(2024, 1, 1, 0, 0, 0, 0).AddHour(600).ToString('/'));
            Assert.Equal("2024/01/26", new GregorianDate(2024, 1, 1, 0, 0, 0, 0).AddMinute(36000).ToString('/'));
            // Negative amounts borrow backwards across month and year boundaries: going back 2
            // hours from Mar 1 at 01:00 lands on leap Feb 29 at 23:00, and 14 months back from
            // 2024/02 is 2022/12.
            g = new GregorianDate(2024, 3, 1, 1, 0, 0, 0).AddHour(-2);
            Assert.Equal(new[] { 2024, 2, 29, 23 }, new[] { g.Year, g.Month, g.Day, g.Hour });
            Assert.Equal("2022/12/01", new GregorianDate(2024, 2, 1, 0, 0, 0, 0).AddMonths(-14).ToString('/'));
        }

        [Fact]
        public void JalaliArithmeticChainsOnReturnedDates()
        {
            // 1395 is leap, so the day after Esfand 30 is 1396/01/01, a Tuesday. Adding a month, a
            // week and a year then reaches 1397/02/08.
            JalaliDate j = new JalaliDate(1395, 12, 30, 10, 0, 0, 0).AddDays(1);
            Assert.Equal("1396/01/01", j.ToString('/'));
            Assert.Equal(JalaliEnWeekdays.Seshhanbeh, j.DayOfWeekEn);
            j = j.AddMonths(1).AddWeeks(1).AddYears(1);
            Assert.Equal("1397/02/08", j.ToString('/'));
            // The hour stays 10 because every step here is a whole day, so four days carry 02/08
            // to 02/12.
            j = j.AddHour(24).AddMinute(1440).AddSecond(86400).AddMillisecond(86400000);
            Assert.Equal("1397/02/12", j.ToString('/'));
            Assert.Equal(10, j.Hour);
            Assert.Equal(29, j.GetDaysToMonth(1396, 12));

            Assert.Equal("1378/10/12", new JalaliDate(new DateTime(2000, 1, 1)).AddDays(1).ToString('/'));
            Assert.Equal("1403/01/26", new JalaliDate(1403, 1, 1, 0, 0, 0, 0).AddHour(600).ToString('/'));
            // 1402 is not leap, so stepping back across the new year lands on Esfand 29 at 23:00.
            j = new JalaliDate(1403, 1, 1, 1, 0, 0, 0).AddHour(-2);
            Assert.Equal(new[] { 1402, 12, 29, 23 }, new[] { j.Year, j.Month, j.Day, j.Hour });
            Assert.Equal("1402/11/10", new JalaliDate(1403, 2, 10, 0, 0, 0, 0).AddMonths(-3).ToString('/'));
        }

        [Fact]
        public void CompareDateCountsDaysSignedOrAbsolute()
        {
            DateConvertor c = new DateConvertor();
            GregorianDate a = new GregorianDate(2024, 1, 1, 0, 0, 0, 0);
            GregorianDate b = new GregorianDate(2024, 3, 1, 0, 0, 0, 0);
            // From Jan 1 to Mar 1 2024 is 31 + 29 = 60 days. The result is positive when the
            // second date is later, and passing true returns the absolute count.
            Assert.Equal(60, c.CompareDate(a, b, false));
            Assert.Equal(-60, c.CompareDate(b, a, false));
            Assert.Equal(60, c.CompareDate(b, a, true));
            JalaliDate ja = c.ConvertFrom(ref a);
            JalaliDate jb = c.ConvertFrom(ref b);
            Assert.Equal(-60, c.CompareDate(jb, ja, false));
            Assert.Equal(60, c.CompareDate(jb, ja, true));
        }

        [Fact]
        public void MonthFacts()
        {
            GregorianDate g = new GregorianDate(2024, 1, 1, 0, 0, 0, 0);
            JalaliDate j = new JalaliDate(1403, 1, 1, 0, 0, 0, 0);
            Assert.Equal(GregorianMonths.January, g.GetMonthName(1));
            Assert.Equal(GregorianMonths.December, g.GetMonthName(12));
            Assert.Equal(JalaliEnMonths.Farvardin, j.GetEnMonthName(1));
            Assert.Equal(JalaliEnMonths.Esfand, j.GetEnMonthName(12));
            Assert.Equal(JalaliFaMonths.فروردین, j.GetFaMonthName(1));
            Assert.Equal(JalaliFaMonths.اسفند, j.GetFaMonthName(12));

            // 2024-03-01 was a Friday. For a Jalali date, the first weekday of month 7 of 1403
            // comes back as the Farsi enum and matches the Sunday checked above.
            Assert.Equal(GregorianWeekdays.Friday, g.GetFirstDayOfMonth(3));
            Assert.Equal(JalaliFaWeekdays.يکشنبه, j.GetFirstDayOfMonth(7));
            Assert.Equal(29, g.GetDaysToMonth(2024, 2));
            Assert.Equal(28, g.GetDaysToMonth(2023, 2));
            Assert.Equal(30, j.GetDaysToMonth(1395, 12));
        }

        [Fact]
        public void FormatsBothCalendars()
        {
            GregorianDate g = new GregorianDate(2024, 3, 5, 0, 0, 0, 0);
            Assert.Equal("2024/03/05", g.ToString('/'));
            // With no separator the digits run together as yyyyMMdd, and ToInteger returns the
            // same digits as a number.
            Assert.Equal("20240305", g.ToString());
            Assert.Equal(20240305, g.ToInteger());
            JalaliDate j = new JalaliDate(1403, 1, 5, 0, 0, 0, 0);
            Assert.Equal("1403-01-05", j.ToString('-'));
            Assert.Equal(14030105, j.ToInteger());
        }

        [Fact]
        public void ConverterNormalisesDayOverflow()
        {
            DateConvertor c = new DateConvertor();
            // Day 32 of January normalises to Feb 1, which is day 32 of the year. The time parts
            // pass through unchanged.
            GregorianDate g = c.SetNewGregorian(2024, 1, 32, 8, 0, 0, 0);
            Assert.Equal("2024/02/01", g.ToString('/'));
            Assert.Equal(GregorianWeekdays.Thursday, g.DayOfWeek);
            Assert.Equal(32, g.DayOfYear);
            Assert.Equal(8, g.Hour);
            JalaliDate j = c.SetNewJalali(1403, 1, 32, 8, 15, 30, 250);
            Assert.Equal("1403/02/01", j.ToString('/'));
            Assert.Equal(new[] { 8, 15, 30, 250 }, new[] { j.Hour, j.Minute, j.Second, j.MilliSecond });
        }

        [Fact]
        public void ClockReadings()
        {
            // UTC is read once so every expectation derives from the same instant. The expected
            // Tehran offset is 210 minutes, or 270 in the daylight reading when the Jalali month
            // is below 7.
            DateTime utc = DateTime.UtcNow;
            AssertClock(utc, TimeSpan.GetUniversalTime());
            AssertClock(DateTime.Now, TimeSpan.GetLocalTime());
            AssertClock(utc.AddMinutes(210), TimeSpan.GetTehranTime());
            int month = new JalaliDate(utc.AddMinutes(210)).Month;
            AssertClock(utc.AddMinutes(month < 7 ? 270 : 210), TimeSpan.GetTehranDayLightTime());

            GregorianDate may = new GregorianDate(2024, 5, 1, 0, 0, 0, 0);
            // The daylight conversion depends on the date the TimeSpan was built from: May 2024
            // falls in the first half of the Jalali year, and Aban does not. The To methods change
            // the instance in place, so the same winter object is converted again and again.
            TimeSpan summer = new TimeSpan(ref may);
            summer.ToTehranDayLightTime();
            AssertClock(utc.AddMinutes(270), summer);
            JalaliDate mehr = new JalaliDate(1403, 8, 1, 0, 0, 0, 0);
            TimeSpan winter = new TimeSpan(ref mehr);
            winter.ToTehranDayLightTime();
            AssertClock(utc.AddMinutes(210), winter);
            winter.ToUniversalTime();
            AssertClock(utc, winter);
            winter.ToLocalTime();
            AssertClock(DateTime.Now, winter);
            winter.ToTehranTime();
            AssertClock(utc.AddMinutes(210), winter);

            AssertClock(utc.AddMinutes(210), may.GetTehranTime());
            AssertClock(utc, mehr.GetUniversalTime());
            AssertClock(DateTime.Now, mehr.GetLocalTime());
            // The expectation uses the month worked out from the current time, not the date the
            // method is called on.
            AssertClock(utc.AddMinutes(month < 7 ? 270 : 210), may.GetTehranDayLightTime());
        }

        /// <summary>
        /// Only hour and minute are compared, modulo a day. A reading up to one minute ahead
        /// passes, for example 00:00 against 23:59 gives -1439 + 1440 = 1.
        /// </summary>
        private static void AssertClock(DateTime expected, TimeSpan actual)
        {
            int minutes = (actual.Hour * 60 + actual.Minute) - (expected.Hour * 60 + expected.Minute);
            Assert.Contains((minutes + 1440) % 1440, new[] { 0, 1 });
        }

        [Fact]
        public void GregorianRulesAgreeWithTheFramework()
        {
            // A 13-day step cycles through every weekday and covers the century years 1800, 1900
            // and 2100, which are not leap, and 2000, which is. The enum casts require both
            // weekday enums to number Sunday as 0, like System.DayOfWeek.
            for (DateTime d = new DateTime(1800, 1, 1); d.Year < 2200; d = d.AddDays(13))
            {
                GregorianDate g = new GregorianDate(d.Year, d.Month, d.Day, 0, 0, 0, 0);
                Assert.Equal((int)d.DayOfWeek, (int)g.DayOfWeek);
                Assert.Equal((int)new DateTime(d.Year, 1, 1).DayOfWeek, (int)g.FirstDayOfYear);
                Assert.Equal(DateTime.IsLeapYear(d.Year), g.IsLeapYear);
                Assert.Equal(d.DayOfYear, g.DayOfYear);
            }
        }

        [Fact]
        public void JalaliRulesAgreeWithTheConversion()
        {
            DateConvertor c = new DateConvertor();
            for (DateTime d = new DateTime(1900, 1, 1); d.Year < 2100; d = d.AddDays(5))
            {
                JalaliDate j = c.ConvertFrom(d);
                Assert.Equal((int)d.DayOfWeek, (int)j.DayOfWeekEn);
                // Rebuilding from parts checks that the constructor recomputes the same facts the
                // converter produced.
                JalaliDate made = new JalaliDate(j.Year, j.Month, j.Day, 0, 0, 0, 0);
                Assert.Equal(j.DayOfYear, made.DayOfYear);
                // The first weekday is today's weekday moved back DayOfYear - 1 days. Adding 371,
                // a multiple of 7, keeps the value non-negative: a Sunday on day 187 gives (0 -
                // 187 + 1 + 371) % 7 = 3, Wednesday.
                Assert.Equal(((int)d.DayOfWeek - j.DayOfYear + 1 + 371) % 7, (int)made.FirstDayOfYearEn);
                Assert.Equal((int)d.DayOfWeek, (int)made.DayOfWeekEn);
                Assert.Equal(new[] { d.Year, d.Month, d.Day }, c.SetFromJalali(new[] { j.Year, j.Month, j.Day }));
            }
            for (int year = 1300; year < 1500; year++)
            {
                // This is an independent leap test: Esfand 30 stays in month 12 only when the year
                // has a 30-day Esfand, and otherwise it normalises into the next year's Farvardin.
                bool leap = c.SetNewJalali(year, 12, 30, 0, 0, 0, 0).Month == 12;
                Assert.Equal(leap, new JalaliDate(year, 1, 1, 0, 0, 0, 0).IsLeapYear);
            }
        }
    }
}
