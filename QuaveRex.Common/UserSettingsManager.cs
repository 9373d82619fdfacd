/*
 * Stores per-user settings as strings, keyed by the setting key's text and the current user's id,
 * and converts values to and from IConvertible types through the base class. Reads use a read-only
 * unit of work. Every write opens its own writable unit inside Repeat.Action, so a failed save is
 * retried up to three times, each with a fresh unit. Both Get and Set require a logged-in user.
 */
using System;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Common.Utils;

namespace QuaveRex.Common
{
    public class UserSettingsManager : SettingsManagerBase, IUserSettingsManager
    {
        private readonly IUserContext _userContext;
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ILogger _logger;

        public UserSettingsManager(IUserContext userContext, IUnitOfWorkFactory unitOfWorkFactory, ILoggerFactory loggerFactory)
        {
            _userContext = userContext;
            _unitOfWorkFactory = unitOfWorkFactory;
            _logger = loggerFactory.Create(GetType());
        }

        public T Get<T>(SettingKey.User key, T defaultValue = default) where T : IConvertible
        {
            var user = _userContext.User;

            if (user == null)
            {
                throw new InvalidOperationException("User is not logged in.");
            }

            UserSetting setting;

            using (var uow = _unitOfWorkFactory.CreateReadOnly())
            {
                setting = uow.UserSettingRepository.GetByKeyAndUser(key.ToString(), user.Id);
            }

            // A missing setting is created from defaultValue and saved, so the next Get finds it
            // stored; the returned value is then converted from that stored text.
            if (setting == null)
            {
                Repeat.Action(
                    () =>
                    {
                        using (var uow = _unitOfWorkFactory.Create())
                        {
                            setting = CreateSetting(key, user, defaultValue);
                            uow.UserSettingRepository.Save(setting);
                            uow.Commit();
                        }
                    },
                    _logger
                );

            }

            return ConvertFromString<T>(setting.Value);
        }

        public void Set<T>(SettingKey.User key, T value) where T : IConvertible
        {
            var user = _userContext.User;

            if (user == null)
            {
                throw new InvalidOperationException("User is not logged in.");
            }

            Repeat.Action(
                () =>
                {
                    using (var uow = _unitOfWorkFactory.Create())
                    {
                        // Loads the existing row, or builds a new one, inside the retried block so
                        // that each attempt reads current data.
                        var setting = uow.UserSettingRepository.GetByKeyAndUser(key.ToString(), user.Id)
                            ?? CreateSetting(key, user, value);

                        setting.Value = ConvertToString(value);

                        uow.UserSettingRepository.Save(setting);
                        uow.Commit();
                    }
                },
                _logger
            );
        }

        /// <summary>
        /// A null string is stored as an empty string; every other value, including a null of
        /// another type, goes through ConvertToString.
        /// </summary>
        private UserSetting CreateSetting<T>(SettingKey.User key, User user, T value) =>
            new UserSetting
            {
                Key = key.ToString(),
                Value = typeof(T) == typeof(string) && value == null ? string.Empty : ConvertToString(value),
                User = user
            };
    }
}
