using System;
using FendeVel.Unity.Common.Objects;
using Microsoft.Practices.Composite.Events;

namespace FendeVel.Unity.Common.Events
{
    /// <summary>
    /// Published once the shell is shown and the modules are loaded.
    /// </summary>
    public class BootstrapCompletedEvent : CompositePresentationEvent<object>
    {
    }

    /// <summary>
    /// Asks for a repository entity to be opened.
    /// </summary>
    public class OpenEntityEvent : CompositePresentationEvent<IRepositoryEntity>
    {
    }

    /// <summary>
    /// Published when the shell's tab selection changes.
    /// </summary>
    public class ModuleSelectionEvent : CompositePresentationEvent<ModuleSelectionEventArgs>
    {
    }

    public class ModuleSelectionEventArgs : EventArgs
    {
        public object ActiveModule { get; set; }
        public object DeactiveModule { get; set; }
    }
}
