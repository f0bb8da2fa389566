// Stand-in for the CAD host's API: one interaction at a time; starting one terminates the one that runs.
namespace Inventor
{
    public partial class InteractionEventsObject : InteractionEvents
    {
        private readonly CommandManagerObject m_commandManager;
        private bool m_suspended;

        internal InteractionEventsObject(CommandManagerObject commandManager)
        {
            m_commandManager = commandManager;
        }

        public event InteractionEventsSink_OnActivateEventHandler OnActivate;
        public event InteractionEventsSink_OnTerminateEventHandler OnTerminate;
        public event InteractionEventsSink_OnSuspendEventHandler OnSuspend;
        public event InteractionEventsSink_OnResumeEventHandler OnResume;
        public event InteractionEventsSink_OnHelpEventHandler OnHelp;

        public bool IsRunning => m_commandManager.ActiveInteraction == this;

        public void Start()
        {
            if (IsRunning)
            {
                return;
            }
            m_commandManager.ActiveInteraction?.Stop();
            m_commandManager.ActiveInteraction = this;
            OnActivate?.Invoke();
        }

        public void Stop()
        {
            if (!IsRunning)
            {
                return;
            }
            m_commandManager.ActiveInteraction = null;
            OnTerminate?.Invoke();
        }

        /// <summary>The host suspends a running interaction while another window takes the input.</summary>
        public void Suspend(bool suspend)
        {
            if (!IsRunning || m_suspended == suspend)
            {
                return;
            }
            m_suspended = suspend;
            if (suspend)
            {
                OnSuspend?.Invoke();
            }
            else
            {
                OnResume?.Invoke();
            }
        }

        /// <summary>F1 while the interaction runs.</summary>
        public HandlingCodeEnum Help(NameValueMap context)
        {
            HandlingCodeEnum handlingCode = HandlingCodeEnum.kEventNotHandled;
            OnHelp?.Invoke(EventTimingEnum.kBefore, context, out handlingCode);
            return handlingCode;
        }

        public KeyboardEvents KeyboardEvents { get; } = new KeyboardEventsObject();
        /// <summary>The document that was active when the interaction was made.</summary>
        public Document TargetDocument => m_commandManager.Application?.ActiveDocument;
    }
}
