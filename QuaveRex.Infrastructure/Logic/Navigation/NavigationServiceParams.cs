namespace QuaveRex.Infrastructure.Logic.Navigation
{
    public class NavigationServiceParams
    {
        public object Parameter { get; set; }

        public bool IsModal { get; set; }
    }
}
