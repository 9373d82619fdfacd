using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.DataAccess.Repositories
{
    public interface IGlobalSettingRepository : IRepository<GlobalSetting>
    {
        GlobalSetting GetByKey(string key);
    }
}
