namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Params
{
    public class ViewSettingsParams
    {
        public IStyleTransformer StyleTransformer { get; }

        public ViewSettingsParams(IStyleTransformer styleTransformer)
        {
            StyleTransformer = styleTransformer;
        }
    }
}
