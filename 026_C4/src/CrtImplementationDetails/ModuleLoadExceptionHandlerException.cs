/*
 * Extends ModuleLoadException to carry a nested exception alongside the primary InnerException,
 * for a failure raised while the primary one is being handled. The nested exception is held in
 * m_outer through NestedException, saved to serialization data under the key NestedException and
 * read back from it, and printed by ToString in a fixed layout.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace CrtImplementationDetails
{
    [Serializable]
    class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        #region Constructors

        public ModuleLoadExceptionHandlerException(String message, Exception innerException, Exception nestedException)
          : base(message, innerException)
        {
            this.NestedException = nestedException;
        }

        protected ModuleLoadExceptionHandlerException(SerializationInfo info,
                                                      StreamingContext context)
          : base(info, context)
        {
            // Restores the nested exception that GetObjectData stored under the same key, so it
            // survives a serialization round trip.
            this.NestedException = (Exception)info.GetValue("NestedException", typeof(Exception));
        }

        #endregion //Constructors

        #region Methods

        public override string ToString()
        {
            String nested;
            if (InnerException != null)
                nested = InnerException.ToString();
            else
                nested = string.Empty;
            String outer;
            if (NestedException != null)
                outer = NestedException.ToString();
            else
                outer = string.Empty;

            // Fills formatString with the runtime type, the message, the primary exception text
            // and the nested exception text. A missing part becomes an empty string, so the start
            // and end markers for both sections always appear.
            String message = String.Format(CultureInfo.CurrentCulture, formatString, GetType(), Message ?? string.Empty, nested ?? string.Empty, outer ?? string.Empty);
            return message;
        }

        [System.Security.SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Adds the nested exception after the base data, under the key that the serialization
            // constructor reads.
            info.AddValue("NestedException", this.NestedException, typeof(Exception));
        }

        #endregion //Methods

        #region Properties

        public Exception NestedException
        {
            get { return this.m_outer; }
            set { this.m_outer = value; }
        }

        #endregion

        #region Fields

        const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

        private Exception m_outer;

        #endregion //Fields
    }
}
