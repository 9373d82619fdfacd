using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using SytatiaTray.AddinBase;
using NotifyIcon = System.Windows.Forms.NotifyIcon;

namespace SytatiaTray.UI
{
    /// <summary>
    /// The tray icon of one addin: its animated icon and tooltip, and the popup showing its UserControl.
    /// </summary>
    internal class AddinTrayIcon : IDisposable
    {
        private readonly NotifyIcon _notifyIcon;
        private readonly Window _popup;
        private readonly DispatcherTimer _animationTimer;
        private System.Drawing.Icon[] _frames = new System.Drawing.Icon[0];
        private int _frameIndex;

        public ITrayAddin Addin { get; }

        public AddinTrayIcon(ITrayAddin addin)
        {
            Addin = addin;

            _popup = new Window
            {
                Width = TrayAddinSettings.TrayWidth,
                Height = TrayAddinSettings.TrayHeight,
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                Topmost = true,
                Content = addin.UserControl
            };
            _popup.Deactivated += (sender, args) => _popup.Hide();
            _popup.Closing += (sender, args) =>
            {
                // Closing the popup only hides it; at shutdown WPF closes it regardless.
                args.Cancel = true;
                _popup.Hide();
            };

            _notifyIcon = new NotifyIcon { ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip() };
            _notifyIcon.ContextMenuStrip.Items.Add(addin.Label, null, (sender, args) => ShowPopup());
            _notifyIcon.ContextMenuStrip.Items.Add("Exit", null, (sender, args) => Application.Current.Shutdown());
            _notifyIcon.MouseClick += (sender, args) =>
            {
                if (args.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    ShowPopup();
                }
            };

            _animationTimer = new DispatcherTimer();
            _animationTimer.Tick += (sender, args) => ShowNextFrame();

            SetIcon();
            SetTooltip();
            _notifyIcon.Visible = true;

            addin.PropertyChanged += OnAddinPropertyChanged;
        }

        public void Dispose()
        {
            Addin.PropertyChanged -= OnAddinPropertyChanged;
            _animationTimer.Stop();
            _notifyIcon.Visible = false;
            _notifyIcon.Dispose();
            DisposeFrames(_frames);
        }

        private void OnAddinPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The addin's state changes come from worker threads.
            _popup.Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (e.PropertyName)
                {
                    case nameof(ITrayAddin.Icon):
                        SetIcon();
                        break;
                    case nameof(ITrayAddin.TrayTooltip):
                        SetTooltip();
                        break;
                    case nameof(ITrayAddin.UserControl):
                        _popup.Content = Addin.UserControl;
                        break;
                    case nameof(ITrayAddin.Label):
                        _notifyIcon.ContextMenuStrip.Items[0].Text = Addin.Label;
                        break;
                }
            }));
        }

        public void ShowPopup()
        {
            var workArea = SystemParameters.WorkArea;
            _popup.Left = workArea.Right - _popup.Width;
            _popup.Top = workArea.Bottom - _popup.Height;
            _popup.Show();
            _popup.Activate();
        }

        private void SetTooltip()
        {
            _notifyIcon.Text = Addin.TrayTooltip ?? string.Empty;
        }

        private void SetIcon()
        {
            _animationTimer.Stop();
            _frameIndex = 0;

            var icon = Addin.Icon;
            if (icon?.AnimationFrames == null || icon.AnimationFrames.Count == 0)
            {
                return;
            }

            // Each frame is read once here; the animation only switches between them.
            var previousFrames = _frames;
            _frames = icon.AnimationFrames.Select(LoadIcon).ToArray();
            _notifyIcon.Icon = _frames[0];
            DisposeFrames(previousFrames);

            if (_frames.Length > 1)
            {
                _animationTimer.Interval = TimeSpan.FromMilliseconds(icon.FrameMilliseconds);
                _animationTimer.Start();
            }
        }

        private void ShowNextFrame()
        {
            _frameIndex = (_frameIndex + 1) % _frames.Length;
            _notifyIcon.Icon = _frames[_frameIndex];
        }

        private static System.Drawing.Icon LoadIcon(BitmapImage frame)
        {
            using (var stream = Application.GetResourceStream(frame.UriSource).Stream)
            {
                return new System.Drawing.Icon(stream);
            }
        }

        private static void DisposeFrames(System.Drawing.Icon[] frames)
        {
            foreach (var frame in frames)
            {
                frame.Dispose();
            }
        }
    }
}
