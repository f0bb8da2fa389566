/*
 * Declares FromNewToOld, a public class with only an empty parameterless constructor.
 */
namespace Translators
{
    public class FromNewToOld
    {
        #region Constructors
        public FromNewToOld() { }
        #endregion
    }
}
