/*
 * Keeps one process-wide stack of EventHandler callbacks and runs them when the current AppDomain
 * unloads or the process exits. The static constructor creates the lock and then the single
 * instance. That instance's constructor subscribes its unload method to both AppDomain events.
 * AddHandler pushes callbacks under the lock, and the unload method walks the stack under the same
 * lock. Callbacks therefore run newest first, in reverse of the order they were registered.
 */
namespace CrtImplementationDetails
{
    using System;
    using System.Collections;
    using System.Runtime;
    using System.Runtime.CompilerServices;
    using System.Runtime.ConstrainedExecution;
    using System.Security;
    using System.Threading;

    /// <summary>
    /// This class allows us to dispose of our Singleton instance when 
    /// the appdomain shuts down.
    /// </summary>
    internal class ModuleUninitializer : Stack
    {
        /// <summary>
        /// Guards the stack for both pushes and the unload walk, since instance members of the
        /// non-generic Stack are not synchronized.
        /// </summary>
        private static Object s_lock;
        /// <summary>
        /// The singleton instance
        /// </summary>
        internal static ModuleUninitializer _ModuleUninitializer;

        [SecurityCritical]
        static ModuleUninitializer()
        {
            s_lock = new Object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        /// <summary>
        /// Constructor.  Uses a singleton pattern to ensure single instance.
        /// </summary>
        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            // The same delegate is attached to both events, so whichever event fires runs the
            // registered callbacks with that event's sender and arguments.
            EventHandler onDomainUnload = new EventHandler(this.SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += onDomainUnload;
            AppDomain.CurrentDomain.ProcessExit += onDomainUnload;
        }

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool tookLock = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                // The ref flag becomes true only once the lock is actually held, so the finally
                // block releases the lock only in that case.
                Monitor.Enter(s_lock, ref tookLock);
                // Prepares the callback ahead of time so that it can run inside the constrained
                // region during unload.
                RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            }
            finally
            {
                if (tookLock)
                {
                    Monitor.Exit(s_lock);
                }
            }
        }

        /// <summary>
        /// Callback when AppDomain unloads.  Ensures all callbacks registered 
        /// by Push are triggered.
        /// </summary>
        [SecurityCritical, PrePrepareMethod]
        private void SingletonDomainUnload(Object source, EventArgs arguments)
        {
            bool tookLock = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(s_lock, ref tookLock);
                // Stack enumeration starts at the top: if handlers A and then B were added, B runs
                // before A.
                foreach (EventHandler handler in this)
                {
                    handler(source, arguments);
                }
            }
            finally
            {
                if (tookLock)
                {
                    Monitor.Exit(s_lock);
                }
            }
        }
    }
}
