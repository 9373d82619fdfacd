namespace QuaveRex.Infrastructure.Logic.Messages
{
    public class NavigateToElementMessage
    {
        public string TargetElementId { get; set; }
    }
}
