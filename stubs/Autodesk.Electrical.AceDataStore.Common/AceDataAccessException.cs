// Stand-in for the electrical catalog's data store: the error of a catalog database that can't be reached.
namespace Autodesk.Electrical.AceDataStore.Common
{
    using System;

    public class AceDataAccessException : Exception
    {
        public AceDataAccessException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
