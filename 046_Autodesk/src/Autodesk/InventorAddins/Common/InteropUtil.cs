using System;
using System.Runtime.InteropServices;

namespace Autodesk.InventorAddins.Common
{
    /// <summary>
    /// Provides utility methods for working with COM Interop objects.
    /// </summary>
    public static class InteropUtil
    {
        #region Public Methods

        #region COM Object Methods
        /// <summary>
        /// Determines if the identities of two Interop objects are identical.
        /// </summary>
        /// <param name="object1">An unknown type.</param>
        /// <param name="object2">An unknown type.</param>
        /// <returns></returns>
        public static bool COMObjectsEqual(object object1, object object2)
        {
            if (object1 == null || object2 == null)
            {
                // Two nulls are equal. Exactly one null is not.
                return object1 == null && object2 == null;
            }

            // The IUnknown pointer is the canonical COM identity, so two wrappers or interfaces of
            // one object compare equal. Each call adds a reference.
            IntPtr ptr1 = Marshal.GetIUnknownForObject(object1);
            IntPtr ptr2 = Marshal.GetIUnknownForObject(object2);
            bool equalObject = ptr1.Equals(ptr2);
            // Both references are released after comparing. Only the pointer values are used.
            Marshal.Release(ptr1);
            Marshal.Release(ptr2);
            return equalObject;
        }
        #endregion

        #endregion
    }
}
