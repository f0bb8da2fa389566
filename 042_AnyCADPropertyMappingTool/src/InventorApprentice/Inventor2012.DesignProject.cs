/*
 * Declares the COM interface of a design project, limited to its object type and its design data
 * path. The view model reads that path to build the import folder.
 */
namespace InventorApprentice {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ComImport together with TypeIdentifier lets the runtime treat this interface as equivalent
    /// to any declaration with the same GUID. The COM object can then be used through it without a
    /// shared interop assembly.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Reflection.DefaultMemberAttribute("Type")]
    [System.Runtime.InteropServices.GuidAttribute("9A14B139-7101-40B1-BD92-B3F9870DC7F0")]
    public interface DesignProject {
        
        /// <summary>
        /// Dispatch ID 0 makes Type the default member, matching the DefaultMember attribute on the
        /// interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        InventorApprentice.ObjectTypeEnum Type {
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        /// The dispatch ID must match the COM type's for late-bound calls, and the string is
        /// marshaled as a BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(50379018)]
        string DesignDataPath {
            [System.Runtime.InteropServices.DispIdAttribute(50379018)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
            get;
            // The view model only reads this property; the setter passes its value in as a BSTR.
            [System.Runtime.InteropServices.DispIdAttribute(50379018)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
            set;
        }
    }
}
