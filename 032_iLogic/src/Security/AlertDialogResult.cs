/*
 * Immutable pair of flags from AlertDialogLauncher: run the rule, suppress further warnings.
 */
namespace iLogic.Security
{
	class AlertDialogResult
	{
		internal bool OkToRun { get; private set; }
		internal bool DoNotShowAgain { get; private set; }

		internal AlertDialogResult(bool okToRun, bool doNotShowAgain)
		{
			OkToRun = okToRun;
			DoNotShowAgain = doNotShowAgain;
		}
	}
}
