/*
 * Runs design copy. The command is available only when the controller type can be loaded, and it
 * refuses to start while any document is open. Rules on events are switched off for the run and
 * switched back on afterwards if they were on before.
 */
using System;
using Autodesk.InventorAddins.Common;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.iCopy;
using iLogic.My;
using iLogic.Utility;

namespace iLogic.Commands
{
    internal class iCopyCommandFactory : AddinBaseCommandFactory
    {
        internal iCopyCommandFactory()
            : base(typeof(iCopyCommand))
        {
        }

        public override bool CommandIsAvailable
        {
            get
            {
                // With throwOnError false, a missing assembly or type gives null instead of an
                // exception, which marks the command unavailable.
                return Type.GetType("Autodesk.iLogic.iCopy.iCopyController, Autodesk.iLogic.DesignCopy", throwOnError: false) is not null;
            }
        }
    }

    [AddinCommandAttribute("iCopy", IconRes="copy", CommandType=Inventor.CommandTypesEnum.kNonShapeEditCmdType)]
	internal class iCopyCommand : SimpleCommand
	{
		public iCopyCommand()
           : base(StandardAddInServer.Instance.Application)
		{
		}

		protected override void OnExecute()
		{
			// Any open document stops the command with an information message before any setting
			// is changed.
			if(ThisApplication.Documents.Count > 0)
			{
				MessageUtil.ShowInfoMessage(My.Resources.StringsA1.YouMustCloseAllForDesignCopy);
				return;
			}

			// Some important UI components (like DevExpress functionality) rely on the default font being
			// set before any forms are created.
			CommonFormExtensions.SetDevExpressDefaultFont();

			var commonSettings = iLogicCentral.Instance.CommonSettings;
			var rulesOnEventsEnabledOriginalState = commonSettings.RulesOnEventsEnabled;
			// Disable rules on events before running for the duration of the command
			commonSettings.RulesOnEventsEnabled = false;

			try
			{
                using (iCopyController iCopyController = new iCopyController(ThisApplication, iLogicCentral.Instance.ExternalApi))
				{
					iCopyController.Run();
				}
			}
			finally
			{
				// Only a true original value needs restoring, since the setting was forced to
				// false above; this runs even if the controller throws.
				if(rulesOnEventsEnabledOriginalState)
					commonSettings.RulesOnEventsEnabled = rulesOnEventsEnabledOriginalState;
			}
		}
	}
}
