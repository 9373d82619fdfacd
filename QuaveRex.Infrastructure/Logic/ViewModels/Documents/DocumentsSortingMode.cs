namespace QuaveRex.Infrastructure.Logic.ViewModels.Documents
{
    /// <summary>
    /// Sorting mode of documents displayed in the document list.
    /// </summary>
    public enum DocumentsSortingMode
    {
        /// <summary>
        /// Default is first, so it is the default value of the enum.
        /// </summary>
        Default, AlphabeticallyAscending, AlphabeticallyDescending, ByDateFromNewest, ByDateFromOldest
    }
}
