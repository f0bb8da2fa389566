/*
 * Interactive drawing command that turns picked drawing curves and linear dimensions into code
 * shown in a dockable code clipboard window. The factory enables it only while a drawing document
 * is being edited with a sheet as the edit object. On start it forces command prompt tooltips on,
 * sets selection filters and handlers, and captures what is already selected; each later pick adds
 * code through CodeWriter and refreshes the dialog. Termination closes the window, restores the
 * tooltip setting and removes the handlers, and Enter ends the command.
 */
using System;
using System.Windows.Forms;
using Autodesk.InventorAddins.Common;
using Autodesk.iLogic.Core.ManagedDrawing;
using Inventor;
using iLogic.EntityNameStorage;
using iLogic.ManagedDrawing;

namespace iLogic.Commands
{
	internal class DrawingGenerateCodeCommandFactory : AddinBaseCommandFactory
	{
		internal DrawingGenerateCodeCommandFactory()
            : base(typeof(DrawingGenerateCodeCommand))
		{
		}

		public override bool CommandIsEnabled
		{
			get
            {
                var inventorApp = StandardAddInServer.Instance.Application;
                return
		            inventorApp.ActiveEditDocument is DrawingDocument &&
		            inventorApp.ActiveEditObject is Sheet;
            }
		}
	}

	[AddinCommand("DrawingGenerateCode", IconRes = "geometryNameAssign", CommandType = Inventor.CommandTypesEnum.kFileOperationsCmdType)]
	internal partial class DrawingGenerateCodeCommand : InteractiveCommand
	{
		private SelectEvents _selectEvents;
		private KeyboardEvents _keyboardEvents;
		private DrawingCurveCapture _drawingCurveCapture = new DrawingCurveCapture();
		/// <summary>
		/// Built around the same curve capture instance that this command uses for curves.
		/// </summary>
		private readonly DrawingAnnotationsCapture _drawingAnnotationsCapture;
		/// <summary>
		/// Holds the user's tooltip setting from before the command; tooltips are switched on only
		/// when it was false, and switched back off at termination only in that case.
		/// </summary>
		private bool _savedShowCommandTooltips;
		private CodeClipboardDockableWindow _dockableWindow;

		public DrawingGenerateCodeCommand()
            : base(StandardAddInServer.Instance.Application)
		{
			_drawingAnnotationsCapture = new DrawingAnnotationsCapture(_drawingCurveCapture);
		}

		protected override void OnExecuteCommand()
		{
			base.OnExecuteCommand();

			_savedShowCommandTooltips = ThisApplication.GeneralOptions.ShowCommandPromptTooltips;
			if(!_savedShowCommandTooltips)
				ThisApplication.GeneralOptions.ShowCommandPromptTooltips = true;

			_selectEvents = InteractionEvents.SelectEvents;
			// Mouse-move events are off, and single-select is off so that several entities can be
			// picked; only the filter types added next are selectable.
			_selectEvents.MouseMoveEnabled = false;
			_selectEvents.SingleSelectEnabled = false;
			AddSelectionFilters();
			_keyboardEvents = InteractionEvents.KeyboardEvents;
			AddHandlers();

			// Entities selected before the command started are captured first, so their code is in
			// the clipboard before the user picks anything.
			ProcessEntitiesInSelectSet();

			ThisApplication.StatusBarText = My.Resources.StringsA1.SelectEntityToCreateCode;

			UpdateCodeDialog();
		}
		
		protected override void CreateDialog()
		{
			_dockableWindow = new CodeClipboardDockableWindow(ThisApplication, StandardAddInServer.Instance.ClientIdString);
			Form dialog = _dockableWindow.Create(DialogCreator);
			Dialog = dialog;
			WindowsFormsUtils.SetForeground(new IntPtr(ThisApplication.MainFrameHWND));
		}
		
		private Form DialogCreator()
		{
			// The dialog gets OnClearClipboard, so clearing the code also resets the selections;
			// it has no border because it sits inside the dockable window.
			return new CodeClipboardDialog(OnClearClipboard)
			{
				FormBorderStyle = FormBorderStyle.None
			};
		}

		protected override void OnTerminate()
		{
			if (Dialog != null)
			{
				DialogResult result = Dialog.DialogResult;
			}

			_dockableWindow.Close();

			if(!_savedShowCommandTooltips)
				ThisApplication.GeneralOptions.ShowCommandPromptTooltips = false;

			RemoveHandlers();
		}

		/// <summary>
		/// Chooses highlighting and status text while the cursor hovers. Capturable curves show
		/// their model entity name, an assembly-feature message (unhighlighted) or a no-name
		/// message. Capturable annotations are highlighted without text. Other dimensions, notes,
		/// centerlines, centermarks and balloons are highlighted with their entity name or a
		/// no-name message. Everything else is left unhighlighted.
		/// </summary>
		private void OnPreSelect(
            ref object PreSelectEntity,
            out bool DoHighlight,
            ref ObjectCollection MorePreSelectEntities,
            SelectionDeviceEnum SelectionDevice,
            Point ModelPosition,
            Point2d ViewPosition,
			Inventor.View View)
		{
			InteractionEvents.StatusBarText = null;
			DoHighlight = false;

            if (DrawingCurveCapture.EntityCanBeCaptured(PreSelectEntity))
            {
	            DoHighlight = true;

	            ModelEntityFinder modelEntityFinder = null;
	            // If no finder can be built, the curve stays highlighted and the status text stays
	            // null.
	            try
	            {
		            modelEntityFinder = new ModelEntityFinder(PreSelectEntity);
	            }
	            catch(Exception)
	            {
	            }
				if (modelEntityFinder != null)
	            {
				    string modelEntityName = modelEntityFinder.ModelEntityName;
				    if(!string.IsNullOrEmpty(modelEntityName))
				    {
					    InteractionEvents.StatusBarText = modelEntityName;
				    }
				    else // no etoName found
				    {
		                if (modelEntityFinder.ModelNativeEntity is null && modelEntityFinder.AffectedByAssemblyFeature)
		                {
			                InteractionEvents.StatusBarText = My.Resources.StringsA1.ResultOfAssemblyFeature;
			                DoHighlight = false; // we don't want user to capture it, because we don't support it yet
		                }
		                else
		                {
			                InteractionEvents.StatusBarText = My.Resources.StringsA1.EntityHasNoNameTooltip;
		                }
			        }
                }
            }
            // sometimes it's one of the main annotation entities
            else if (DrawingAnnotationsCapture.AnnotationCanBeCaptured(PreSelectEntity))
            {
	            DoHighlight = true;
            }
            else
            {
	            // Any type not listed in CouldBeManagedDrawingEntity ends here without
	            // highlighting.
	            if (!CouldBeManagedDrawingEntity(PreSelectEntity))
	            {
		            DoHighlight = false;
		            return;
	            }

	            DoHighlight = true; // we can support it
				string entityName = EntityNameUtil.GetEntityName(PreSelectEntity);
				if (!string.IsNullOrEmpty(entityName))
				{
					InteractionEvents.StatusBarText = entityName;
				}
				else // no etoName found
				{
					InteractionEvents.StatusBarText = My.Resources.StringsA1.EntityHasNoNameTooltip;
				}
            }
		}

		private void OnStopPreSelect(Point ModelPosition, Point2d ViewPosition, Inventor.View View)
		{
			// When the cursor leaves an entity, the select prompt comes back if tooltips were on
			// before the command; otherwise the text is cleared.
			if(_savedShowCommandTooltips)
				InteractionEvents.StatusBarText = My.Resources.StringsA1.SelectEntityToCreateCode;
			else
				InteractionEvents.StatusBarText = null;
		}

		private void OnSelect(
            ObjectsEnumerator JustSelectedEntities,
            SelectionDeviceEnum SelectionDevice,
            Point ModelPosition,
            Point2d ViewPosition,
			Inventor.View View)
	    {
		    _dockableWindow.EnsureVisible();

		    System.Collections.Generic.List<object> managedEntities = new System.Collections.Generic.List<object>();
		    foreach (object selectedEntity in JustSelectedEntities)
		    {
				if (DrawingCurveCapture.EntityCanBeCaptured(selectedEntity))
				{
					// Item1 adds code only when it carries a model entity name; Item2 marks the
					// entity as managed, which keeps it out of the selection afterwards.
					var captureResult = _drawingCurveCapture.CaptureEntityIfPossible(selectedEntity);
					var entityFinder = captureResult.Item1;
					if(entityFinder != null && !string.IsNullOrEmpty(entityFinder.ModelEntityName))
					{
						CodeWriter.AddItem(entityFinder);
						InteractionEvents.StatusBarText = entityFinder.ModelEntityName;
					}
					if(captureResult.Item2)
						managedEntities.Add(selectedEntity);
				}
				else if (DrawingAnnotationsCapture.AnnotationCanBeCaptured(selectedEntity))
				{
					// Only linear general dimensions produce code here. The capture is initialized
					// with the dimension's parent and is given the code already written.
					LinearGeneralDimension dimension = selectedEntity as LinearGeneralDimension;
					if (dimension != null)
					{
						_drawingAnnotationsCapture.Init(dimension.Parent);
						CodeWriter.AddText(_drawingAnnotationsCapture.CaptureCurrentState(dimension, CodeWriter.ExistingCode));
					}
				}
			}

		    // Each picked entity is removed from the selection and re-added unless it is managed,
		    // so managed entities end up deselected and the others stay selected.
		    foreach (object selectedEntity in JustSelectedEntities)
			{
				_selectEvents.RemoveFromSelectedEntities(selectedEntity);
				if (!managedEntities.Contains(selectedEntity))
				{
					_selectEvents.AddToSelectedEntities(selectedEntity);
				}
			}

			UpdateCodeDialog();
		}

		private void AddSelectionFilters()
		{
			_selectEvents.AddSelectionFilter(SelectionFilterEnum.kDrawingCurveSegmentFilter);
			_selectEvents.AddSelectionFilter(SelectionFilterEnum.kDrawingDimensionFilter);
			_selectEvents.AddSelectionFilter(SelectionFilterEnum.kDrawingNoteFilter);
			_selectEvents.AddSelectionFilter(SelectionFilterEnum.kDrawingCenterlineFilter);
			_selectEvents.AddSelectionFilter(SelectionFilterEnum.kDrawingCentermarkFilter);
			_selectEvents.AddSelectionFilter(SelectionFilterEnum.kDrawingBalloonFilter);
			_selectEvents.AddSelectionFilter(SelectionFilterEnum.kDrawingDefaultFilter);
		}

	    private bool CouldBeManagedDrawingEntity(object ent)
	    {
		    return ent is DrawingDimension
			    || ent is GeneralNote
			    || ent is LeaderNote
			    || ent is HoleThreadNote
			    || ent is Centerline
			    || ent is Centermark
			    || ent is Balloon
			    ;
	    }

        private void ProcessEntitiesInSelectSet()
        {
	        var selSet = ((Document)ThisApplication.ActiveEditDocument).SelectSet;

	        // Select events are disabled while entities are added to the selection here, so
	        // OnSelect does not run for them; the finally block enables them again.
	        _selectEvents.Enabled = false;
	        try
	        {
		        foreach (object item in selSet)
		        {
			        if (DrawingCurveCapture.EntityCanBeCaptured(item))
			        {
						_selectEvents.AddToSelectedEntities(item);
				        // Unlike OnSelect, every capturable curve is selected and its finder is
				        // added without checking its name or whether it is managed.
				        CodeWriter.AddItem(_drawingCurveCapture.CaptureEntity(item).Item1);
			        }
			        else if (DrawingAnnotationsCapture.AnnotationCanBeCaptured(item))
			        {
				        LinearGeneralDimension dimension = item as LinearGeneralDimension;
				        if (dimension != null)
				        {
					        _drawingAnnotationsCapture.Init(dimension.Parent);
					        CodeWriter.AddText(_drawingAnnotationsCapture.CaptureCurrentState(dimension, CodeWriter.ExistingCode));
				        }
			        }
		        }
	        }
	        finally
	        {
		        _selectEvents.Enabled = true;
	        }
        }

		private void UpdateCodeDialog()
		{
			(Dialog as CodeClipboardDialog)?.UpdateCode();
		}

		private void OnClearClipboard()
		{
			_selectEvents.ResetSelections();
		}

		private void OnKeyPress(int keyAscii)
		{
			// Key code 13 is Enter, which terminates the command.
			if(keyAscii == 13) // Enter Key
				Terminate();
		}
	}
}
