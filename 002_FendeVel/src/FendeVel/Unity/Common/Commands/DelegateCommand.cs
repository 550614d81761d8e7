using System;
using System.Windows.Input;

namespace FendeVel.Unity.Common.Commands
{
    /// <summary>
    /// Runs an action; IsEnabled decides whether it can.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action execute;
        private bool isEnabled;

        public DelegateCommand(Action execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    EventHandler handler = CanExecuteChanged;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        public bool CanExecute(object parameter)
        {
            return isEnabled;
        }

        public void Execute(object parameter)
        {
            execute();
        }
    }
}
