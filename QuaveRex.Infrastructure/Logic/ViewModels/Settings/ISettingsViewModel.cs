/*
 * Settings view model contract: the allowed synchronization intervals with a selected option, an
 * autostart toggle, and a toggle for fetching missing commentary parts.
 */
namespace QuaveRex.Infrastructure.Logic.ViewModels.Settings
{
    public interface ISettingsViewModel : IViewModelBase
    {
        int[] AllowedSynchronizationIntervals { get; }
        
        int SelectedIntervalOption { get; set; }
        
        bool IsAutostartEnabled { get; set; }
        
        bool ShouldFetchMissingCommentariesParts { get; set; }
    }
}
