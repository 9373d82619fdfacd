using System;
using System.Collections.Generic;
using System.Windows;
using Autofac;
using SytatiaTray.UI.Logger;
using SytatiaTray.UI.Logic;

namespace SytatiaTray.UI
{
    public partial class App : Application
    {
        private readonly List<AddinTrayIcon> _trayIcons = new List<AddinTrayIcon>();

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            IoC.Build();
            var logger = IoC.Container.Resolve<ILoggerFactory>().Create(GetType());

            foreach (var addin in IoC.Container.Resolve<AddinsLoader>().LoadAddins())
            {
                try
                {
                    addin.OnInitialize(addin.GetContainerBuilder().Build());
                    var trayIcon = new AddinTrayIcon(addin);
                    _trayIcons.Add(trayIcon);

                    // The addin's views start their work (log-in, synchronization) when first shown.
                    trayIcon.ShowPopup();
                }
                catch (Exception exception)
                {
                    logger.Error(exception, "Addin " + addin.GetType().FullName + " failed to initialize.");
                }
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            foreach (var trayIcon in _trayIcons)
            {
                trayIcon.Dispose();
                trayIcon.Addin.OnFinish();
            }

            base.OnExit(e);
        }
    }
}
