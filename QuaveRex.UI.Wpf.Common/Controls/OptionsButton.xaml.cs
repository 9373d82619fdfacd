using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace QuaveRex.UI.Wpf.Common.Controls
{
    /// <summary>
    /// Interaction logic for OptionsButton.xaml
    /// </summary>
    public partial class OptionsButton : UserControl
    {
        // https://stackoverflow.com/questions/17476902/how-to-close-a-popup-when-another-part-of-the-application-gets-focus

        public OptionsButton()
        {
            InitializeComponent();

            Window window = Application.Current.Windows.OfType<Window>().FirstOrDefault();
            if (window != null)
            {
                window.Deactivated += OnWindowDeactivated;
                Unloaded += (sender, args) => window.Deactivated -= OnWindowDeactivated;
            }

            SettingsMenu.MouseEnter += (sender, args) => SettingsMenuItems.IsOpen = true;
            SettingsMenu.MouseLeave += (sender, args) => { if (!SettingsMenuItems.IsMouseOver) SettingsMenuItems.IsOpen = false; };
            SettingsMenuItems.MouseLeave += (sender, args) => { if (!SettingsMenu.IsMouseOver) SettingsMenuItems.IsOpen = false; };
        }

        private void OnWindowDeactivated(object sender, EventArgs eventArgs)
        { SettingsMenuItems.IsOpen = false; }
    }
}
