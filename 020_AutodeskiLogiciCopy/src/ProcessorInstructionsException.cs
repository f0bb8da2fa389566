using System;

namespace Autodesk.iLogic.iCopy
{
    /// <summary>
    /// An exception that is thrown if there is a problem validating the instructions
    /// before commencing the actual processing.
    /// </summary>
    [Serializable]

    sealed class ProcessorInstructionsException : Exception
    {
        internal ProcessorInstructionsException(string message)
            : base(message)
        {
        }
    }
}
