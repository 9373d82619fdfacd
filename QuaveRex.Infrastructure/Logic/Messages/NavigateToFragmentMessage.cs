namespace QuaveRex.Infrastructure.Logic.Messages
{
    public class NavigateToFragmentMessage
    {
        public string TargetFragmentId { get; }

        public NavigateToFragmentMessage(string targetFragmentId)
        {
            TargetFragmentId = targetFragmentId;
        }
    }
}
