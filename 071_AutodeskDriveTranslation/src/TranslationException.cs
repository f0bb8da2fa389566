using System;

namespace Autodesk.DriveTranslation
{
    /// <summary>
    /// Exception raised when a step of the file translation fails
    /// </summary>
    internal sealed class TranslationException : Exception
    {
        public TranslationException(string message) : base(message)
        {
        }

        public TranslationException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
