/*
 * Keeps one shared stack of EventHandler callbacks and runs them when the application domain
 * unloads or the process exits. The static constructor creates the single instance, and its
 * private constructor subscribes one SingletonDomainUnload delegate to both events. AddHandler
 * pushes callbacks, and SingletonDomainUnload calls them, with both methods holding the same
 * static lock, so a push cannot overlap a run.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Collections;
using System.Security;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using System.Threading;

namespace c
{
    internal class ModuleUninitializer : Stack
    {
        #region Statics
        static private object @lock = new Object();
        internal static ModuleUninitializer _ModuleUninitializer;
        #endregion
        #region Methods
        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool locked = false;

            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                // This overload sets locked only once the lock is taken, so the finally block
                // releases only a lock that is held.
                Monitor.Enter(@lock, ref locked);

                // Prepares the delegate in advance so it can be called during unload.
                RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            }
            finally
            {
                if (locked)
                    Monitor.Exit(@lock);
            }
        }
        #endregion
        #region Constructors

        [SecurityCritical]
        static ModuleUninitializer()
        {
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            // Create a single handler closure
            EventHandler handler = new EventHandler(SingletonDomainUnload);

            // Add the handler for unload events
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }
        #endregion
        [SecurityCritical]
        [PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool locked = false;

            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref locked);

                // Stack enumeration goes from the most recently pushed callback to the oldest. An
                // exception from a callback stops the loop, and the finally block still releases
                // the lock.
                foreach (EventHandler handler in this)
                {
                    handler(source, arguments);
                }
            }
            finally
            {
                if (locked)
                    Monitor.Exit(@lock);
            }
        }
    }
}
