// Part of the MvvmLight stand-in: WPF's CommandManager.RequerySuggested, which re-queries the commands' CanExecute under WPF.
// It is found at run time, so the stand-in builds for plain net10.0; without WPF (Linux, tests) nothing is hooked.
using System;
using System.Reflection;

namespace GalaSoft.MvvmLight.CommandWpf
{
    internal static class RequerySuggested
    {
        private static readonly EventInfo Event =
            Type.GetType("System.Windows.Input.CommandManager, PresentationCore")?.GetEvent("RequerySuggested");

        // Only a command with a can-execute test is re-queried.
        public static void Add(EventHandler handler, bool hasCanExecute)
        {
            if (hasCanExecute)
            {
                Event?.AddEventHandler(null, handler);
            }
        }

        public static void Remove(EventHandler handler, bool hasCanExecute)
        {
            if (hasCanExecute)
            {
                Event?.RemoveEventHandler(null, handler);
            }
        }
    }
}
