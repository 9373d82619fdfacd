using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace QuaveRex.UI.Wpf.Common.Controls
{
    internal class RichTextFile : RichTextBox
    {
        public static readonly DependencyProperty RtfContentProperty = DependencyProperty.Register("RtfContent", typeof(string), typeof(RichTextFile), new PropertyMetadata(OnFileChanged));

        public bool OpenHyperlinksInBrowser { get; set; }

        public string RtfContent
        {
            get => (string) GetValue(RtfContentProperty);
            set => SetValue(RtfContentProperty, value);
        }

        public RichTextFile()
        { AddHandler(Hyperlink.RequestNavigateEvent, new RoutedEventHandler(HandleHyperlinkClick)); }

        private void HandleHyperlinkClick(object inSender, RoutedEventArgs inArgs)
        {
            if (!OpenHyperlinksInBrowser)
                return;

            if (inArgs.Source is Hyperlink link)
            {
                Process.Start(new ProcessStartInfo(link.NavigateUri.ToString()) { UseShellExecute = true });
                inArgs.Handled = true;
            }
        }

        private static void OnFileChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RichTextFile rtf)
            {
                TextRange textRange = new TextRange(rtf.Document.ContentStart, rtf.Document.ContentEnd);
                if (rtf.RtfContent == null)
                    textRange.Text = string.Empty;
                else
                    textRange.Load(new MemoryStream(Encoding.UTF8.GetBytes(rtf.RtfContent)), DataFormats.Rtf);
            }
        }
    }
}
