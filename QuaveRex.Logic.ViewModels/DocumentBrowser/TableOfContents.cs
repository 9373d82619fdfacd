/*
 * Chooses how to build a document's table-of-contents tree. With no TableOfContents it returns a
 * tree holding only the start entry. For main types matched by In as Commentary or Monograph, it
 * uses the commentary generator when the document type is Commentary and the fragmented generator
 * when it is Monograph. Every other case falls through to the plain document generator, including
 * those main types with any other document type. Each call creates a new generator, so its Result
 * never carries entries from an earlier call.
 */
using System.Collections.Generic;
using QuaveRex.Assets.Resources;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Logic.ViewModels.DocumentBrowser.ContentsGenerator;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser
{
    internal class TableOfContents
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;

        public TableOfContents(IUnitOfWorkFactory unitOfWorkFactory)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
        }

        public ContentsElements BuildTree(Document document, string documentHtml)
        {
            if (document.TableOfContents == null)
                return BuildEmptyTree();

            if (document.DocumentMainType.In(DocumentMainType.Commentary, DocumentMainType.Monograph))
            {
                if (document.DocumentType == DocumentType.Commentary)
                {
                    // The read-only unit of work is disposed when Process returns, after the
                    // repository checks have finished.
                    using (var unitOfWork = _unitOfWorkFactory.CreateReadOnly())
                    {
                        return new CommentaryContentsGenerator().Process(unitOfWork, document.TableOfContents.Contents);
                    }
                }

                if (document.DocumentType == DocumentType.Monograph)
                {
                    return new FragmentedDocumentContentsGenerator().Process(document.TableOfContents);
                }
            }

            return new DocumentContentsGenerator().Process(document.TableOfContents);
        }

        private ContentsElements BuildEmptyTree()
        {
            return new ContentsElements()
            {
                Elements = new List<ContentsElement>()
                {
                    new ContentsElement()
                    {
                        Label = QuaveRex.Assets.Resources.DocumentBrowser.ContentsStartElementOfContents,
                        Children = new List<ContentsElement>()
                    }
                }
            };
        }
    }
}
