using System;
using System.Collections.Generic;
using System.Windows;

namespace Autodesk.UIModel
{
	public partial class App : Application
	{
		public App ()
		{
			this.InitializeComponent();
			this._ResolveDeferredActions();
		}
		
		/// <summary>
		/// Runs once from the constructor, after InitializeComponent. A failing action does not
		/// stop the rest, and the list is then set to null so that later ExecuteTask calls run at
		/// once.
		/// </summary>
		private void _ResolveDeferredActions ()
		{
			if (_DeferredActions == null) {
				return;
			}
			Application currentApp = Application.Current;
			foreach (Action<Application> action in _DeferredActions) {
				try {
					action(currentApp);
				} catch (Exception) {
				}
			}
			_DeferredActions.Clear();
			_DeferredActions = null;
		}
		
		/// <summary>
		/// Execute an action that requires a valid <see cref="Application"/> on it.
		/// </summary>
		/// <param name="action">The action that operates on a valid Application.
		/// The action will be invoked immediately if Application.Current is available,
		/// or it will be deferred until <see cref="Application"/> is available.</param>
		public static void ExecuteTask (Action<Application> action)
		{
			// Runs immediately when an Application exists; otherwise the action is queued until
			// App is constructed.
			Application currentApp = Application.Current;
			if (currentApp != null) {
				action(currentApp);
				return;
			}
			if (_DeferredActions == null) {
				_DeferredActions = new List<Action<Application>>();
			}
			_DeferredActions.Add(action);
		}
		
		// States
		static List<Action<Application>> _DeferredActions = null;
	}
}
