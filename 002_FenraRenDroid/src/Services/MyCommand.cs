/*
 * Wraps caller-supplied delegates in an ICommand so that a binding can run an action and ask
 * whether it may run. When there is no can-execute delegate, the command counts as enabled as long
 * as an execute delegate exists. CanExecuteChanged is never raised here, so bound controls don't
 * re-query it.
 */
using System;
using System.Windows.Input;

namespace FenraRen.Droid.Services
{
    public class MyCommand : ICommand
    {
        public delegate void ICommandOnExecute(object parameter = null);
        public delegate bool ICommandOnCanExecute(object parameter);

        private ICommandOnExecute _execute;
        private ICommandOnCanExecute _canExecute;
        public event EventHandler CanExecuteChanged;

        public MyCommand(ICommandOnExecute onExecuteMethod)
        {
            _execute = onExecuteMethod;
        }

        public MyCommand(ICommandOnExecute onExecuteMethod, ICommandOnCanExecute onCanExecuteMethod)
        {
            this._execute = onExecuteMethod;
            this._canExecute = onCanExecuteMethod;
        }

        public bool CanExecute(object parameter)
        {
            if (this._canExecute == null && this._execute != null)
            {
                return true;
            }

            return this._canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            // A command with no execute delegate does nothing when run.
            if (this._execute == null)
            {
                return;
            }
            this._execute(parameter);
        }
    }
}
