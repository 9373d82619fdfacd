/*
 * Code-behind for the About view, which adds no logic beyond loading its layout.
 */
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using QuaveRex.Logic.ViewModels;

namespace QuaveRex.UI.Wpf.App.Views.About
{
    /// <summary>
    /// Interaction logic for AboutView.xaml
    /// </summary>
    public partial class AboutView : ViewBase
    {
        public AboutView()
        {
            // Builds the control tree declared in the XAML; without this call the view would show
            // nothing.
            InitializeComponent();
        }
    }
}
