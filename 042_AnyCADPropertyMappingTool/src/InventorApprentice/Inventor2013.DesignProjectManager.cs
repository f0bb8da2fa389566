/*
 * Declares the COM interface of the design project manager, exposing only its type and the active
 * project. It is the step between the server object and DesignDataPath.
 */
namespace InventorApprentice {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Marked for type equivalence by GUID, like the other interop interfaces here.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Reflection.DefaultMemberAttribute("Type")]
    [System.Runtime.InteropServices.GuidAttribute("4A60CB5E-1EE8-4180-A801-194704F3021E")]
    public interface DesignProjectManager {
        
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        InventorApprentice.ObjectTypeEnum Type {
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        /// Returns the active project as a COM interface. The view model uses the result without a
        /// null check, inside a try block.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(50401026)]
        InventorApprentice.DesignProject ActiveDesignProject {
            [System.Runtime.InteropServices.DispIdAttribute(50401026)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
            get;
        }
    }
}
