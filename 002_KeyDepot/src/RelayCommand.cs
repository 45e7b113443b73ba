/*
 * An ICommand that always allows execution and passes the command parameter straight to the action
 * given at construction.
 */
using System;
using System.Windows.Input;

namespace KeyDepot
{
    /// <summary>
    /// Command that runs the given action with the command parameter.
    /// </summary>
    public class RelayCommand : ICommand
    {
        readonly Action<object> _execute;

        public RelayCommand(Action<object> execute)
        {
            // Rejecting null here means Execute never needs a check.
            if (execute == null)
                throw new ArgumentNullException("execute");
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers go to CommandManager.RequerySuggested, so WPF re-queries CanExecute, which
            // here always stays true.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
