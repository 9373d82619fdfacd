/*
 * Holds the update description's version string, installer address and changelog address.
 */
namespace QuaveRex.Utils.Windows.AppUpdater
{
    public class InstallerDownloaderConfigFile
    {
        public string Version { get; set; }
        public string InstallerUrl { get; set; }
        public string ChangelogUrl { get; set; }
    }
}
