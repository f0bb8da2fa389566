/*
 * Looks up a named property set on an Inventor document and yields null when the set is absent or
 * the COM lookup throws.
 */
namespace Autodesk.iLogic.Common.InventorUtils
{
    using System;
    using Inventor;

    public static class iProperties
    {
        [System.CLSCompliant(false)]
        public static PropertySet FindPropertySet(Document doc, string propertySetName)
        {
            object propSetObject = null;
            try
            {
                if (doc.PropertySets.PropertySetExists(propertySetName, out propSetObject))
                {
                    // The as cast gives null rather than throwing if the found object is not a
                    // PropertySet.
                    return (propSetObject as PropertySet);
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // pass through
            }
            return null;
        }
    }
}
