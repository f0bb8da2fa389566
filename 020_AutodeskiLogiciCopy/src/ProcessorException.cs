using System;

namespace Autodesk.iLogic.iCopy
{
    /// <summary>
    /// Exception that is thrown if the processor encounters an error.
    /// </summary>
    [Serializable]

    sealed class ProcessorException : Exception
    {
        internal ProcessorException(string message)
            : base(message)
        {
        }

        internal ProcessorException(string message, Exception ex)
            : base(message, ex)
        {
        }
    }
}
