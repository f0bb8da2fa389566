/*
 * A runtime-only test button that opens IlogicTestDialog modally on the active edit document and
 * disposes the dialog once it closes.
 */
using Autodesk.InventorAddins.Common;
using Inventor;

namespace iLogic.Commands
{
	[Autodesk.InventorAddins.Common.AddinCommand("TestRule", IconRes = "TestRule", CommandType = CommandTypesEnum.kShapeEditCmdType, RuntimeOnly = true, IsTestButton = true)]
	internal class TestRuleCommand : SimpleCommand
	{
		public TestRuleCommand() : base(StandardAddInServer.Instance.Application, showHelp: false)
		{
		}

		protected override void OnExecute()
		{
			// The document is passed as returned, with no null check.
			var doc = CadDocUtil.GetActiveEditDoc(ThisApplication);

			using (var testrule = new IlogicTestDialog(ThisApplication, doc))
			{
				var result = System.Convert.ToInt32(testrule.ShowDialog());
			}
		}
	}
}
