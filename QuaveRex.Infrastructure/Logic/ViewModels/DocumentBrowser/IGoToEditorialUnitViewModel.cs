/*
 * View model contract for jumping to an editorial unit by number, with a visibility flag.
 */
using System.Windows.Input;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser
{
    public interface IGoToEditorialUnitViewModel : IViewModelBase
    {
        bool IsVisible { get; }

        string EditorialUnitNumber { get; }

        ICommand GoToEditorialUnitCommand { get; }
    }
}
