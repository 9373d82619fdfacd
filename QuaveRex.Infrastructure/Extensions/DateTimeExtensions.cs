using System;
using System.Globalization;

namespace QuaveRex.Infrastructure.Extensions
{
    public static class DateTimeExtensions
    {
        private static readonly TimeZoneInfo PolishTimeZone = TimeZoneInfo.FindSystemTimeZoneById("Central European Standard Time");
        private static readonly CultureInfo PolishCulture = CultureInfo.GetCultureInfo("pl-PL");

        public static DateTime ConvertToUtc(this DateTime dateTime) =>
            TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified), PolishTimeZone);

        public static DateTime ConvertFromUtc(this DateTime dateTime) =>
            TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(dateTime, DateTimeKind.Utc), PolishTimeZone);

        public static DateTime ConvertFromTimeZoneToUtc(this string dateTime) =>
            DateTime.Parse(dateTime, CultureInfo.InvariantCulture).ConvertToUtc();

        public static string ConvertToDayFullMonthYearString(this DateTime dateTime) =>
            dateTime.ToString("dd MMMM yyyy", PolishCulture);

        public static string ConvertToYearMonthDayString(this DateTime dateTime) =>
            dateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        public static int GetWeekOfYear(this DateTime dateTime) => ISOWeek.GetWeekOfYear(dateTime);
    }
}
