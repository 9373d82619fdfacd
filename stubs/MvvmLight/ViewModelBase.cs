// Stand-in for MvvmLight's GalaSoft.MvvmLight.ViewModelBase (the package is not served here): only the members QuaveRex calls.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GalaSoft.MvvmLight
{
    public abstract class ViewModelBase : ObservableObject
    {
        private static bool? _isInDesignMode;

        public static bool IsInDesignModeStatic
        {
            get
            {
                if (!_isInDesignMode.HasValue)
                {
                    _isInDesignMode = LicenseManager.UsageMode == LicenseUsageMode.Designtime;
                }

                return _isInDesignMode.Value;
            }
        }

        public virtual void RaisePropertyChanged<T>([CallerMemberName] string propertyName = null, T oldValue = default, T newValue = default, bool broadcast = false)
        {
            RaisePropertyChanged(propertyName);
        }
    }
}
