/*
 * Enums that name Jalali months and weekdays in Farsi and in English transliteration, plus
 * Gregorian weekdays and months. Each Farsi and English pair lists its members in the same order,
 * so a value can be cast from one form to the other.
 */
namespace Lannenix.Globalization {
    public enum JalaliFaMonths {
        فروردین,
        ارديبهشت,
        خرداد,
        تير,
        مرداد,
        شهريور,
        مهر,
        آبان,
        آذر,
        دی,
        بهمن,
        اسفند
    }

    /// <summary>
    /// Starts from the counterpart of Sunday, like GregorianWeekdays. None takes the value 7, after
    /// the seven days.
    /// </summary>
    public enum JalaliFaWeekdays {
        يکشنبه,
        دوشنبه,
        سهشنبه,
        چهارشنبه,
        پنجشنبه,
        جمعه,
        شنبه,
        None
    }

    public enum JalaliEnMonths {
        Farvardin,
        Ordibehesht,
        Khordad,
        Tir,
        Mordad,
        Shahrivar,
        Mehr,
        Aban,
        Azar,
        Day,
        Bahman,
        Esfand
    }

    /// <summary>
    /// Matches JalaliFaWeekdays position by position, None included.
    /// </summary>
    public enum JalaliEnWeekdays {
        Yekshanbeh,
        Doshanbeh,
        Seshhanbeh,
        Chaharshanbeh,
        Panjshanbeh,
        Jomeh,
        Shanbeh,
        None
    }

    /// <summary>
    /// Declared from Sunday, in the order that jwday numbers the days, as JalaliEnWeekdays.
    /// </summary>
    public enum GregorianWeekdays {
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday
    }

    public enum GregorianMonths {
        January,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
}
