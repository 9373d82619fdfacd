/*
 * Turns a stored JSON table of contents into a ContentsElement tree. Process adds the start entry
 * through Init, deserializes a list of top-level DTOs and adapts each one recursively. The result
 * is the start entry followed by the DTO roots.
 */
using System.Collections.Generic;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Services.TelreRex;
using Newtonsoft.Json;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.ContentsGenerator
{
    internal class DocumentContentsGenerator : ContentsGeneratorBase
    {
        public ContentsElements Process(QuaveRex.Infrastructure.DataAccess.Entities.TableOfContents entity)
        {
            Init();

            var dtoItems = JsonConvert.DeserializeObject<List<DocumentTableOfContentsDto>>(entity.Contents);

            foreach (var itemDto in dtoItems)
            {
                AdaptTableOfContents(Result.Elements, null, itemDto);
            }

            return Result;
        }

        /// <summary>
        /// Adds the new element to the given list before going down into its children, and sets
        /// Parent so a child can walk upward. For example, a root A with children B and C gives A
        /// in the list, with A.Children = [B, C] and B.Parent = A.
        /// </summary>
        private void AdaptTableOfContents(List<ContentsElement> contentsElements, ContentsElement parentElement,
            DocumentTableOfContentsDto tableOfContentsDto)
        {
            var contentsElement = new ContentsElement()
            {
                Label = tableOfContentsDto.Label,
                HtmlId = tableOfContentsDto.Id,
                Parent = parentElement,
                Children = new List<ContentsElement>()
            };
            contentsElements.Add(contentsElement);

            // This reads Children.Count, so every DTO must have a non-null Children list or a
            // NullReferenceException is thrown here.
            if (tableOfContentsDto.Children.Count == 0)
                return;

            foreach (var childDto in tableOfContentsDto.Children)
            {
                AdaptTableOfContents(contentsElement.Children, contentsElement, childDto);
            }
        }
    }
}
