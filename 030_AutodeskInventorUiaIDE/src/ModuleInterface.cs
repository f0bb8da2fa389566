/*
 * Bridge between the debugger host and the IDE window: the host calls Debugger, a lazily created
 * DebuggerInterface, to open files and query or move the instruction pointer, and sets
 * DebuggerEvent to receive the window's commands. The window runs on its own STA thread and
 * dispatcher, so every host call is marshalled onto that dispatcher. Initialize must run on the
 * host thread first, capturing its dispatcher and active window for handing focus back. Closing
 * the window resets the shared state so the next LoadFile builds a new thread and window.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;

namespace Autodesk.Inventor.UiaIDE
{
    public static class ModuleInterface
    {
        #region UI Members
        // The window is kept as an object, so that the class loads where WPF does not (the player sets DebuggerEvent
        // before every replay).
        private static object s_IDEWindow = null;
        private static MainWindow _IDEWindow { get => (MainWindow)s_IDEWindow; set => s_IDEWindow = value; }
        /// <summary>
        /// Dispatcher of the host thread, captured in Initialize; used to read and restore the
        /// host's active window.
        /// </summary>
        public static Dispatcher TargetDispatcher { get; private set; }
        /// <summary>
        /// Host window that was active before the IDE took focus; zero means none is known.
        /// </summary>
        private static IntPtr _TargetActiveWindow = IntPtr.Zero;
        #endregion

        #region IIDEInterface Members
        private static DebuggerInterface _DebuggerInterface = null;
        private sealed class DebuggerInterface : IIDEInterface
        {
            public void Initialize()
            {
                // Runs once; later calls keep the first captured dispatcher and window.
                if (!Initialized)
                {
                    // We need to get the reference of the owner thread's dispatcher here
                    TargetDispatcher = Dispatcher.FromThread(Thread.CurrentThread);
                    _TargetActiveWindow = WIN32API.GetActiveWindow();
                    Initialized = true;
                }
            }
            public bool Initialized { get; private set; }

            public void LoadFile(string filePath)
            {
                if (_IDEWindow == null)
                {
                    // Remark: DO NOT use main-thread to launch the UI window as it would block the main thread.
                    AutoResetEvent attachedEvent = new AutoResetEvent(false);
                    var gui_thread = new Thread(() =>
                    {
                        // Script's line collection is created on the GUI thread, the same thread
                        // the bound list and every _Access call use.
                        Script.Instance.Initialize();
                        _IDEWindow = new MainWindow();
                        _IDEWindow.LoadFile(filePath);
                        _IDEWindow.Show();
                        // Closing the IDE terminates the debug session, if a debugger is
                        // registered.
                        _IDEWindow.Closing += (sender, e) =>
                        {
                            DebuggerEvent?.Terminate();
                        };
                        _IDEWindow.Closed += (sender, e) =>
                        {
                            // Stopping the dispatcher ends Dispatcher.Run and so the GUI thread;
                            // clearing these fields makes the next Debugger and LoadFile start
                            // afresh.
                            _IDEWindow.Dispatcher.InvokeShutdown();
                            _TargetActiveWindow = IntPtr.Zero;
                            _DebuggerInterface = null;
                            _IDEWindow = null;
                        };
                        // Released only after the window exists and is shown, so calls the host
                        // makes right after LoadFile find the window.
                        attachedEvent.Set();

                        // We need to start the message pump for the UI
                        Dispatcher.Run();
                    });

                    // WPF windows need a single-threaded apartment.
                    gui_thread.SetApartmentState(ApartmentState.STA);
                    gui_thread.Name = "UIA IDE thread";
                    gui_thread.Start();
                    attachedEvent.WaitOne();
                    attachedEvent.Dispose();
                }
                else
                {
                    // Asynchronous, so the caller does not wait for the reload.
                    _IDEWindow.Dispatcher.InvokeAsync(() =>
                    {
                        _IDEWindow.LoadFile(filePath);
                    });
                }
            }

            public void ConnectSource(SortedDictionary<int, object> lineInfo)
            {
                _Access(() => Script.Instance.ConnectSource(lineInfo));
            }

            public ICodeLineSetting GetDebuggerSetting(object source)
            {
                ICodeLineSetting ret = null;
                // Queries return null when no window is open, because _Access then skips the
                // action.
                _Access(() => ret = Script.Instance.GetDebuggerSetting(source));
                return ret;
            }

            public ICodeLineSetting GetIPSetting()
            {
                ICodeLineSetting ret = null;
                _Access(() => ret = Script.Instance.GetIPSetting());
                return ret;
            }

            public void SetIP(object source)
            {
                _Access(win =>
                {
                    win.SetIP(source);
                });
            }

            public void SetIPToFirstExecutable()
            {
                _Access(win =>
                {
                    win.SetIPToFirstExecutable();
                });
            }

            public object GetIP()
            {
                object ret = null;
                _Access(() => ret = Script.Instance.GetIP());
                return ret;
            }


            public void OnWaitingInstructions()
            {
                _Access(win =>
                {
                    win.IsEnabled = true;
                });
            }

            public void OnError(object source)
            {
                _Access(win =>
                {
                    win.OnError(source);
                });
            }

            public void OnScriptEngineAbortOnLast()
            {
                _Access(win =>
                {
                    Script.Instance.SetRuntimeErrorOnLast();
                    win.IsEnabled = true;
                });
            }

            public void OnDone()
            {
                _Access(win =>
                {
                    win.OnDone();
                });
            }





            /// <summary>
            /// Records the host's active window on the host thread, then brings the IDE forward and
            /// runs the action synchronously on its thread; TargetDispatcher must already be set by
            /// Initialize.
            /// </summary>
            private void _Access(Action<MainWindow> action)
            {
                if (_IDEWindow != null)
                {
                    TargetDispatcher.Invoke(()=> _TargetActiveWindow = WIN32API.GetActiveWindow());
                    _IDEWindow.Dispatcher.Invoke(() =>
                    {
                        _IDEWindow.Activate();
                        action.Invoke(_IDEWindow);
                    });
                }
            }

            /// <summary>
            /// Runs the action on the window thread without changing focus; used for data queries
            /// on Script.
            /// </summary>
            private void _Access(Action action)
            {
                if (_IDEWindow != null)
                {
                    _IDEWindow.Dispatcher.Invoke(() =>
                    {
                        action.Invoke();
                    });
                }
            }
        }

        /// <summary>
        /// Created on first use and recreated after the window closes and clears the field.
        /// </summary>
        public static IIDEInterface Debugger => _DebuggerInterface = _DebuggerInterface ?? new DebuggerInterface();
        #endregion



        #region Methods
        internal static void PreAccessDebugger()
        {
            // Requires DebuggerEvent to be set; the host window is reactivated only if the
            // debugger allows it and one was recorded.
            if (DebuggerEvent.CanActivateApplicationWindow && _TargetActiveWindow != IntPtr.Zero)
            {
                TargetDispatcher.Invoke(() => WIN32API.SetActiveWindow(_TargetActiveWindow));
            }
        }
        #endregion

        #region IIDEEventInterface Members
        public static IIDEEventInterface DebuggerEvent { get; set; } = null;
        #endregion




        public static ICodeLineSetting GetCodeLineSetting(object source)
        {
            return Debugger.GetDebuggerSetting(source);
        }
    }
}
