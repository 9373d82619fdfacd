/*
 * String constants that label an operation as a screen view or an action.
 */
namespace QuaveRex.Infrastructure.Services.Telemetry
{
    public static class OperationCategory
    {
        public const string ScreenView = "Strona";
        public const string Action = "Akcja";
    }
}
