using System;
using GalaSoft.MvvmLight;
using QuaveRex.Infrastructure.DataAccess.Enums;

namespace QuaveRex.Infrastructure.Logic.ViewModels.Documents
{
    public class DocumentModel : ObservableObject
    {
        private bool _isAvailable;

        public long Nro { get; set; }

        public long Version { get; set; }

        public string Title { get; set; }

        public string Authors { get; set; }

        public string MainAuthor { get; set; }

        public string Signature { get; set; }

        public string DocumentSubtype { get; set; }

        public string GlossType { get; set; }

        public DocumentMainType DocumentMainType { get; set; }

        public DocumentType DocumentType { get; set; }

        public string SipUrl { get; set; }

        public string Folders { get; set; }

        public string MainEditionPlace { get; set; }

        public string CoverThumbnail { get; set; }

        public DateTime EntryDateTime { get; set; }

        public DateTime? DocumentDate { get; set; }

        public DateTime? EffectiveDate { get; set; }

        public DateTime? ExpirationDate { get; set; }

        public DateTime? NoveltyDate { get; set; }

        public Enum Validity { get; set; }

        public int? QuestionNumber { get; set; }

        public bool IsHistory { get; set; }

        public bool IsBriefcase => Folders != null;

        public bool IsAvailable
        {
            get => _isAvailable;
            set
            {
                _isAvailable = value;
                RaisePropertyChanged();
            }
        }
    }
}
