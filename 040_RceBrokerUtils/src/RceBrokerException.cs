using System;

namespace RceBrokerUtils
{
    /// <summary>
    /// Defines the exception class
    /// </summary>
    [Serializable]
    public class RceBrokerException : Exception
    {
        #region meta
        /// <summary>Initializes a new instance of the <see cref="RceBrokerException"/> class</summary>
        /// <param name="message">Error message</param>

        public RceBrokerException(string message) : base(message) { }

        /// <summary>Initializes a new instance of the <see cref="RceBrokerException"/> class</summary>
        /// <param name="message">Error message</param>
        /// <param name="inner">Inner exception</param>

        public RceBrokerException(string message, Exception inner) : base(message, inner) { }

        #endregion
    }
}
