/*
 * Declares Generator, a public class with only an empty parameterless constructor.
 */
namespace ManagedIndexer
{
    public class Generator
    {
        #region Constructors
        public Generator() { }
        #endregion
    }
}
