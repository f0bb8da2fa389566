/*
 * Declares the COM interface through which the view model registers a help context and later
 * displays it. RegisterHelpContext binds a file name and context number to a context string.
 * DisplayHelpContext is then called with the same file name and number.
 */
namespace InventorApprentice {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Equivalent by GUID to other declarations of this interface, so no shared interop assembly is
    /// needed.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Reflection.DefaultMemberAttribute("Type")]
    [System.Runtime.InteropServices.GuidAttribute("9C88D3AA-C3EB-11D3-B79E-0060B0F159EF")]
    public interface HelpManager {
        
        /// <summary>
        /// Dispatch ID 0 makes Type the default member.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        InventorApprentice.ObjectTypeEnum Type {
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
            get;
        }
        
        /// <summary>
        /// The string goes as a BSTR and the context as a plain int. The view model passes its help
        /// namespace constant as FileName.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(50344964)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void DisplayHelpContext([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName, [System.Runtime.InteropServices.InAttribute()] int Context);
        
        /// <summary>
        /// ContextString receives the help page id. The view model makes this call from its
        /// constructor, before any DisplayHelpContext.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(50344967)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        void RegisterHelpContext([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName, [System.Runtime.InteropServices.InAttribute()] int Context, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ContextString);
    }
}
