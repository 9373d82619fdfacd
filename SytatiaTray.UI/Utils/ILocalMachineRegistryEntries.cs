/*
 * Returns the string values found under a given registry key path.
 */
using Microsoft.Win32;
using System.Collections.Generic;

namespace SytatiaTray.UI.Utils
{
    interface ILocalMachineRegistryEntries
    {
        IList<string> GetValues(string registryPath);
    }
}
