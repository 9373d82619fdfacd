/*
 * Builds table-of-contents entries for a commentary from JSON text. Process deserializes the
 * references and asks the unit of work's document repository whether each referenced document
 * exists. It then appends one childless entry per reference to the inherited Result. It does not
 * call Init, so no start entry comes before these entries.
 */
using System.Linq;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Services.TelreRex;
using Newtonsoft.Json;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.ContentsGenerator
{
    internal class CommentaryContentsGenerator : ContentsGeneratorBase
    {
        public ContentsElements Process(IUnitOfWork unitOfWork, string tableOfContentsText)
        {
            var localCommentaryRefsDto = JsonConvert.DeserializeObject<LocalCommentaryRefsResultDto>(tableOfContentsText);

            Result.Elements.AddRange(localCommentaryRefsDto.LocalCommentaryRefs.Select(x => AdaptCommentaryReferenceToContentElement(unitOfWork,x)).ToList());

            return Result;
        }

        private ContentsElement AdaptCommentaryReferenceToContentElement(IUnitOfWork unitOfWork, CommentaryRefDto commentaryRef)
        {
            // Makes one repository query per reference, so a list of N references costs N lookups.
            var isAvailable = unitOfWork.DocumentRepository.DoesDocumentExist(commentaryRef.Nro, commentaryRef.Version);

            return new ContentsElement()
            {
                Children = new System.Collections.Generic.List<ContentsElement>(),
                Nro = commentaryRef.Nro,
                Version = commentaryRef.Version,
                IsAvailable = isAvailable,
                Label = commentaryRef.Label
            };
        }
    }
}
