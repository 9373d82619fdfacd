namespace QuaveRex.Infrastructure.DataAccess.Entities
{
    public abstract class Entity
    {
        public long Id { get; set; }

        public bool IsNew => Id == 0;
    }
}
