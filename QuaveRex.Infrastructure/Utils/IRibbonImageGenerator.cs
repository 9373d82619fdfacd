/*
 * Renders text in a hex colour into an image and returns it as a Base64 string.
 */
namespace QuaveRex.Infrastructure.Utils
{
    public interface IRibbonImageGenerator
    {
        string GenerateImageBase64(string text, string hexColor);
    }
}
