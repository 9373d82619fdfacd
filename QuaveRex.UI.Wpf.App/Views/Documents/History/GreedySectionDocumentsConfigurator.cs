/*
 * Hands out a budget of document slots to history sections in list order, giving each one at most
 * three and no more than it holds. Once the budget is spent the loop stops, and the remaining
 * sections' DocumentsToShow is left untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuaveRex.UI.Wpf.App.Views.Documents.History
{
    internal class GreedySectionDocumentsConfigurator : ISectionDocumentsConfigurator
    {
        public void Configure(IList<HistorySection> historySections, int possibleDocumentsToShow)
        {
            foreach (var historySection in historySections)
            {
                if (possibleDocumentsToShow <= 0)
                {
                    break;
                }

                // Example: a budget of 7 with sections holding 5, 1 and 4 documents gives 3, 1 and
                // 3.
                int docsInSection = Math.Min(Math.Min(3, possibleDocumentsToShow), historySection.SectionDocuments.Count);
                
                historySection.DocumentsToShow = docsInSection;
                possibleDocumentsToShow -= docsInSection;
            }
        }
    }
}
