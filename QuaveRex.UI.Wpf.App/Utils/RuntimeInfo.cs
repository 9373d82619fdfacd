using System.Reflection;
using QuaveRex.Infrastructure.Utils;
using QuaveRex.Utils.Windows;

namespace QuaveRex.UI.Wpf.App.Utils
{
    public class RuntimeInfo : IRuntimeInfo
    {
        public string Version { get; private set; }

        public string Name { get; } = Assembly.GetExecutingAssembly().GetName().Name;

        public string OSVersion { get; } = SystemVersionInfo.GetOSVersion();

        public RuntimeInfo()
        {
            SetVersion();
        }

        private void SetVersion()
        {
            var assemblyName = Assembly.GetExecutingAssembly().GetName();

            Version = $"{assemblyName.Version.Major}.{assemblyName.Version.Minor}.{assemblyName.Version.Build}";
        }
    }
}
