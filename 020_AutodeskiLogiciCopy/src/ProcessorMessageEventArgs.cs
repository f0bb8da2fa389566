using System;
using System.ComponentModel;
using System.Text;
using PM = Autodesk.iLogic.iCopy.Resources.ProcessorMessages;

namespace Autodesk.iLogic.iCopy
{
    /// <summary>
    /// Supplies information about a processor message.
    /// </summary>
    public class ProcessorMessageEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Gets the ProcessorMessageType enum value.
        /// </summary>
        public ProcessorMessageType MessageType
        {
            get;
            private set;
        }

        /// <summary>
        /// Constructs an instance of the class.
        /// </summary>
        /// <param name="messageType">Type of processor message</param>
        /// <param name="context">Dictionary of name/value pairs containing information about the processor message</param>
        internal ProcessorMessageEventArgs(ProcessorMessageType messageType, ProcessorContext context)
        {
            MessageType = messageType;
            m_context = context;
        }

        /// <summary>
        /// Gets if there is specific context for this message.
        /// </summary>
        public bool HasContext
        {
            get
            {
                return Context != null;
            }
        }

        /// <summary>
        /// Gets the context information for this message.
        /// </summary>
        public ProcessorContext Context
        {
            get
            {
                return m_context;
            }
        }

        /// <summary>
        /// Gets the descriptive message for this processor message.
        /// </summary>
        public string Message
        {
            get
            {
                // try to find a resource string for this message
                string resourceKey = MessageType.ToString();
                string message = PM.ResourceManager.GetString(resourceKey);
                if (message == null)
                {
                    // didn't find a resource string, so just return the name of the message
                    message = MessageType.ToString();
                }
                return message;
            }
        }

        /// <summary>
        /// Message text, then one "key = value" line per context entry when context is present.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(Message);
            if (HasContext)
            {
                sb.AppendLine();
                sb.AppendLine("Context:");
                foreach (string key in Context.Keys)
                {
                    sb.AppendFormat("  {0} = {1}", key, Context[key]).AppendLine();
                }
            }
            return sb.ToString();
        }

        ProcessorContext m_context;
    }
}
