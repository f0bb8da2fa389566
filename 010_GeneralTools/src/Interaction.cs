/*
 * Relays Inventor interaction events to a single parent Command object. Each mouse, selection and
 * triad handler passes its arguments to the same-named method on m_ParentCmd. SetParentCmd
 * therefore has to be called before any event is raised, or the forward fails on a null reference.
 * When the interaction terminates, the class stops m_InteractionEvents and calls
 * UnsubscribeFromEvents before asking the parent command to stop.
 */
using Inventor;
using Microsoft.VisualBasic.CompilerServices;

namespace GeneralTools
{
	/// <summary>
	/// Kinds of interaction the class can be set up for; kSelection is the zero value, so it is
	/// what a fresh array of these holds.
	/// </summary>
	public enum InteractionTypeEnum
	{
		kSelection,
		kMouse,
		kKeyboard,
		kTriad
	}
	public partial class Interaction
	{
		/// <summary>
		/// Event source that Terminate stops; the InteractionEvents property returns this same
		/// reference.
		/// </summary>
		private Inventor.InteractionEvents m_InteractionEvents;
		private Inventor.SelectEvents m_SelectEvents;
		private Inventor.MouseEvents m_MouseEvents;
		private Inventor.TriadEvents m_TriadEvents;
		private Command m_ParentCmd;
		private InteractionTypeEnum[] m_InteractionTypeArray;
		public Inventor.InteractionEvents InteractionEvents
		{
			get
			{
				Inventor .InteractionEvents interactionEvents = m_InteractionEvents;
				return interactionEvents;
			}
			set
			{

			}
		}
		public Interaction()
		{
			// All ten slots start as kSelection, because enum arrays default to zero and
			// Initialize leaves enum elements unchanged.
			m_InteractionTypeArray = new InteractionTypeEnum[10];
			m_InteractionTypeArray.Initialize();
		}
		/// <summary>
		/// Stops the interaction first and then calls UnsubscribeFromEvents; it throws
		/// NullReferenceException if m_InteractionEvents was never set.
		/// </summary>
		private void Terminate()
		{
			m_InteractionEvents.Stop();
			UnsubscribeFromEvents();
		}


		/// <summary>
		/// A later call replaces the stored command, so only the most recently set command receives
		/// forwarded events.
		/// </summary>
		public void SetParentCmd(Command Command)
		{
			m_ParentCmd = Command;
		}
		
		/// <summary>
		/// Local cleanup runs before StopCommand, so the parent is told to stop after this object
		/// has stopped its own interaction.
		/// </summary>
		private void OnInteractionEvents_Terminate()
		{
			Terminate();
			m_ParentCmd.StopCommand();
		}


		/// <summary>
		/// Mouse handlers pass the model point, the 2D view point and the view through without
		/// conversion.
		/// </summary>
		public void MouseEvents_OnMouseDown(MouseButtonEnum Button, ShiftStateEnum ShiftKeys, Inventor.Point ModelPosition, Inventor.Point2d ViewPosition, Inventor.View View)
		{
			m_ParentCmd.MouseEvents_OnMouseDown(Button, ShiftKeys, ModelPosition, ViewPosition, View);
		}

		public void MouseEvents_OnMouseUp(MouseButtonEnum Button, ShiftStateEnum ShiftKeys, Inventor.Point pModelPosition, Inventor.Point2d pViewPosition, Inventor.View pView)
		{
			m_ParentCmd.MouseEvents_OnMouseUp(Button, ShiftKeys, pModelPosition, pViewPosition, pView);
		}

		public void MouseEvents_OnMouseMove(MouseButtonEnum Button, ShiftStateEnum ShiftKeys, Inventor.Point pModelPosition, Inventor.Point2d pViewPosition, Inventor.View pView)
		{
			m_ParentCmd.MouseEvents_OnMouseMove(Button, ShiftKeys, pModelPosition, pViewPosition, pView);
		}

		public void MouseEvents_OnMouseClick(MouseButtonEnum Button, ShiftStateEnum ShiftKeys, Inventor.Point pModelPosition, Inventor.Point2d pViewPosition, Inventor.View pView)
		{
			m_ParentCmd.MouseEvents_OnMouseClick(Button, ShiftKeys, pModelPosition, pViewPosition, pView);
		}

		public void MouseEvents_OnMouseDoubleClick(MouseButtonEnum Button, ShiftStateEnum ShiftKeys, Inventor.Point pModelPosition, Inventor.Point2d pViewPosition, Inventor.View pView)
		{
			m_ParentCmd.MouseEvents_OnMouseDoubleClick(Button, ShiftKeys, pModelPosition, pViewPosition, pView);
		}
	
		/// <summary>
		/// PreSelectEntity and DoHighlight stay by reference, so a change the command makes, such
		/// as replacing the entity or clearing DoHighlight, flows back to the code that raised the
		/// event.
		/// </summary>
		public void SelectEvents_OnPreSelect(ref object PreSelectEntity, ref bool DoHighlight, Inventor.ObjectCollection MorePreSelectEntities, Inventor.SelectionDeviceEnum SelectionDevice, Inventor.Point ModelPosition, Inventor.Point2d ViewPosition, Inventor.View View)
		{
			m_ParentCmd.SelectEvents_OnPreSelect(ref PreSelectEntity, ref DoHighlight, MorePreSelectEntities, SelectionDevice, ModelPosition, ViewPosition, View);
		}

		public void SelectEvents_OnPreSelectMouseMove(Inventor.ObjectsEnumerator JustSelectedEntities, Inventor.SelectionDeviceEnum SelectionDevice, Inventor.Point ModelPosition, Inventor.Point2d ViewPosition, Inventor.View View)
		{
			m_ParentCmd.SelectEvents_OnPreSelectMouseMove(JustSelectedEntities, SelectionDevice, ModelPosition, ViewPosition, View);
		}

		public void SelectEvents_OnStopPreSelect(Inventor.ObjectsEnumerator JustSelectedEntities, Inventor.SelectionDeviceEnum SelectionDevice, Inventor.Point ModelPosition, Inventor.Point2d ViewPosition, Inventor.View View)
		{
			m_ParentCmd.SelectEvents_OnStopPreSelect(JustSelectedEntities, SelectionDevice, ModelPosition, ViewPosition, View);
		}

		public void SelectEvents_OnUnSelect(Inventor.ObjectsEnumerator JustSelectedEntities, Inventor.SelectionDeviceEnum SelectionDevice, Inventor.Point ModelPosition, Inventor.Point2d ViewPosition, Inventor.View View)
		{
			m_ParentCmd.SelectEvents_OnUnSelect(JustSelectedEntities, SelectionDevice, ModelPosition, ViewPosition, View);
		}

		public void SelectEvents_OnSelect(Inventor.ObjectsEnumerator JustSelectedEntities, Inventor.SelectionDeviceEnum SelectionDevice, Inventor.Point ModelPosition, Inventor.Point2d ViewPosition, Inventor.View View)
		{
			m_ParentCmd.SelectEvents_OnSelect(JustSelectedEntities, SelectionDevice, ModelPosition, ViewPosition, View);
		}
		

		public void TriadEvents_OnActivate(Inventor.NameValueMap Context, ref HandlingCodeEnum HandlingCode)
		{
			// HandlingCode goes by reference here, so the command's chosen handling code is
			// returned to the caller.
			m_ParentCmd.TriadEvents_OnActivate(Context, ref HandlingCode);
		}

		public void TriadEvents_OnMove(TriadSegmentEnum SelectedTriadSegment, ShiftStateEnum ShiftKeys, Inventor.Matrix CoordinateSystem, Inventor.NameValueMap Context, ref HandlingCodeEnum HandlingCode)
		{
			m_ParentCmd.TriadEvents_OnMove(SelectedTriadSegment, ShiftKeys, CoordinateSystem, Context, HandlingCode);
		}

		public void TriadEvents_OnEndMove(TriadSegmentEnum SelectedTriadSegment, ShiftStateEnum ShiftKeys, Inventor.Matrix CoordinateSystem, Inventor.NameValueMap Context, HandlingCodeEnum HandlingCode)
		{
			m_ParentCmd.TriadEvents_OnEndMove(SelectedTriadSegment, ShiftKeys, CoordinateSystem, Context, HandlingCode);
		}

		public void TriadEvents_OnStartMove(TriadSegmentEnum SelectedTriadSegment, ShiftStateEnum ShiftKeys, Inventor.Matrix CoordinateSystem, Inventor.NameValueMap Context, ref HandlingCodeEnum HandlingCode)
		{
			m_ParentCmd.TriadEvents_OnStartMove(SelectedTriadSegment, ShiftKeys, CoordinateSystem, Context, HandlingCode);
		}

		public void TriadEvents_OnSegmentSelectionChange(TriadSegmentEnum SelectedTriadSegment, ShiftStateEnum ShiftKeys, Inventor.Matrix CoordinateSystem, Inventor.NameValueMap Context, HandlingCodeEnum HandlingCode)
		{
			m_ParentCmd.TriadEvents_OnSegmentSelectionChange(SelectedTriadSegment, ShiftKeys, CoordinateSystem, Context, HandlingCode);
		}

		public void TriadEvents_OnTerminate(TriadSegmentEnum SelectedTriadSegment, ShiftStateEnum ShiftKeys, Inventor.Matrix CoordinateSystem, Inventor.NameValueMap Context, HandlingCodeEnum HandlingCode)
		{
			m_ParentCmd.TriadEvents_OnTerminate(SelectedTriadSegment, ShiftKeys, CoordinateSystem, Context, HandlingCode);
		}

	}
	
}
