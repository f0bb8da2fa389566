// Stand-in for the electrical catalog's shared controls: the user cancelled.
namespace Autodesk.Electrical.SharedControl
{
    using System;

    public class UserAbortException : Exception
    {
        public UserAbortException(string message) : base(message)
        {
        }
    }
}
