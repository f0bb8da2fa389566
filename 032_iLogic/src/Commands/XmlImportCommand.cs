/*
 * Passes the active edit document to XmlImportExport.XmlImport and returns without action when
 * none is being edited.
 */
using Autodesk.InventorAddins.Common;
using Inventor;

namespace iLogic.Commands
{
	[Autodesk.InventorAddins.Common.AddinCommand("XmlImport", IconRes = "XmlImport")]
	internal class XmlImportCommand : SimpleCommand
	{
		public XmlImportCommand() : base(StandardAddInServer.Instance.Application, showHelp: false)
		{
		}

		protected override void OnExecute()
		{
			XmlImport(StandardAddInServer.Instance);
		}

		/// <summary>
		/// The addin is passed in so the document lookup uses its Application.
		/// </summary>
		private static void XmlImport(StandardAddInServer iLogicAddin)
		{
			var doc = CadDocUtil.GetActiveEditDoc(iLogicAddin.Application);
			if (doc == null)
				return;

			XmlImportExport.XmlImport(doc);
		}
	}
}
