/*
 * Holds fixed numbers for the date code: the Persian epoch as a Julian day, and the lengths of a
 * day, hour, minute and second in smaller units.
 */
namespace Lannenix.Globalization
{
    public class Constants
    {
        //Converter Constants
        public const double PERSIAN_EPOCH = 1948320.5;

        //Date/Time Values
        public const int HourPerDay = 24;
        public const int MinutePerDay = 1440;
        public const int SecondPerDay = 86400;
        public const int MillisecondPerDay = 86400000;
        public const int MillisecondPerHour = 3600000;
        public const int MillisecondPerMinute = 60000;
        public const int MillisecondPerSecond = 1000;
    }
}
