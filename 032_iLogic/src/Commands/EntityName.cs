/*
 * Commands that assign, edit, delete, and show or hide names on part faces, edges and vertices.
 * GetCommandInputs turns the current selection into a map from each native entity to its graphics
 * node, if one was picked. Assign and edit share one dialog path that names the first key only.
 * Delete and show/hide loop over every key and wrap the work in one transaction when there is more
 * than one. Each command is bracketed by ActivateCommand and TerminateCommand.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using iLogic.Commands;
using Autodesk.iLogic.Core;
using Autodesk.InventorAddins.Common;
using Inventor;
using iLogic.EntityNameStorage;
using iLogic.My;

namespace iLogic.Commands
{
	internal class NameEntityCommand : SimpleCommand
	{
        public NameEntityCommand()
            : base(StandardAddInServer.Instance.Application)
        {
        }

        protected override void OnExecute() { }

		/// <summary>
		/// Returns false when no document is being edited, the edit object is not a part, the
		/// selection is empty, or no selected item yields a native entity.
		/// </summary>
		protected bool GetCommandInputs(Dictionary<object, GraphicsNode> selectedEntities, out Document doc)
		{
			doc = base.ThisApplication.ActiveEditDocument;
			if(doc is null || !(base.ThisApplication.ActiveEditObject is PartDocument))
			{
				return false;
			}

			// If the selected document is an assembly component, then
			// ActiveEditDocument will be the parent document, and the
			// SelectSet will be on the ActiveDocument.
			var selSet = base.ThisApplication.ActiveDocument == doc
				? doc.SelectSet
				: ((Document)base.ThisApplication.ActiveDocument).SelectSet;
			if( selSet.Count == 0)
				return false;

			foreach(object entity in selSet)
			{
				object nativeEntity = null;
				GraphicsNode graphicsNode = null;
				// Proxies are reduced to their native objects, so a face picked directly and the
				// same face picked through a proxy map to one key.
				switch(CadObjectUtil.GetObjectType(entity))
				{
				    case ObjectTypeEnum.kFaceObject:
				    case ObjectTypeEnum.kEdgeObject:
				    case ObjectTypeEnum.kVertexObject:
					    nativeEntity = entity;
					    break;
				    case ObjectTypeEnum.kFaceProxyObject:
					    nativeEntity = ((FaceProxy)entity).NativeObject;
					    break;
				    case ObjectTypeEnum.kEdgeProxyObject:
					    nativeEntity = ((EdgeProxy)entity).NativeObject;
					    break;
				    case ObjectTypeEnum.kVertexProxyObject:
					    nativeEntity = ((VertexProxy)entity).NativeObject;
					    break;
				    default:
					    if(entity is GraphicsNode node)
					    {
						    // Match the graphics node to a named entity by its DisplayName.
						    graphicsNode = node;
						    nativeEntity = (new EntityNameListAttributeSet(doc, null, null)).GetEntity(node.DisplayName);
					    }
					    break;
				}
				if(nativeEntity != null) // Is null when selected entity has no geometry name
				{
					// An existing key keeps its node unless that node is null and this item has
					// one. Face then node: (face, null) becomes (face, node). Node then face:
					// (face, node) stays, because the existing node is not null.
					if(!selectedEntities.TryGetValue(nativeEntity, out GraphicsNode existingNode) ||
						(existingNode is null && graphicsNode is object))
					{
						// Add the new entity, or update if existing node null (entity selected directly,
						// rather than accessed via proxy)
						selectedEntities[nativeEntity] = graphicsNode;
					}
				}
			}
			return selectedEntities.Count > 0;
		}
    }


	[AddinCommand("AssignName", IconRes="geometryNameAssign", CommandType=Inventor.CommandTypesEnum.kFileOperationsCmdType)]
	internal class AssignNameCommand : AddEditNameEntityCommand
	{
		public AssignNameCommand()
		{
		}
	}


	[AddinCommand("EditName", IconRes="geometryNameEdit", CommandType=Inventor.CommandTypesEnum.kFileOperationsCmdType)]
	internal class EditNameCommand : AddEditNameEntityCommand
	{
		public EditNameCommand()
		{
		}
	}


	internal class AddEditNameEntityCommand : NameEntityCommand
	{
		public AddEditNameEntityCommand()
		{
		}

		protected override void OnExecute()
		{
			var selectedEntities = new Dictionary<object, GraphicsNode>();
			if (! GetCommandInputs(selectedEntities, out Document doc))
				return;
			// For a document that is not modifiable, an error naming the command and the document
			// is shown and nothing changes.
			if( ! doc.IsModifiable )
			{
				var message = string.Format(CultureInfo.CurrentCulture,
					My.Resources.ExceptionMsgs.CannotEditLibraryDocument,
					CommandDisplayName,
					doc.DisplayName);
				ShowExceptionDialogLauncher.ShowException(new Exception(), CommandDisplayName, message);
				return;
			}

			var inventorAddIn = StandardAddInServer.Instance;
			inventorAddIn.MyUserInputEvts.ActivateCommand();
			try
			{
				var attSet = new EntityNameListAttributeSet(doc, ThisApplication, null);
				attSet.SetTransactionName(My.Resources.StringsA1.MigrateETONames);
				// Migration, or showing all labels when names exist but labels were never drawn,
				// sets the flag that forces a browser and display update at the end.
				var updateVizAndBrowser = attSet.MigrateETONames(showMessage: true);
				if(!attSet.LabelsGraphicsInitialized && attSet.GetNames().Count != 0)
				{
					attSet.SetTransactionName(My.Resources.CommandResources.ShowLabels_DisplayName);
					attSet.ShowHideAll(visible: true);
					updateVizAndBrowser = true;
				}
				string newEntityName;
				// Only the first key is named, even when several entities are selected; cancelling
				// leaves through the finally block.
				using(var dlg = new EntityNameDialog(doc, selectedEntities.Keys.First()))
				{
					if (dlg.ShowDialog() != DialogResult.OK)
						return;
					newEntityName = dlg.EntityName;
				}

				// Perform the update.
				attSet.SetTransactionName(CommandDisplayName);
				// The browser and labels are updated only if the name changed or an earlier step
				// set the flag.
				if (attSet.Update(newEntityName, selectedEntities.Keys.First()) == EntityNameListAttributeSet.UpdateStatus.NameWasModified)
					updateVizAndBrowser = true;

				if (updateVizAndBrowser)
					inventorAddIn.EntityNameBrowserUpdate(updateVizAndBrowser, false);
			}
			catch(Exception exception)
			{
				ShowExceptionDialogLauncher.ShowException(exception, CommandDisplayName);
			}
			finally
			{
				inventorAddIn.MyUserInputEvts.TerminateCommand();
			}
		}
	}


	[AddinCommand("DeleteName", IconRes="geometryNameDelete", CommandType=Inventor.CommandTypesEnum.kFileOperationsCmdType)]
	internal class DeleteNameCommand : NameEntityCommand
	{
		public DeleteNameCommand()
		{
		}

		protected override void OnExecute()
		{
			var selectedEntities = new Dictionary<object, GraphicsNode>();
			if (!GetCommandInputs(selectedEntities, out Document doc))
				return;
			if (!doc.IsModifiable)
			{
				var message = string.Format(CultureInfo.CurrentCulture,
					My.Resources.ExceptionMsgs.CannotEditLibraryDocument,
					CommandDisplayName,
					doc.DisplayName);
				ShowExceptionDialogLauncher.ShowException(new Exception(), CommandDisplayName, message);
				return;
			}

			var inventorAddIn = StandardAddInServer.Instance;
			inventorAddIn.MyUserInputEvts.ActivateCommand();
			Transaction transaction = null;
			// A single entity relies on the attribute set's own transaction name; several entities
			// are grouped in one transaction named after the command.
			if(selectedEntities.Count > 1)
				transaction = TransactionUtil.StartTxn(doc, CommandDisplayName);
			try
			{
				foreach(var pair in selectedEntities)
				{
					var attSet = new EntityNameListAttributeSet(doc, ThisApplication, pair.Value);
					attSet.SetTransactionName(CommandDisplayName);
					attSet.Update(string.Empty, pair.Key); // Remove the name by passing an empty string.
				}
				inventorAddIn.EntityNameBrowserUpdate(false, false);
			}
			catch(Exception exception)
			{
				// On failure, the surrounding transaction, if any, is aborted before the error is
				// shown.
				TransactionUtil.AbortTxn(ref transaction);
				ShowExceptionDialogLauncher.ShowException(exception, CommandDisplayName);
			}
			finally
			{
				TransactionUtil.EndTxn(ref transaction);
				inventorAddIn.MyUserInputEvts.TerminateCommand();
			}
		}
	}


	internal class ShowHideLabelCommand : NameEntityCommand
	{
		public ShowHideLabelCommand()
		{
		}

		protected override void OnExecute()
		{
			var selectedEntities = new Dictionary<object, GraphicsNode>();
			if (GetCommandInputs(selectedEntities, out Document doc))
			{
				StandardAddInServer inventorAddIn = StandardAddInServer.Instance;
				inventorAddIn.MyUserInputEvts.ActivateCommand();
				Transaction transaction = null;
				if(selectedEntities.Count > 1)
					transaction = TransactionUtil.StartTxn(doc, CommandDisplayName);
				try
				{
					foreach(var pair in selectedEntities)
					{
						var attSet = new EntityNameListAttributeSet(doc, ThisApplication, pair.Value);
						attSet.SetTransactionName(CommandDisplayName);
						// Visibility is toggled for each entity separately, so in a mixed
						// selection shown labels hide and hidden labels show.
						attSet.FlipVisibility(pair.Key);
					}
					inventorAddIn.EntityNameBrowserUpdate(false, true);
				}
				catch(Exception exception)
				{
					TransactionUtil.AbortTxn(ref transaction);
					ShowExceptionDialogLauncher.ShowException(exception, CommandDisplayName);
				}
				finally
				{
					TransactionUtil.EndTxn(ref transaction);
					inventorAddIn.MyUserInputEvts.TerminateCommand();
				}
			}
		}
	}
}
