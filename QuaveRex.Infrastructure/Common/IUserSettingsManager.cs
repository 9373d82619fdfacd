using System;

namespace QuaveRex.Infrastructure.Common
{
    public interface IUserSettingsManager
    {
        T Get<T>(SettingKey.User key, T defaultValue = default) where T : IConvertible;
        void Set<T>(SettingKey.User key, T value) where T : IConvertible;
    }
}
