/*
 * Builds the small DocumentBasicData record from four sources: a stored Document entity, a history
 * entry, a full document record and a commentary reference. The history and document record
 * overloads convert types and change dates the same way DocumentAdapter does. They use Unspecified
 * as the type fallback and ConvertFromTimeZoneToUtc for the change dates. Any field a source does
 * not supply is left at its default value.
 */
using QuaveRex.Infrastructure.Services.TelreRex;

namespace QuaveRex.Logic.Adapters
{
    using System;
    using Infrastructure.DataAccess.Entities;
    using Infrastructure.DataAccess.Enums;
    using Infrastructure.Extensions;
    using Infrastructure.Logic.Synchronization;

    internal class DocumentBasicDataAdapter
    {
        /// <summary>
        /// Copies the values as they are held on the entity, with no further conversion; Date and
        /// HasContent are not set here.
        /// </summary>
        public DocumentBasicData Adapt(Document document)
        {
            return new DocumentBasicData()
            {
                ContentChangeDate = document.ContentChangeDate,
                MetadataChangeDate = document.MetadataChangeDate,
                DocumentType = document.DocumentType,
                DocumentMainType = document.DocumentMainType,
                Nro = document.Nro,
                Version = document.Version,
            };
        }

        /// <summary>
        /// This is the only overload that fills Date, which is copied without time zone conversion.
        /// </summary>
        public DocumentBasicData Adapt(HistoryDto historyDto)
        {
            return new DocumentBasicData()
            {
                Nro = historyDto.Nro,
                Version = historyDto.Version,
                Date = historyDto.Date,
                ContentChangeDate = DateTimeExtensions.ConvertFromTimeZoneToUtc(historyDto.ContentChangeDate),
                MetadataChangeDate = DateTimeExtensions.ConvertFromTimeZoneToUtc(historyDto.MetadataChangeDate),
                DocumentMainType =
                    TelreRexEnumConverter.Convert<DocumentMainType>(historyDto.DocumentMainType,
                        DocumentMainType.Unspecified).Value,
                DocumentType = TelreRexEnumConverter.Convert<DocumentType>(historyDto.DocumentType,
                    DocumentType.Unspecified).Value,
                HasContent = historyDto.HasContent
            };
        }

        /// <summary>
        /// Same as the history overload, except that Date is not set.
        /// </summary>
        public DocumentBasicData Adapt(DocumentDto documentDto)
        {
            return new DocumentBasicData()
            {
                Nro = documentDto.Nro,
                Version = documentDto.Version,
                ContentChangeDate = DateTimeExtensions.ConvertFromTimeZoneToUtc(documentDto.ContentChangeDate),
                MetadataChangeDate = DateTimeExtensions.ConvertFromTimeZoneToUtc(documentDto.MetadataChangeDate),
                DocumentMainType =
                    TelreRexEnumConverter.Convert<DocumentMainType>(documentDto.DocumentMainType,
                        DocumentMainType.Unspecified).Value,
                DocumentType = TelreRexEnumConverter.Convert<DocumentType>(documentDto.DocumentType,
                    DocumentType.Unspecified).Value,
                HasContent = documentDto.HasContent
            };
        }

        /// <summary>
        /// Only Nro and Version are available here, so the dates, types and HasContent keep their
        /// default values.
        /// </summary>
        public DocumentBasicData Adapt(CommentaryRefDto commentaryRefDto)
        {
            return new DocumentBasicData
            {
                Nro = commentaryRefDto.Nro,
                Version = commentaryRefDto.Version
            };
        }
    }
}
