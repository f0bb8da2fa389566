using System;

namespace Autodesk.iLogic.Common.Utility
{
	/// <summary>
	/// The settings of a form whose window state is loaded or saved.
	/// </summary>
	public class PersistWindowStateEventArgs : EventArgs
	{
		public PersistWindowStateEventArgs(FormSettings settings)
		{
			Settings = settings;
		}

		public FormSettings Settings { get; private set; }
	}
}
