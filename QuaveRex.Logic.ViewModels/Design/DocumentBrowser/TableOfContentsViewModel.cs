/*
 * Serves a fixed table of contents with two chapters, each holding article entries, from a static
 * list that every instance shares. Reading Elements returns that list, and writing it replaces the
 * list for all instances. The lifecycle members are empty and OnFinish returns false.
 */
using System.Collections.Generic;
using System.Windows.Input;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;

namespace QuaveRex.Logic.ViewModels.Design.DocumentBrowser
{
    public class TableOfContentsViewModel : ITableOfContentsViewModel
    {
        /// <summary>
        /// Because the list is static, one instance's setter call changes what every other instance
        /// reads. The children here do not set Parent, so walking up from an article reaches null
        /// at once.
        /// </summary>
        private static List<ContentsElement> _elements = new List<ContentsElement>()
        {
            new ContentsElement()
            {
                Title = "Pierwsza pozycja",
                Label = "Rozdział 1.",
                HtmlId = "r1",
                Children = new List<ContentsElement>()
                {
                    new ContentsElement()
                    {
                        Title = "Dziecko 1 rozdział 1",
                        Label = "Artykuł 1",
                        HtmlId = "a1",
                        Children = new List<ContentsElement>()
                    },
                    new ContentsElement()
                    {
                            Title = "Dziecko 2 rozdział 1",
                        Label = "Artykuł 2",
                        HtmlId = "a2",
                        Children = new List<ContentsElement>()
                    }
                }
            },
            new ContentsElement()
            {
                Title = "Pierwsza pozycja",
                Label = "Rozdział 2.",
                HtmlId = "r1",
                Children = new List<ContentsElement>()
                {
                    new ContentsElement()
                    {
                        Title = "Dziecko 1 rozdział 2",
                        Label = "Artykuł 1",
                        HtmlId = "a1",
                        Children = new List<ContentsElement>()
                    }
                }
            }
        };

        public IList<ContentsElement> Elements
        {
            get => _elements;
            // The cast needs a List<ContentsElement>, and any other IList implementation throws
            // InvalidCastException. A null value passes the cast and leaves Elements null.
            set => _elements = (List<ContentsElement>)value;
        }

        /// <summary>
        /// It is getter-only and never assigned, so it reads false even though Elements is not
        /// empty.
        /// </summary>
        public bool HasContents { get; }
        public bool IsVisible { get; set; }
        public ContentsElement SelectedElement { get; set; }
        /// <summary>
        /// This command is never assigned, so it is null and SelectedElement changes only through
        /// its own setter.
        /// </summary>
        public ICommand SetSelectedElementCommand { get; }
        public bool IsValidationEnabled { get; set; }
        public bool IsFinished { get; }

        public event System.Action Finished;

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
