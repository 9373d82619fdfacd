/*
 * Decides whether a history entry belongs to one section (today, yesterday, this week, previous
 * week, this month, older) by comparing the date part of its entry time with the UTC date captured
 * at construction. Non-history documents never match. Most sections exclude earlier ones through
 * negated checks.
 */
using System;
using System.Globalization;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logic.ViewModels.Documents;

namespace QuaveRex.Logic.ViewModels.Documents.Filters
{
    internal class HistorySectionFilter : IDocumentFilter
    {
        /// <summary>
        /// Captured once, so a filter kept past midnight still compares against the day it was
        /// created.
        /// </summary>
        private readonly DateTime _utcNowDate;

        public HistorySectionType HistorySectionType { get; }

        public HistorySectionFilter(HistorySectionType historySectionType)
        {
            HistorySectionType = historySectionType;
            _utcNowDate = DateTime.UtcNow.Date;
        }

        public bool IsMatch(DocumentModel document) =>
            document.IsHistory && HistorySectionTypeMatchesDate(document.EntryDateTime.Date);

        private bool HistorySectionTypeMatchesDate(DateTime date)
        {
            switch (HistorySectionType)
            {
                case HistorySectionType.Today:
                    return IsTodayDate(date);
                case HistorySectionType.Yesterday:
                    return IsYesterdayDate(date);
                case HistorySectionType.OlderFromThisWeek:
                    // E.g. an entry three days old in the same week matches here, while one from a
                    // day ago goes to Yesterday.
                    return !IsTodayDate(date)
                           && !IsYesterdayDate(date)
                           && IsFromThisWeek(date);
                case HistorySectionType.OlderFromPreviousWeek:
                    return !IsYesterdayDate(date)
                           && IsFromPreviousWeek(date);
                // A month match alone is not enough: days already shown in the week sections are
                // excluded, and the year check in IsFromThisMonth stops the same month of another
                // year from matching.
                case HistorySectionType.OlderFromThisMonth:
                    return !IsTodayDate(date)
                           && !IsYesterdayDate(date)
                           && !IsFromThisWeek(date)
                           && !IsFromPreviousWeek(date)
                           && IsFromThisMonth(date);
                case HistorySectionType.Older:
                    // Catches history entries that none of the earlier checks place, e.g. one from
                    // an earlier month.
                    return !IsTodayDate(date)
                           && !IsYesterdayDate(date)
                           && !IsFromThisWeek(date)
                           && !IsFromPreviousWeek(date)
                           && !IsFromThisMonth(date);
                default:
                    return false;
            }
        }

        private bool IsTodayDate(DateTime date) => date == _utcNowDate;

        private bool IsYesterdayDate(DateTime date) => date == _utcNowDate.AddDays(-1);

        private bool IsFromThisMonth(DateTime date)
        {
            if (date.Year != _utcNowDate.Year)
            {
                return false;
            }

            return date.Month == _utcNowDate.Month;
        }

        private bool IsFromThisWeek(DateTime date)
        {
            // The ISO week-based year is compared first so an equal week number from another year
            // can't match; around New Year the ISO year can differ from the calendar year.
            var isFromAnotherYear = ISOWeek.GetYear(date) != ISOWeek.GetYear(_utcNowDate);
            if (isFromAnotherYear)
            {
                return false;
            }

            return date.GetWeekOfYear() == _utcNowDate.GetWeekOfYear();
        }

        private bool IsFromPreviousWeek(DateTime date)
        {
            // The previous week is found by stepping seven days back from today and comparing both
            // its ISO year and its week number.
            if (ISOWeek.GetYear(date) != ISOWeek.GetYear(_utcNowDate.AddDays(-7)))
            {
                return false;
            }

            return date.GetWeekOfYear() == _utcNowDate.AddDays(-7).GetWeekOfYear();
        }
    }
}
