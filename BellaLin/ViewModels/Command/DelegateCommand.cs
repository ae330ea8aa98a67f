/*
 * Wraps an execute action and a parameterless enable check as a WPF command. CanExecute ignores
 * its parameter, and re-checking is driven by CommandManager's global requery event.
 */
using System;
using System.Windows.Input;

namespace BellaLin.ViewModels.Command
{
    public class DelegateCommand : ICommand
    {
        Action<object> execute;
        Func<bool> canExecute;
        public bool CanExecute(object parameter)
        {
            return this.canExecute();
        }

        /// <summary>
        /// Handlers go to CommandManager.RequerySuggested, so WPF re-queries CanExecute when input
        /// or focus changes; nothing here raises it explicitly.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        public void Execute(object parameter)
        {
            this.execute(parameter);
        }

        public DelegateCommand(Action<object> execute, Func<bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }
    }
}
