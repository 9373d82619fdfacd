/*
 * Reads the content found at a resource path and returns it as a string.
 */
namespace QuaveRex.Infrastructure.Utils
{
    public interface IResourceContentReader
    {
        string Read(string path);
    }
}
