/*
 * View model contract exposing a single command that opens a page in the browser.
 */
using System.Windows.Input;

namespace QuaveRex.Infrastructure.Logic.ViewModels
{
    public interface ISytatiaButtonViewModel : IViewModelBase
    {
        ICommand OpenSytatiaInBrowserCommand { get; }
    }
}
