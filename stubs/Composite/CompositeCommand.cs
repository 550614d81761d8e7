// Stand-in for Prism 2's Microsoft.Practices.Composite.Presentation.Commands.CompositeCommand, which no
// registry serves: one command that runs the commands registered with it.
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Microsoft.Practices.Composite.Presentation.Commands
{
    public class CompositeCommand : ICommand
    {
        private readonly List<ICommand> registeredCommands = new List<ICommand>();

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Adds the command; a change of its CanExecute is passed on.
        /// </summary>
        public void RegisterCommand(ICommand command)
        {
            registeredCommands.Add(command);
            command.CanExecuteChanged += OnRegisteredCommandCanExecuteChanged;
            OnRegisteredCommandCanExecuteChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// True when at least one command is registered and all of them can execute.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return registeredCommands.Count > 0 && registeredCommands.TrueForAll(command => command.CanExecute(parameter));
        }

        public void Execute(object parameter)
        {
            foreach (ICommand command in registeredCommands.ToArray())
            {
                command.Execute(parameter);
            }
        }

        private void OnRegisteredCommandCanExecuteChanged(object sender, EventArgs e)
        {
            EventHandler handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
