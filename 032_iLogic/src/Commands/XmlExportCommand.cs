/*
 * Passes the active edit document to XmlImportExport.XmlExport and returns without action when
 * none is being edited.
 */
using Autodesk.InventorAddins.Common;
using Inventor;

namespace iLogic.Commands
{
	[Autodesk.InventorAddins.Common.AddinCommand("XmlExport", IconRes = "XmlExport")]
	internal class XmlExportCommand : SimpleCommand
	{
		public XmlExportCommand() : base(StandardAddInServer.Instance.Application, showHelp: false)
		{
		}

		protected override void OnExecute()
		{
			XmlExport(StandardAddInServer.Instance);
		}

		/// <summary>
		/// The addin is passed in so the document lookup uses its Application.
		/// </summary>
		private static void XmlExport(StandardAddInServer iLogicAddin)
		{
			var doc = CadDocUtil.GetActiveEditDoc(iLogicAddin.Application);
			if (doc == null)
				return;

			XmlImportExport.XmlExport(doc);
		}
	}
}
