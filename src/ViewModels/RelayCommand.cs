using System;

namespace ClientLorraDex.ViewModels
{
    /// <summary>
    /// The typed twin of ViewModelCommand: the parameter is handed on as T. A null predicate means
    /// the command can always execute.
    /// </summary>
    public class RelayCommand<T> : ViewModelCommand
    {
        public RelayCommand(Action<T> executeAction, Predicate<T> canExecuteAction)
            : base(parameter => executeAction((T)parameter),
                   canExecuteAction == null ? null : parameter => canExecuteAction((T)parameter))
        {
        }
    }
}
