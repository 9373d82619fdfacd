/*
 * Provides a document header view model with a fixed Polish title, signature, status text, status
 * colour and version text, and marks itself as a novelty. The constructor attaches a new Document
 * whose main type is Law. Initialize and SetParams do nothing, OnFinish returns false, and
 * Finished is never raised here.
 */
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using System;

namespace QuaveRex.Logic.ViewModels.Design.DocumentBrowser
{
    public class DocumentHeaderViewModel : IDocumentHeaderViewModel
    {
        public Document Document { get; set; }
        public string Title { get; } =
            "Ustanowienie programu wieloletniego \"Zabezpieczenie transportu powietrznego najważniejszych osób w państwie(VIP)\".";
        public string Signature { get; } = "P.K.U.C.1811.1.1.1 z dnia 1811.06.01";
        public string Status { get; } = "Akt utracił moc";
        /// <summary>
        /// The colour is a hex RGB string and goes with the Status text.
        /// </summary>
        public string StatusColor { get; } = "#7fbf47";
        public string VersionDetails { get; } = "Wersja od: 1 stycznia 1947 r.";
        public bool IsNovelty { get; } = true;

        public DocumentHeaderViewModel()
        {
            Document = new Document() { DocumentMainType = DocumentMainType.Law };
        }
        public bool IsValidationEnabled { get; set; }
        public bool IsFinished { get; }

        public event Action Finished;

        public void SetParams(object @params)
        {
        }
        public void Initialize()
        {
        }

        public bool OnFinish()
        {
            return false;
        }
    }
}
