namespace QuaveRex.Infrastructure.DataAccess.Entities
{
    public class UserSetting : Entity
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public User User { get; set; }
    }
}
