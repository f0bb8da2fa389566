/*
 * Keeps a single shared stack of EventHandler callbacks and runs them all when the application
 * domain unloads or the process exits. The static constructor creates the one instance, whose
 * private constructor subscribes SingletonDomainUnload to both events. AddHandler pushes handlers
 * under a shared lock, and the unload handler walks the stack under that same lock, so the most
 * recently added handler runs first.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Runtime.ConstrainedExecution;

namespace CrtImplementationDetails
{
    class ModuleUninitializer : Stack
    {
        #region Methods

        [System.Security.SecuritySafeCritical]
        internal void AddHandler(EventHandler handler){
			bool flag = false;

			try{
                RuntimeHelpers.PrepareConstrainedRegions();
				// The lock is taken and the push done inside a finally block after
				// PrepareConstrainedRegions, so a thread abort cannot interrupt them midway; flag
				// tells the outer finally whether the lock must be released.
				try{
				}
				finally{
					Monitor.Enter(ModuleUninitializer.@lock,ref flag);
					// Prepares the handler ahead of time so that it can later run during unload
					// without further preparation.
					RuntimeHelpers.PrepareDelegate(handler);
					base.Push(handler);
				}
			}
			finally{

				if(flag){
					Monitor.Exit(ModuleUninitializer.@lock);
				}
			}
		}
        #endregion //Methods

        #region Constructors

        [System.Security.SecurityCritical]
        static ModuleUninitializer()
        {
            ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
        }

        [System.Security.SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = new EventHandler(this.SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        #endregion //Constructors

        #region Fields

        internal static ModuleUninitializer _ModuleUninitializer;
        static Object @lock = new Object();

        #endregion //Field

        #region Helpers

        [PrePrepareMethod]
        [System.Security.SecurityCritical]
        private void SingletonDomainUnload(Object source, EventArgs arguments)
        {
			bool flag = false;
			
			try{
				Monitor.Enter(ModuleUninitializer.@lock,ref flag);
                // Enumerating a Stack goes from top to bottom, so handlers run in reverse order of
                // registration.
                foreach (EventHandler handler in this)
                {
                    handler(source, arguments);
                }
			}
			finally{

				if(flag){
					Monitor.Exit(ModuleUninitializer.@lock);
				}				
			}
		}

        #endregion //Helpers
    }
}
