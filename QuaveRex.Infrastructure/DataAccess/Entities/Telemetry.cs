namespace QuaveRex.Infrastructure.DataAccess.Entities
{
    public class Telemetry : Entity
    {
        public string Type { get; set; }
        public string Data { get; set; }
        public long? UserId { get; set; }
    }
}
