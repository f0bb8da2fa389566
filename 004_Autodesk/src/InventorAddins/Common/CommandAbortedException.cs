/*
 * Exception a command throws to abort processing. Every constructor chains into the last one,
 * which prefixes the message with "Processing aborted: " and formats it with the current culture.
 */
using System;
using System.Globalization;
using System.Windows.Forms;


namespace Autodesk.InventorAddins.Common
{
    [Serializable()]
    public class CommandAbortedException : Exception
    {
        public CommandAbortedException()
            : this(string.Empty)
        {
        }

        public CommandAbortedException(string message)
            : this(message, null)
        {
        }

        public CommandAbortedException(string message, Exception innerException)
            : base(string.Format(CultureInfo.CurrentCulture, "Processing aborted: {0}", message), innerException)
        {
        }
    }

}
