/*
 * Wraps delegates as a WPF ICommand: Execute forwards the parameter to the stored action.
 * CanExecute allows execution when no predicate was given, or when the predicate returns true for
 * the parameter. CanExecuteChanged subscribers are attached to CommandManager.RequerySuggested, so
 * WPF re-queries CanExecute on its own input and focus events.
 */
using System;
using System.Windows.Input;

namespace ClientLorraDex.ViewModels
{
    public class ViewModelCommand : ICommand
    {
        private readonly Action<object> _executeAction;
        private readonly Predicate<object> _canExecuteAction;

        public ViewModelCommand(Action<object> executeAction)
        {
            _executeAction = executeAction;
            _canExecuteAction = null;
        }

        public ViewModelCommand(Action<object> executeAction, Predicate<object> canExecuteAction)
        {
            _executeAction = executeAction;
            _canExecuteAction = canExecuteAction;
        }
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecuteAction == null || _canExecuteAction(parameter);
        }

        public void Execute(object parameter)
        {
            _executeAction(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
        }
    }
}
