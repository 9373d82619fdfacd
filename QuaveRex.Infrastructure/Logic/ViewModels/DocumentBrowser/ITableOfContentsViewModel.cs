/*
 * Table-of-contents view model contract: the element list, whether any contents exist, a settable
 * visibility, and a selected element that can also be set through a command.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser
{
    public interface ITableOfContentsViewModel : IViewModelBase
    {
        IList<ContentsElement> Elements { get; }

        bool HasContents { get; }

        bool IsVisible { get; set; }

        ContentsElement SelectedElement { get; set; }

        ICommand SetSelectedElementCommand { get; }
    }
}
