/*
 * Placeholder ISettingsViewModel with sample values: synchronization intervals of 15, 30 and 60
 * with the 60 option preselected, autostart on and fetching of missing parts off. Its lifecycle
 * methods are empty and OnFinish always returns true.
 */
using System;
using QuaveRex.Infrastructure.Logic.ViewModels.Settings;

namespace QuaveRex.Logic.ViewModels.Design.Settings
{
    public class SettingsViewModel : ISettingsViewModel
    {
        public int[] AllowedSynchronizationIntervals { get; } =
        {
            15, 30, 60
        };

        public int SelectedIntervalOption { get; set; } = 60;

        public bool IsAutostartEnabled { get; set; } = true;
        public bool ShouldFetchMissingCommentariesParts { get; set; }
        public bool IsValidationEnabled { get; set; }
        public bool IsFinished { get; }
        public event Action Finished;
        public void SetParams(object @params)
        {
        }

        public void Initialize()
        {
        }

        public bool OnFinish()
        {
            return true;
        }
    }
}
