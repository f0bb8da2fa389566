using System;
using System.Windows.Forms;
using Autodesk.iLogic.Common;
using Autodesk.iLogic.Common.Utility;

namespace Autodesk.iLogic.CommonUI.UI
{
	/// <summary>
	/// A plain help button: a click opens its topic in the host's help viewer, which the add-in sets when it
	/// starts (<see cref="HelpManager"/>; the themed help buttons use it too).
	/// </summary>
	[CLSCompliant(false)]
	public class HelpButton : Button
	{
		public static Inventor.HelpManager HelpManager { get; set; }

		public string HelpTopic { get; set; } = string.Empty;

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			HelpUtility.ShowHelpTopic(HelpManager, iLogicDirectories.HelpPath, HelpTopic, this);
		}
	}
}
