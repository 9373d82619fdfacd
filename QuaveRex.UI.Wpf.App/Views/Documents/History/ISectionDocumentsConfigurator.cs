/*
 * Contract for configuring a list of history sections, given how many documents can be shown.
 */
using System.Collections.Generic;

namespace QuaveRex.UI.Wpf.App.Views.Documents.History
{
    internal interface ISectionDocumentsConfigurator
    {
        void Configure(IList<HistorySection> historySections, int possibleDocumentsToShow);
    }
}
