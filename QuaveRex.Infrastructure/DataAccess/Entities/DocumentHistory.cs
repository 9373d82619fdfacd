namespace QuaveRex.Infrastructure.DataAccess.Entities
{
    public class DocumentHistory : Entity
    {
        public long DocumentNro { get; set; }
        public string Content { get; set; }
    }
}
