using System;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Common
{
    public class GlobalSettingsManager : SettingsManagerBase, IGlobalSettingsManager
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;

        public GlobalSettingsManager(IUnitOfWorkFactory unitOfWorkFactory)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
        }

        public T Get<T>(SettingKey.Global key, T defaultValue = default) where T : IConvertible
        {
            using (var uow = _unitOfWorkFactory.CreateReadOnly())
            {
                var setting = uow.GlobalSettingRepository.GetByKey(key.ToString());
                return setting == null ? defaultValue : ConvertFromString<T>(setting.Value);
            }
        }

        public void Set<T>(SettingKey.Global key, T value) where T : IConvertible
        {
            using (var uow = _unitOfWorkFactory.Create())
            {
                var setting = uow.GlobalSettingRepository.GetByKey(key.ToString()) ?? new GlobalSetting { Key = key.ToString() };
                setting.Value = ConvertToString(value);
                uow.GlobalSettingRepository.Save(setting);
                uow.Commit();
            }
        }
    }
}
