/*
 * Contract holding font size, family and colour as settable values, alongside Transform, Reset and
 * a StyleTransformed notification event.
 */
namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser
{
    public interface IStyleTransformer
    {
        byte FontSize { get; set; }

        string FontFamily { get; set; }

        string FontColor { get; set; }
        
        void Transform();

        void Reset();
        
        event System.Action StyleTransformed;
    }
}
