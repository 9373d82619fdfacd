using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace SytatiaTray.UI.Utils
{
    internal class LocalMachineRegistryEntries : ILocalMachineRegistryEntries
    {
        public IList<string> GetValues(string registryPath)
        {
            // The 64-bit view keeps SOFTWARE and SOFTWARE\Wow6432Node apart even in a 32-bit process,
            // which would otherwise be redirected to the same key twice.
            using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var key = baseKey.OpenSubKey(registryPath))
            {
                if (key == null)
                {
                    return new List<string>();
                }

                return key.GetValueNames().Select(name => key.GetValue(name) as string).Where(value => !string.IsNullOrEmpty(value)).ToList();
            }
        }
    }
}
