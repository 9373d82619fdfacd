namespace QuaveRex.Infrastructure.DataAccess.Entities
{
    public class GlobalSetting : Entity
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
