namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser
{
    public static class MetricsFieldsOrder
    {
        public const int SecondRow = 2;
        public const int ThirdRow = 3;
        public const int FourthRow = 4;
        public const int FifthRow = 5;
    }
}
