/*
 * Builds the display title of a document, depending on its main type and type. An ordinance under
 * basic legal documents gets its signature as a prefix. Directives, regulations and publications
 * get their main authors as a prefix when an author field is present. Every other case, and any
 * case where GetMainAuthors returns null, yields the plain Title.
 */
using QuaveRex.Common.Extensions;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Extensions;

namespace QuaveRex.Logic.Adapters
{
    public class DocumentTitleAdapter
    {
        private readonly AuthorsAdapter _authorsAdapter;
        
        public DocumentTitleAdapter()
        {
            this._authorsAdapter = new AuthorsAdapter();
        }

        public string Adapt(Document document)
        {
            if (document.DocumentMainType == DocumentMainType.BasicLegalDocuments)
            {
                // For example, Signature "A" and Title "B" produce "A - B".
                if (document.DocumentType == DocumentType.OrdinanceCoGovernment)
                    return $"{document.Signature} - {document.Title}";

                // Other basic legal types, and directives or regulations without Authors, fall
                // through to the plain Title at the end.
                if (document.DocumentType.In(DocumentType.Directive, DocumentType.Regulation) && document.Authors.IsPresent())
                {
                    var mainAuthors = this._authorsAdapter.GetMainAuthors(document.Authors);
                    if (mainAuthors == null)
                        return document.Title;
                    return $"{mainAuthors}, {document.Title}";
                }
            }
            else if (document.DocumentMainType == DocumentMainType.Publication)
            {
                // A commentary only looks at GlobalCommentaryAuthors. Without them it ends with
                // the plain Title and never falls back to Authors.
                if (document.DocumentType.In(DocumentType.Commentary))
                {
                    if (document.GlobalCommentaryAuthors.IsPresent())
                    {
                        var mainAuthors = this._authorsAdapter.GetMainAuthors(document.GlobalCommentaryAuthors);
                        if (mainAuthors == null)
                            return document.Title;
                        return $"{mainAuthors}, {document.Title}";
                    }
                }
                else
                {
                    // PublicationAuthors take precedence over Authors. If they are present but
                    // GetMainAuthors returns null, the plain Title is returned and Authors is not
                    // tried.
                    if (document.PublicationAuthors.IsPresent())
                    {
                        var mainAuthors = this._authorsAdapter.GetMainAuthors(document.PublicationAuthors);
                        if (mainAuthors == null)
                            return document.Title;
                        return $"{mainAuthors}, {document.Title}";
                    }
                    
                    if(document.Authors.IsPresent())
                    {
                        var mainAuthors = this._authorsAdapter.GetMainAuthors(document.Authors);
                        if(mainAuthors == null)
                            return document.Title;
                        return $"{mainAuthors}, {document.Title}";
                    }
                }
            }

            return document.Title;
        }
    }
}
