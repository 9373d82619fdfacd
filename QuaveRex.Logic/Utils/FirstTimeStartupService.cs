/*
 * Reports whether the application is starting for the first time by reading a boolean global
 * setting once and caching it, and lets the caller clear that setting afterwards.
 */
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.Logic.Utils;

namespace QuaveRex.Logic.Utils
{
    internal class FirstTimeStartupService : IFirstTimeStartupService
    {
        private readonly IGlobalSettingsManager _globalSettingsManager;
        private bool? _isFirstTimeStartup;

        public FirstTimeStartupService(IGlobalSettingsManager globalSettingsManager)
        {
            _globalSettingsManager = globalSettingsManager;
        }

        public bool IsFirstTimeStartup()
        {
            if (!_isFirstTimeStartup.HasValue)
                _isFirstTimeStartup = _globalSettingsManager.Get<bool>(SettingKey.IsFirstTimeStartup);

            return _isFirstTimeStartup.Value;
        }

        public void ResolveFirstTimeStartup()
        {
            // An unread cache (null) does not count as true here, so the setting is written only
            // after IsFirstTimeStartup has returned true. The cached value stays true for the life
            // of this instance even after the write.
            if (_isFirstTimeStartup == true)
                _globalSettingsManager.Set(SettingKey.IsFirstTimeStartup, false);
        }
    }
}
