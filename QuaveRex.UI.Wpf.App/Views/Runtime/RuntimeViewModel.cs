namespace QuaveRex.UI.Wpf.App.Views.Runtime
{
    /// <summary>
    /// Registered by IoC; nothing in the application resolves it.
    /// </summary>
    internal class RuntimeViewModel
    {
    }
}
