using System;

namespace QuaveRex.Infrastructure.DataAccess.Entities
{
    public class History : Entity
    {
        public DateTime Date { get; set; }
        public string DocumentSipUrl { get; set; }
        public bool IsAvailable { get; set; }
        public User User { get; set; }
        public Document Document { get; set; }
    }
}
