/*
 * Repository contract for UserSetting entities that adds a lookup of one setting by its key and
 * owning user id.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.DataAccess.Repositories
{
    public interface IUserSettingRepository : IRepository<UserSetting>
    {
        UserSetting GetByKeyAndUser(string key, long userId);
    }
}
