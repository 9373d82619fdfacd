using System;

namespace QuaveRex.Infrastructure.DataAccess.Entities
{
    public class User : Entity
    {
        public string Name { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public DateTime? LastLoginDate { get; set; }
        public DateTime? LicenceExpirationDate { get; set; }
    }
}
