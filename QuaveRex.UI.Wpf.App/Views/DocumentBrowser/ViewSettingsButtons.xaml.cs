/*
 * Code-behind for a WPF user control whose buttons and layout come entirely from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace QuaveRex.UI.Wpf.App.Views.DocumentBrowser
{
    /// <summary>
    /// Interaction logic for ViewSettingsButtons.xaml
    /// </summary>
    public partial class ViewSettingsButtons : System.Windows.Controls.UserControl
    {
        public ViewSettingsButtons()
        {
            // Loads the XAML-declared buttons; skipping it leaves the control with no child
            // elements.
            InitializeComponent();
        }
    }
}
