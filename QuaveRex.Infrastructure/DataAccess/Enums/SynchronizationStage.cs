namespace QuaveRex.Infrastructure.DataAccess.Enums
{
    public enum SynchronizationStage
    {
        WaitingForProcess,
        NewDocuments,
        Documents,
        Finished
    }
}
