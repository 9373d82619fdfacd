/*
 * Reads an embedded resource from the assembly that contains Shared and returns it as text; path
 * must be the full manifest resource name.
 */
using System.IO;
using QuaveRex.Assets.Resources;
using QuaveRex.Infrastructure.Utils;

namespace QuaveRex.Utils.Windows
{
    public class ResourceContentReader : IResourceContentReader
    {
        public string Read(string path)
        {
            using (Stream stream = typeof(Shared).Assembly.GetManifestResourceStream(path))
            using (StreamReader reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }
    }
}
