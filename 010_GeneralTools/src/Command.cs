/*
 * Base class for add-in commands, each run by its own Interaction created against
 * Globals.InventorApplication. A click goes through OnExecute, which restarts a running command,
 * and StartCommand builds the interaction, links it back to this command and starts it.
 * StopCommand clears this object's state before ending that interaction. The subscribe forwards
 * use the current interaction, so they work only between StartCommand and StopCommand.
 */
using Inventor;

namespace GeneralTools
{
	/// <summary>
	/// The base of the add-in's commands: a command runs inside its own interaction, subscribes to the interaction's
	/// events that it needs, and gets them through the forwards below, which do nothing unless a command overrides them.
	/// </summary>
	public abstract class Command
	{
		/// <summary>
		/// The interaction of the current run; null before the first start and after every stop.
		/// </summary>
		protected Interaction m_Interaction;
		/// <summary>
		/// Set true only after StartInteraction returns; cleared by StopCommand together with
		/// m_Interaction.
		/// </summary>
		protected bool m_CommandIsRunning;

		/// <summary>
		/// The button's click: a command that still runs is stopped before it starts again.
		/// </summary>
		public virtual void OnExecute(NameValueMap Context)
		{
			// So a second click on a running command gives a fresh Interaction rather than a
			// second one alongside the first.
			if (m_CommandIsRunning)
			{
				StopCommand();
			}
			StartCommand();
		}

		public virtual void StartCommand()
		{
			m_Interaction = new Interaction();
			m_Interaction.SetParentCmd(this);
			m_Interaction.StartInteraction(Globals.InventorApplication);
			// Raised last, after the interaction has been started.
			m_CommandIsRunning = true;
		}

		/// <summary>
		/// Ends the interaction; the host's terminate of that interaction comes back here, when the command is already
		/// stopping, and finds nothing left to stop.
		/// </summary>
		public virtual void StopCommand()
		{
			// Taken into a local so the field and flag are cleared before StopInteraction runs; a
			// second StopCommand then does nothing.
			Interaction interaction = m_Interaction;
			m_Interaction = null;
			m_CommandIsRunning = false;
			if (interaction != null)
			{
				interaction.StopInteraction();
			}
		}

		public abstract void ExecuteCommand();

		public void SubscribeToEvent(InteractionTypeEnum InteractionType)
		{
			// m_Interaction is null outside a run, so calling this before StartCommand or after
			// StopCommand throws NullReferenceException.
			m_Interaction.SubscribeToEvent(InteractionType);
		}

		public void UnsubscribeFromEvents()
		{
			m_Interaction.UnsubscribeFromEvents();
		}

		/// <summary>
		/// Whether the command belongs on the context menu now.
		/// </summary>
		public virtual bool AddToContextMenu()
		{
			// By default a command never offers itself on the context menu; a subclass overrides
			// this to say when it should.
			return false;
		}

		public virtual void MouseEvents_OnMouseDown(MouseButtonEnum Button, ShiftStateEnum ShiftKeys, Inventor.Point ModelPosition, Inventor.Point2d ViewPosition, Inventor.View View)
		{
		}

		public virtual void MouseEvents_OnMouseUp(MouseButtonEnum Button, ShiftStateEnum ShiftKeys, Inventor.Point ModelPosition, Inventor.Point2d ViewPosition, Inventor.View View)
		{
		}

		public virtual void MouseEvents_OnMouseMove(MouseButtonEnum Button, ShiftStateEnum ShiftKeys, Inventor.Point ModelPosition, Inventor.Point2d ViewPosition, Inventor.View View)
		{
		}

		public virtual void MouseEvents_OnMouseClick(MouseButtonEnum Button, ShiftStateEnum ShiftKeys, Inventor.Point ModelPosition, Inventor.Point2d ViewPosition, Inventor.View View)
		{
		}

		public virtual void MouseEvents_OnMouseDoubleClick(MouseButtonEnum Button, ShiftStateEnum ShiftKeys, Inventor.Point ModelPosition, Inventor.Point2d ViewPosition, Inventor.View View)
		{
		}

		/// <summary>
		/// PreSelectEntity and DoHighlight are passed by ref, so an override can swap the entity or
		/// turn highlighting off and the caller sees the change.
		/// </summary>
		public virtual void SelectEvents_OnPreSelect(ref object PreSelectEntity, ref bool DoHighlight, Inventor.ObjectCollection MorePreSelectEntities, Inventor.SelectionDeviceEnum SelectionDevice, Inventor.Point ModelPosition, Inventor.Point2d ViewPosition, Inventor.View View)
		{
		}

		public virtual void SelectEvents_OnPreSelectMouseMove(Inventor.ObjectsEnumerator JustSelectedEntities, Inventor.SelectionDeviceEnum SelectionDevice, Inventor.Point ModelPosition, Inventor.Point2d ViewPosition, Inventor.View View)
		{
		}

		public virtual void SelectEvents_OnStopPreSelect(Inventor.ObjectsEnumerator JustSelectedEntities, Inventor.SelectionDeviceEnum SelectionDevice, Inventor.Point ModelPosition, Inventor.Point2d ViewPosition, Inventor.View View)
		{
		}

		public virtual void SelectEvents_OnUnSelect(Inventor.ObjectsEnumerator JustSelectedEntities, Inventor.SelectionDeviceEnum SelectionDevice, Inventor.Point ModelPosition, Inventor.Point2d ViewPosition, Inventor.View View)
		{
		}

		public virtual void SelectEvents_OnSelect(Inventor.ObjectsEnumerator JustSelectedEntities, Inventor.SelectionDeviceEnum SelectionDevice, Inventor.Point ModelPosition, Inventor.Point2d ViewPosition, Inventor.View View)
		{
		}

		/// <summary>
		/// Only this triad handler takes HandlingCode by ref, so only here can an override hand a
		/// handling code back.
		/// </summary>
		public virtual void TriadEvents_OnActivate(Inventor.NameValueMap Context, ref HandlingCodeEnum HandlingCode)
		{
		}

		/// <summary>
		/// HandlingCode is passed by value here and in the other triad handlers, so assigning it
		/// has no effect outside the override.
		/// </summary>
		public virtual void TriadEvents_OnMove(TriadSegmentEnum SelectedTriadSegment, ShiftStateEnum ShiftKeys, Inventor.Matrix CoordinateSystem, Inventor.NameValueMap Context, HandlingCodeEnum HandlingCode)
		{
		}

		public virtual void TriadEvents_OnEndMove(TriadSegmentEnum SelectedTriadSegment, ShiftStateEnum ShiftKeys, Inventor.Matrix CoordinateSystem, Inventor.NameValueMap Context, HandlingCodeEnum HandlingCode)
		{
		}

		public virtual void TriadEvents_OnStartMove(TriadSegmentEnum SelectedTriadSegment, ShiftStateEnum ShiftKeys, Inventor.Matrix CoordinateSystem, Inventor.NameValueMap Context, HandlingCodeEnum HandlingCode)
		{
		}

		public virtual void TriadEvents_OnSegmentSelectionChange(TriadSegmentEnum SelectedTriadSegment, ShiftStateEnum ShiftKeys, Inventor.Matrix CoordinateSystem, Inventor.NameValueMap Context, HandlingCodeEnum HandlingCode)
		{
		}

		public virtual void TriadEvents_OnTerminate(TriadSegmentEnum SelectedTriadSegment, ShiftStateEnum ShiftKeys, Inventor.Matrix CoordinateSystem, Inventor.NameValueMap Context, HandlingCodeEnum HandlingCode)
		{
		}
	}
}
