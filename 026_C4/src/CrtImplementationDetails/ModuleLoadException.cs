/*
 * Defines a serializable exception for a failed C++ module load, with message, inner-exception and
 * serialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace CrtImplementationDetails
{
    [Serializable]
    class ModuleLoadException : Exception
    {
        /// <summary>
        /// Message text for a second failure that occurs after the primary load failure.
        /// </summary>
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        #region Constructors

        public ModuleLoadException(String message)
          : base(message) { }
        public ModuleLoadException(String message, Exception innerException)
          : base(message, innerException) { }

        protected ModuleLoadException(SerializationInfo info,
                                      StreamingContext context)
          : base(info, context) { }

        #endregion //Constructors
    }
}
