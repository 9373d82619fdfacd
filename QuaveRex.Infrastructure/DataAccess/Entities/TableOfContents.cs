namespace QuaveRex.Infrastructure.DataAccess.Entities
{
    public class TableOfContents : Entity
    {
        public string Checksum { get; set; }
        public string Contents { get; set; }
        public long? DefaultFragmentId { get; set; }
    }
}
