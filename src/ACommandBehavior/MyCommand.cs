/*
 * Wraps a delegate as a WPF ICommand: the command is always executable, and executing it calls the
 * delegate with a null string rather than the command parameter.
 */
using System;
using System.Windows.Input;

namespace POS.ACommandBehavior
{
    public class MyCommand : ICommand
    {
        private Action<string> _CodeToExecute;
        bool ICommand.CanExecute(object parameter)
        {
            return true;
        }
        
        public event EventHandler CanExecuteChanged;
        
        void ICommand.Execute(object parameter)
        {
            _CodeToExecute((string)null);
        }

        public MyCommand(Action<string> CodeToExecute)
        { _CodeToExecute = CodeToExecute; }
    }
}
