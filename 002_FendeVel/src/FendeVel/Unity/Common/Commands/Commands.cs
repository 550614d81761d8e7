using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Composite.Presentation.Commands;

namespace FendeVel.Unity.Common.Commands
{
    /// <summary>
    /// The application's global commands; the shell and the modules register their handlers with them.
    /// </summary>
    public interface ICommands
    {
        CompositeCommand Exit { get; }
        CompositeCommand ApplicationHelp { get; }
        CompositeCommand DataLifeCycle { get; }
        CompositeCommand About { get; }
        CompositeCommand Refresh { get; }
        void AddKeyBinding(UIElement element, ICommand command);
    }

    public class Commands : ICommands
    {
        private readonly Dictionary<ICommand, KeyGesture> keyGestures = new Dictionary<ICommand, KeyGesture>();

        public Commands()
        {
            Exit = new CompositeCommand();
            ApplicationHelp = new CompositeCommand();
            DataLifeCycle = new CompositeCommand();
            About = new CompositeCommand();
            Refresh = new CompositeCommand();
            keyGestures.Add(Refresh, new KeyGesture(Key.F5));
        }

        public CompositeCommand Exit { get; private set; }
        public CompositeCommand ApplicationHelp { get; private set; }
        public CompositeCommand DataLifeCycle { get; private set; }
        public CompositeCommand About { get; private set; }
        public CompositeCommand Refresh { get; private set; }

        /// <summary>
        /// Binds the command's key on the element.
        /// </summary>
        public void AddKeyBinding(UIElement element, ICommand command)
        {
            element.InputBindings.Add(new KeyBinding(command, keyGestures[command]));
        }
    }
}
