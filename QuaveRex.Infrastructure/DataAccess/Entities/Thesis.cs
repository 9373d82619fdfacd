using QuaveRex.Infrastructure.DataAccess.Enums;

namespace QuaveRex.Infrastructure.DataAccess.Entities
{
    public class Thesis : Entity
    {
        public long Nro { get; set; }
        public long Version { get; set; }
        public ObjectValidity? Validity { get; set; }
        public string Content { get; set; }
        public Document Document { get; set; }
    }
}
