namespace QuaveRex.Infrastructure
{
    public static class Consts
    {
        public const string TrayName = "SytatiaTray.UI";
        public const string Guid = "5f0c9a3e-8d2b-4c71-9e46-2b7d1a6c3f58";
        public const string HelpFilePath = "QuaveRex.chm";
    }
}
