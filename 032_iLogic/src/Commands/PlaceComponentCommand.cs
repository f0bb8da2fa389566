/*
 * Registers an assembly-only placement command together with the factory that decides when the
 * command is enabled. The factory enables it only when the active edit document is an assembly
 * that is not in the substitute level of detail, not in the weldment feature environment, and has
 * the master positional representation active. Once it runs, CreateDialog validates the assembly
 * and creates an iLogicComponentPlacer on the command's InteractionEvents.
 * ChooseDocumentAndPlaceCopy then supplies the dialog, and a null result cancels the command.
 * OnTerminate disposes the placer, unless the placer asks to stay alive beyond the command.
 */
using Autodesk.InventorAddins.Common;
using Autodesk.iLogic.CommonUI.UI;
using Inventor;
using iLogic.iLogicComponent;
using iLogic.My.Resources;
using System;
using OurMessageBox = Autodesk.iLogic.CommonUI.UI.OurMessageBox;

namespace iLogic.Commands
{
	internal class PlaceComponentCommandFactory : AddinBaseCommandFactory
	{
		internal PlaceComponentCommandFactory() : base(typeof(PlaceComponentCommand))
		{
		}

		public override bool CommandIsEnabled
		{
			get
			{
				var app = StandardAddInServer.Instance.Application;
				// The "as" cast yields null for parts, drawings or when nothing is being edited,
				// so those cases fall through to return false.
				var doc = app.ActiveEditDocument as AssemblyDocument;
				if (doc != null)
				{
					// Check for disabled conditions
					if (doc.ComponentDefinition.RepresentationsManager.ActiveLevelOfDetailRepresentation.LevelOfDetail == LevelOfDetailEnum.kSubstituteLevelOfDetail)
					{
						return false;
					}

					if (app.ActiveEnvironment.InternalName == "AMxWeldmentFeatureEnvironment")
					{
						return false;
					}

					if (!doc.ComponentDefinition.RepresentationsManager.ActivePositionalRepresentation.Master)
					{
						return false;
					}

					return true;
				}

				return false;
			}
		}
	}

	[Autodesk.InventorAddins.Common.AddinCommand("PlaceComponent", IconRes = "placeComponent", CommandType = CommandTypesEnum.kShapeEditCmdType, HelpId = "Place_iLogic_Component.htm")]
	internal class PlaceComponentCommand : InteractiveCommand
	{
		private iLogicComponentPlacer m_placer;

		public PlaceComponentCommand() : base(StandardAddInServer.Instance.Application)
		{
		}

		protected override void CreateDialog()
		{
			// ValidateAssembly throws for a non-assembly or an unsaved assembly, so no placer is
			// created in either case.
			var doc = CadDocUtil.GetActiveEditDoc(ThisApplication) as AssemblyDocument;
			ValidateAssembly(doc);

			m_placer = new iLogicComponentPlacer(InteractionEvents);
			ComponentPlacerResult result = m_placer.ChooseDocumentAndPlaceCopy();
			if (result == null)
				throw new CommandCanceledException();

			Dialog = result.Dialog;
			if (Dialog == null && result.DialogNeeded)
			{
				// If we didn't get a dialog but one was required, then cancel.  The placer function 
				// would have already handled the message to the user.
				throw new CommandCanceledException();
			}
		}

		private void ValidateAssembly(AssemblyDocument doc)
		{
			if (doc == null)
			{
				throw new CommandAbortedException(ExceptionMsgs.PlaceComponent_AssemblyOnly);
			}
			else if (String.IsNullOrEmpty(doc.FullFileName))
			{
				// An empty FullFileName means the assembly was never saved; the user sees an error
				// box before the abort exception is thrown.
				OurMessageBox.Show(
					ExceptionMsgs.PlaceComponent_AssemblyNotSaved,
					CommandResources.PlaceComponent_DisplayName,
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
				throw new CommandAbortedException(ExceptionMsgs.PlaceComponent_AssemblyNotSaved);
			}
		}

		/// <summary>
		/// True when no placer was ever created, for example after a validation failure, so
		/// OnTerminate then has nothing to keep and nothing to dispose.
		/// </summary>
		private bool DisposePlacerOnTerminate => m_placer == null || m_placer.DisposePlacerOnCommandTerminate;

		protected override void OnTerminate()
		{
			//Normal case: dispose iLogicComponentPlacer when the command terminates and release all its resources.
			if (!DisposePlacerOnTerminate)
				return;

			if (m_placer != null)
			{
				// Clearing the field after Dispose means a later terminate sees null and skips
				// disposal.
				m_placer.Dispose();
				m_placer = null;
			}
		}
	}
}
