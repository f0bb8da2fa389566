/*
 * Creates one Apprentice server COM object on first access, loading it through a native loader DLL
 * and caching it as an ApprenticeServerComponent. If loading or wrapping throws, the property
 * returns null and the field stays null, so the next access tries again.
 */
using System;
using System.Runtime.InteropServices;
using InventorApprentice;

namespace AnyCADPropertyMappingTool
{
    public static class ApprenticeSrvComponent
    {
        [DllImport("InventorServerLoader.dll", CharSet = CharSet.Unicode, SetLastError=true)]
        private static extern int LoadApprenticeServer(out IntPtr pDispatch);

        private static ApprenticeServerComponent apprenticeSrvComp;

        public static ApprenticeServerComponent ApprenticeSrvComp
        {
            get
            {
                if (apprenticeSrvComp == null)
                {
                    try
                    {
                        IntPtr apprenticePointer;
                        // The loader's int return value is not checked; only an exception from
                        // this call or from wrapping the pointer leads to null.
                        LoadApprenticeServer(out apprenticePointer);
                        apprenticeSrvComp = Marshal.GetTypedObjectForIUnknown(apprenticePointer, typeof(ApprenticeServerComponent)) as ApprenticeServerComponent;
                    }
                    catch (Exception)
                    {
                        apprenticeSrvComp = null;

                    }
                }
                return apprenticeSrvComp;
            }
        }

    }
}
