/*
 * Builds the Search requests for document queries, each fixing the returned fields, the filters
 * and the page size. Lists use Search.MaxSize and single items use 1. Some methods pin the search
 * to the given date, which makes VersionBasedOnPit true. Those that call PointInTime(null) set it
 * false, and those that never call PointInTime keep the default true with no Pit.
 */
using System;
using System.Collections.Generic;
using QuaveRex.Services.TelreRex.Documents;

namespace QuaveRex.Services.TelreRex
{
    internal static class SearchFactory
    {
        /// <summary>
        /// Returns the metadata fields for the listed versions of one document as of date, up to 25
        /// hits. An empty versions list is still added as an In filter with no values.
        /// </summary>
        public static Search CreateForDocument(string nro, List<string> versions, DateTime date)
        {
            // Search.MaxSize is the largest value Size accepts without throwing.
            var search = new Search()
                .Fields(GetDocumentMetadataFields())
                .PointInTime(date)
                .Filter(new Filter { Field = "nro", Eq = nro })
                .Filter(new Filter { Field = "version", In = versions })
                .Size(Search.MaxSize);
            
            return search;
        }

        /// <summary>
        /// Asks only for the content of one exact nro and version as of date, with at most one hit.
        /// </summary>
        public static Search CreateForDocumentContent(string nro, string version, DateTime date)
        {
            var search = new Search()
                .Fields("content")
                .PointInTime(date)
                .Filter(new Filter { Field = "nro", Eq = nro })
                .Filter(new Filter { Field = "version", Eq = version })
                .Size(1);
            
            return search;
        }
        
        /// <summary>
        /// Same as CreateForDocumentContent but also returns abstractText.
        /// </summary>
        public static Search CreateForDocumentContentWithAbstractText(string nro, string version, DateTime date)
        {
            var search = new Search()
                .Fields("content", "abstractText")
                .PointInTime(date)
                .Filter(new Filter { Field = "nro", Eq = nro })
                .Filter(new Filter { Field = "version", Eq = version })
                .Size(1);
            
            return search;
        }
        
        /// <summary>
        /// Collects history entries as of date, up to 25 hits per request.
        /// </summary>
        public static Search CreateForHistory(DateTime date, DateTime? lastSynchronizationDate)
        {
            var search = new Search()
                .Fields("nro", "version", "userHistory", "contentChangeDate", "metadataChangeDate", "documentMainType", "documentType", "hasContent")
                .PointInTime(date)
                .Size(Search.MaxSize);

            if (lastSynchronizationDate != null)
            {
                // The "s" format gives yyyy-MM-ddTHH:mm:ss, the same shape the default serializer
                // uses for dates, and Gte keeps values at or after the last synchronization.
                search.Filter(new Filter { Field = "userHistory", Gte = lastSynchronizationDate.Value.ToString("s") });
            }
            else
            {
                // Every condition is null here. With nulls omitted, only the field name is sent.
                search.Filter(new Filter { Field = "userHistory" });
            }
            
            return search;
        }
        
        /// <summary>
        /// Finds the documents whose thesisDocumentNro equals nro and returns their nro, version
        /// and objectValidity as of date.
        /// </summary>
        public static Search CreateForTheses(string nro, DateTime date)
        {
            var search = new Search()
                .Fields("nro", "version", "objectValidity")
                .PointInTime(date)
                .Filter(new Filter { Field = "thesisDocumentNro", Eq = nro })
                .Size(Search.MaxSize);
            
            return search;
        }

        /// <summary>
        /// Sorting fragmentId ascending with Size(1) returns the lowest fragmentId of that version.
        /// PointInTime(null) clears Pit and sets VersionBasedOnPit to false.
        /// </summary>
        public static Search CreateForFragmentedDocumentContent(string nro, string version, DateTime date)
        {
            var search = new Search()
                .Fields("fragmentId", "content", "hasContent")
                .PointInTime(null)
                .Filter(new Filter { Field = "nro", Eq = nro })
                .Filter(new Filter { Field = "version", Eq = version })
                .Sort(new Sorter { Field = "fragmentId", Sort = "asc" })
                .Size(1);

            return search;
        }
        
        /// <summary>
        /// Like the fragment-content search, but returns only fragmentId and sets no sort order.
        /// VersionBasedOnPit is false.
        /// </summary>
        public static Search CreateForDefaultDocumentFragment(string nro, string version, DateTime date)
        {
            var search = new Search()
                .Fields("fragmentId")
                .PointInTime(null)
                .Filter(new Filter { Field = "nro", Eq = nro })
                .Filter(new Filter { Field = "version", Eq = version })
                .Size(1);

            return search;
        }
        
        /// <summary>
        /// Reads titleMonograph for nro. PointInTime(null) makes VersionBasedOnPit false.
        /// </summary>
        public static Search CreateForTableOfContentsMonograph(string nro)
        {
            var search = new Search()
                .Fields("titleMonograph")
                .PointInTime(null)
                .Filter(new Filter { Field = "nro", Eq = nro })
                .Size(1);

            return search;
        }
        
        /// <summary>
        /// Has no version filter and no PointInTime call, so VersionBasedOnPit keeps its default
        /// true with no Pit.
        /// </summary>
        public static Search CreateForDocumentHistory(string nro)
        {
            var search = new Search()
                .Fields("nro", "actHistory")
                .Filter(new Filter { Field = "nro", Eq = nro })
                .Size(Search.MaxSize);

            return search;
        }

        /// <summary>
        /// Matches an exact nro and version with no point in time set, so VersionBasedOnPit stays
        /// true.
        /// </summary>
        public static Search CreateForLocalCommentaryRefs(string nro, string version)
        {
            var search = new Search()
                .Fields("localCommentaryRefs")
                .Filter(new Filter { Field = "nro", Eq = nro })
                .Filter(new Filter { Field = "version", Eq = version })
                .Size(1);

            return search;
        }
        
        /// <summary>
        /// The only method here that sets VersionBasedOnPit false through the initializer. No
        /// PointInTime call follows, so it stays false, unlike CreateForDocumentHistory.
        /// </summary>
        public static Search CreateForCommentaryHistory(string nro)
        {
            var search = new Search {VersionBasedOnPit = false}
                .Fields("version", "effectiveDate", "expirationDate")
                .Filter(new Filter { Field = "nro", Eq = nro })
                .Size(Search.MaxSize);
            
            return search;
        }
        
        /// <summary>
        /// Looks up sipUrl for several nros in one request through an In filter. The page holds at
        /// most 25 hits, whatever the list length.
        /// </summary>
        public static Search CreateForDocumentsLinks(List<string> nros)
        {
            var search = new Search()
                .Fields("nro", "sipUrl")
                .Filter(new Filter { Field = "nro", In = nros})
                .Size(Search.MaxSize);
            
            return search;
        }
        
        /// <summary>
        /// Calling Filter before PointInTime does not matter, since each sets only its own part of
        /// the search.
        /// </summary>
        public static Search CreateForDocumentLinkBasedOnPit(string nro, DateTime pointInTime)
        {
            var search = new Search()
                .Fields("sipUrl")
                .Filter(new Filter { Field = "nro", Eq=nro})
                .PointInTime(pointInTime)
                .Size(1);
            
            return search;
        }
        
        /// <summary>
        /// Returns only the version of nro as of pointInTime, as a single hit.
        /// </summary>
        public static Search CreateForDocumentVersionBasedOnPit(string nro, DateTime pointInTime)
        {
            var search = new Search()
                .Fields("version")
                .Filter(new Filter { Field = "nro", Eq = nro })
                .PointInTime(pointInTime)
                .Size(1);
            
            return search;
        }
        
        /// <summary>
        /// Fetches the same fields as CreateForHistory minus nro and userHistory, for one document
        /// as of pointInTime.
        /// </summary>
        public static Search CreateForDocumentBasedOnPit(string nro, DateTime pointInTime)
        {
            var search = new Search()
                .Fields("version", "contentChangeDate", "metadataChangeDate", "documentMainType", "documentType", "hasContent")
                .Filter(new Filter { Field = "nro", Eq = nro })
                .PointInTime(pointInTime)
                .Size(1);
            
            return search;
        }
        
        /// <summary>
        /// Besides nro and version, adds an equality filter on documentToc itself against "PL", and
        /// returns only documentToc.
        /// </summary>
        public static Search CreateForDocumentTableOfContents(string nro, string version, DateTime date)
        {
            var search = new Search()
                .Fields("documentToc")
                .PointInTime(date)
                .Filter(new Filter { Field = "nro", Eq = nro })
                .Filter(new Filter { Field = "version", Eq = version })
                .Filter(new Filter { Field = "documentToc", Eq = "PL" })
                .Size(1);

            return search;
        }

        /// <summary>
        /// Builds a new array of 36 metadata field names on each call. CreateForDocument copies
        /// them into the search's field list.
        /// </summary>
        private static string[] GetDocumentMetadataFields()
        {
            return new[]
            {
                "title",
                "jurisprudenceSimpleTitle",
                "signature",
                "jurisprudenceSignature",
                "documentMainType",
                "documentType",
                "documentSubtype",
                "glossType",
                "nro",
                "version",
                "authors",
                "court",
                "editionPlaces",
                "celex",
                "nonEvaluationDetail",
                "announcedDate",
                "effectiveDate",
                "effectiveDateAnnotated",
                "actEffectiveDate",
                "expirationDate",
                "actExpirationDate",
                "enactmentDate",
                "issueDate",
                "newsEntryDate",
                "noveltyDate",
                "actValidity",
                "objectValidity",
                "publicationValidity",
                "qaValidity",
                "templateValidity",
                "coverThumbnail",
                "sipUrl",
                "metadataChangeDate",
                "contentChangeDate",
                "globalCommentaryAuthors",
                "publicationAuthors"
            };
        }
    }
}
