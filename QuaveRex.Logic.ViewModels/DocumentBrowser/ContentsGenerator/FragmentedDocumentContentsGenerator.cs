/*
 * Turns a fragmented document's JSON table of contents into a tree and marks the path to its
 * default fragment. Process deserializes one root DTO and adapts only its children, so the root
 * itself gets no entry and no start entry is added. Each element whose FragmentId equals the
 * entity's DefaultFragmentId is flagged along with its ancestors and stored as DefaultElement.
 */
using System.Collections.Generic;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Services.TelreRex;
using Newtonsoft.Json;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.ContentsGenerator
{
    internal class FragmentedDocumentContentsGenerator : ContentsGeneratorBase
    {
        public ContentsElements Process(QuaveRex.Infrastructure.DataAccess.Entities.TableOfContents entity)
        {
            var dtoItems = JsonConvert.DeserializeObject<TableOfContentsChildDto>(entity.Contents);
            foreach (var itemDto in dtoItems.Children)
            {
                AdaptTableOfContents(Result.Elements, null, itemDto, entity.DefaultFragmentId);
            }

            return Result;
        }

        private void AdaptTableOfContents(List<ContentsElement> contentsElements, ContentsElement parentElement,
            TableOfContentsChildDto tableOfContentsChildDto, long? defaultFragmentId)
        {
            var contentsElement = new ContentsElement()
            {
                Label = tableOfContentsChildDto.Label,
                HtmlId = $"{tableOfContentsChildDto.FragmentId}",
                Parent = parentElement,
                Children = new List<ContentsElement>()
            };

            if (tableOfContentsChildDto.FragmentId == defaultFragmentId)
            {
                contentsElement.IsDefault = true;

                var parentContentElement = contentsElement;
                // The assignment inside the condition moves to the parent before the test, so the
                // matched element is skipped here. The loop stops at a top-level entry, whose
                // Parent is null. A match at depth three therefore flags itself and its two
                // ancestors.
                while ((parentContentElement = parentContentElement.Parent) != null)
                {
                    parentContentElement.IsDefault = true;
                }

                // If several fragments match, every one is flagged, but DefaultElement ends as the
                // last one visited in this depth-first order.
                Result.DefaultElement = contentsElement;
            }

            contentsElements.Add(contentsElement);

            // Unlike the plain document generator, a null Children list is accepted here and ends
            // the branch.
            if (tableOfContentsChildDto.Children == null)
                return;

            foreach (var childDto in tableOfContentsChildDto.Children)
            {
                AdaptTableOfContents(contentsElement.Children, contentsElement, childDto, defaultFragmentId);
            }
        }
    }
}
