/*
 * Time buckets for grouping history documents, ordered from today back to older entries.
 */
namespace QuaveRex.Infrastructure.Logic.ViewModels.Documents
{
    public enum HistorySectionType
    {
        Today,
        Yesterday,
        OlderFromThisWeek,
        OlderFromPreviousWeek,
        OlderFromThisMonth,
        Older
    }
}
