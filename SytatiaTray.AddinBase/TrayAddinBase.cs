using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using Autofac;

namespace SytatiaTray.AddinBase
{
    public abstract class TrayAddinBase : ITrayAddin
    {
        private TrayIconAnimation _icon;
        private string _label;
        private string _trayTooltip;
        private UserControl _userControl;

        public event PropertyChangedEventHandler PropertyChanged;

        public TrayIconAnimation Icon
        {
            get => _icon;
            protected set => Set(ref _icon, value);
        }

        public string Label
        {
            get => _label;
            protected set => Set(ref _label, value);
        }

        public string TrayTooltip
        {
            get => _trayTooltip;
            protected set => Set(ref _trayTooltip, value);
        }

        public UserControl UserControl
        {
            get => _userControl;
            protected set => Set(ref _userControl, value);
        }

        public virtual ContainerBuilder GetContainerBuilder()
        {
            return new ContainerBuilder();
        }

        public virtual void OnInitialize(Autofac.IContainer container)
        {
        }

        public virtual void OnFinish()
        {
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
