namespace Autodesk.iLogic.Interfaces
{
    using System.Collections;

    /// <summary>
    /// The exceptions that rules threw while they ran, kept until cleared.
    /// </summary>
    public interface ExceptionsLog
    {
        int Count { get; }

        IEnumerable Exceptions { get; }

        void Clear();
    }
}
