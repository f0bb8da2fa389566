using Inventor;

namespace GeneralTools
{
	/// <summary>
	/// The start and end of the interaction, and the subscription of its handlers to the host's events.
	/// </summary>
	public partial class Interaction
	{
		public void StartInteraction(Inventor.Application Application)
		{
			m_InteractionEvents = Application.CommandManager.CreateInteractionEvents();
			m_InteractionEvents.OnTerminate += OnInteractionEvents_Terminate;
			m_InteractionEvents.Start();
		}

		/// <summary>
		/// The command ends the interaction itself, so the host's terminate no longer reaches the command.
		/// </summary>
		public void StopInteraction()
		{
			m_InteractionEvents.OnTerminate -= OnInteractionEvents_Terminate;
			Terminate();
		}

		/// <summary>
		/// The host has select, mouse and triad events (the triad's come from the host only while it shows one); a
		/// keyboard subscription takes nothing.
		/// </summary>
		public void SubscribeToEvent(InteractionTypeEnum InteractionType)
		{
			switch (InteractionType)
			{
				case InteractionTypeEnum.kSelection:
					if (m_SelectEvents == null)
					{
						m_SelectEvents = m_InteractionEvents.SelectEvents;
						m_SelectEvents.OnSelect += SelectEvents_OnSelect;
						m_SelectEvents.OnUnSelect += SelectEvents_OnUnSelect;
					}
					break;
				case InteractionTypeEnum.kMouse:
					if (m_MouseEvents == null)
					{
						m_MouseEvents = m_InteractionEvents.MouseEvents;
						m_MouseEvents.OnMouseDown += MouseEvents_OnMouseDown;
						m_MouseEvents.OnMouseUp += MouseEvents_OnMouseUp;
						m_MouseEvents.OnMouseMove += MouseEvents_OnMouseMove;
						m_MouseEvents.OnMouseClick += MouseEvents_OnMouseClick;
						m_MouseEvents.OnMouseDoubleClick += MouseEvents_OnMouseDoubleClick;
					}
					break;
				case InteractionTypeEnum.kTriad:
					m_TriadEvents = m_InteractionEvents.TriadEvents;
					break;
			}
		}

		public void UnsubscribeFromEvents()
		{
			if (m_SelectEvents != null)
			{
				m_SelectEvents.OnSelect -= SelectEvents_OnSelect;
				m_SelectEvents.OnUnSelect -= SelectEvents_OnUnSelect;
				m_SelectEvents = null;
			}
			if (m_MouseEvents != null)
			{
				m_MouseEvents.OnMouseDown -= MouseEvents_OnMouseDown;
				m_MouseEvents.OnMouseUp -= MouseEvents_OnMouseUp;
				m_MouseEvents.OnMouseMove -= MouseEvents_OnMouseMove;
				m_MouseEvents.OnMouseClick -= MouseEvents_OnMouseClick;
				m_MouseEvents.OnMouseDoubleClick -= MouseEvents_OnMouseDoubleClick;
				m_MouseEvents = null;
			}
			m_TriadEvents = null;
		}
	}
}
