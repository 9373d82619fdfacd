// Stand-in for MvvmLight's GalaSoft.MvvmLight.CommandWpf.RelayCommand<T> (the package is not served here): only the members QuaveRex calls.
using System;
using System.Windows.Input;

namespace GalaSoft.MvvmLight.CommandWpf
{
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => RequerySuggested.Add(value, _canExecute != null);
            remove => RequerySuggested.Remove(value, _canExecute != null);
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(Convert(parameter));
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                _execute(Convert(parameter));
            }
        }

        private static T Convert(object parameter)
        {
            if (parameter == null || parameter is T)
            {
                return (T)parameter;
            }

            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (type.IsEnum)
            {
                return (T)Enum.Parse(type, parameter.ToString());
            }

            return (T)System.Convert.ChangeType(parameter, type);
        }
    }
}
