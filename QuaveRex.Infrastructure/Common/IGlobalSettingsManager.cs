using System;

namespace QuaveRex.Infrastructure.Common
{
    public interface IGlobalSettingsManager
    {
        T Get<T>(SettingKey.Global key, T defaultValue = default) where T : IConvertible;
        void Set<T>(SettingKey.Global key, T value) where T : IConvertible;
    }
}
