using System;

namespace QuaveRex.Infrastructure.DataAccess.Entities
{
    public class Briefcase : Entity
    {
        public long Nro { get; set; }
        public long Version { get; set; }
        public DateTime Date { get; set; }
        public string Folders { get; set; }
        public string DocumentSipUrl { get; set; }
        public bool IsAvailable { get; set; }
        public long UserId { get; set; }
        public long DocumentId { get; set; }
        public User User { get; set; }
        public Document Document { get; set; }
    }
}
