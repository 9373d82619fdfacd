/*
 * Loads tray add-ins listed as file paths under two registry keys, one of them the Wow6432Node
 * view. Each existing file is loaded as an assembly, and its single ITrayAddin implementation is
 * instantiated. Add-ins that are missing or fail to load are logged and skipped. The directory of
 * each loaded add-in is remembered, so that the AssemblyResolve handler registered in the
 * constructor can find that add-in's own dependencies there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SytatiaTray.AddinBase;
using SytatiaTray.UI.Logger;
using SytatiaTray.UI.Utils;

namespace SytatiaTray.UI.Logic
{
    internal class AddinsLoader
    {
        private readonly ILogger _logger;
        private readonly ILocalMachineRegistryEntries _localMachineRegistryEntries;

        /// <summary>
        /// Directories searched by ResolveAddinAssembly, in load order, and rebuilt on each
        /// LoadAddins call.
        /// </summary>
        private readonly List<string> _loadedAddinPaths = new List<string>();

        public const string SytatiaTrayAddinsRegistryPath = @"SOFTWARE\Solritia Dalnovik\Asystent Solritia Dalnovik\Addins";
        public const string SytatiaTrayAddinsRegistry64Path = @"SOFTWARE\Wow6432Node\Solritia Dalnovik\Asystent Solritia Dalnovik\Addins";

        public AddinsLoader(ILoggerFactory loggerFactory, ILocalMachineRegistryEntries localMachineRegistryEntries)
        {
            _logger = loggerFactory.Create(GetType());

            _localMachineRegistryEntries = localMachineRegistryEntries;

            AppDomain.CurrentDomain.AssemblyResolve += ResolveAddinAssembly;
        }

        public IList<ITrayAddin> LoadAddins()
        {
            var entries = _localMachineRegistryEntries.GetValues(SytatiaTrayAddinsRegistryPath).ToList();
            entries.AddRange(_localMachineRegistryEntries.GetValues(SytatiaTrayAddinsRegistry64Path));
            _loadedAddinPaths.Clear();

            _logger.Info($"Found {entries.Count} addins ({string.Join(", ", entries)}).");

            return entries.Select(CreateTrayAddin).Where(addin => addin != null).ToList();
        }

        private ITrayAddin CreateTrayAddin(string addinPath)
        {
            if (!File.Exists(addinPath))
            {
                _logger.Info("Addin at "+ addinPath + " not found.");
                return null;
            }
            try
            {
                // Added before LoadFrom because loading and GetTypes can already raise
                // AssemblyResolve for the add-in's dependencies.
                _loadedAddinPaths.Add(Path.GetDirectoryName(addinPath));

                Assembly pluginAssembly = Assembly.LoadFrom(addinPath);
                // SingleOrDefault throws when the assembly has more than one ITrayAddin type, and
                // the catch below then treats the add-in as failed.
                Type pluginType = pluginAssembly.GetTypes().SingleOrDefault(x => typeof(ITrayAddin).IsAssignableFrom(x));
                if (pluginType == null)
                {
                    return null;
                }
                _logger.Info($"Loading {pluginAssembly.GetName().Name} plugin (version {pluginAssembly.GetName().Version}).");

                return Activator.CreateInstance(pluginType) as ITrayAddin;
            }
            catch (Exception e)
            {
                // Undoes the directory added above; it is the last entry because add-ins are
                // loaded one at a time.
                _loadedAddinPaths.RemoveAt(_loadedAddinPaths.Count-1);
                _logger.Error(e, "Addin at "+ addinPath + " failed.");
                return null;
            }
        }

        private Assembly ResolveAddinAssembly(object sender, ResolveEventArgs args)
        {
            AssemblyName requestedAssembly = new AssemblyName(args.Name);

            foreach (var path in _loadedAddinPaths)
            {
                string assemblyPath;
                // Satellite resource assemblies sit in a culture subfolder: Foo.resources with
                // culture pl maps to <dir>\pl\Foo.resources.dll.
                if (requestedAssembly.Name.EndsWith(".resources") && requestedAssembly.CultureInfo != null)
                {
                    assemblyPath = Path.Combine(path, requestedAssembly.CultureInfo.Name, requestedAssembly.Name + ".dll");
                }
                else
                {
                    assemblyPath = Path.Combine(path, requestedAssembly.Name + ".dll");
                }

                if (File.Exists(assemblyPath))
                {
                    // A request without a version accepts any file. Otherwise the versions must
                    // match exactly, or the next directory is tried.
                    if (requestedAssembly.Version == null || AssemblyName.GetAssemblyName(assemblyPath).Version == requestedAssembly.Version)
                    {
                        return Assembly.LoadFrom(assemblyPath);
                    }
                }
            }

            // Null tells the runtime this handler could not resolve the assembly.
            return null;
        }
    }
}
