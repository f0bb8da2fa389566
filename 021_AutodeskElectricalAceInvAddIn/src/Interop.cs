/*
 * Holds the add-in's shared string and integer constants, and the COM contract that the catalog
 * browser server exposes. External callers pass PartProperty records as a VT_RECORD safe array to
 * PickAndInsertPart. Inserted parts come back through the dispatch event interface, which the
 * server raises through a managed delegate. A minimal stdole IPictureDisp declaration is also
 * given.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.TextFormatting;

namespace Autodesk.Electrical.AceInvAddIn
{
    #region Structs
    /// <summary>
    /// Has only const members and serves as a grouping of names rather than as data.
    /// </summary>
    internal struct Constants
    {
        //Assembly Environment -- AssyApp
        public const string ASSEMBLY_ENV = "AMxAssemblyEnvironment";
        public const string ASSEMBLY_STANDARD_CMDBAR = "AMxAssemblyStandardCmdBar";

        //C&H Environment
        public const string CANDH_ENV = "HSL:Cable:AssemblyEnvironment";
        public const string CANDH_STANDARD_CMDBAR = "HSL:Cable:Toolbar";

        //Weldment Environment
        public const string WELDMENT_ENV = "AMxWeldmentEnvironment";

        //CustomCommand
        public const string INSERT_COMP_CHANGE_DEF = "Autodesk:CustomCommand:InsertCompChgDef";
        public const string INSERT_COMP_CATEGORY = "Autodesk:CustomCommand:InsertCompCmdCat";
        /// <summary>
        /// Command name given to each InsertComponentCmd that PickAndInsertPart creates.
        /// </summary>
        public const string INSERT_COMP_CMD = "InsertComponentCmd";
        /////

        //Design Tracking Properties
        public const string PROP_SET_DESIGN_TRACKING = "Design Tracking Properties";
        public const string PROP_SET_USER_DEFINED = "User Defined Properties";
        public const string PROP_SET_HIDDEN = "Catalog Browser Hidden Properties";

        public const string PROP_VENDOR = "Vendor";
        public const string PROP_PART_NUMBER = "Part Number";
        public const string PROP_ASSEMBLY_CODE = "Assembly Code";
        public const string PROP_DESCRIPTION = "Description";
        public const string PROP_APP_ID = "Application ID";
        public const string PROP_VAL_ACE = "AutoCAD Electrical";
        public const string PROP_CATEGORY = "Category";

        public const string PROP_TERM_COUNT = "Count";

        //Catalog Constants
        public const string ELETRICAL_COMP = "Electrical Components";
        /// <summary>
        /// Table used when a caller passes an empty TABLENAME property.
        /// </summary>
        public const string MISC_CATALOG_TABLE = "MISC_CAT";

        //Help
        public const string HELP_FILE = "ADMCableHarn_20_0.chm";
        public const int IDD_CATALOG_BROWSER_TOPIC_VAL = 5555;
        public const int IDD_CATALOG_BROWSER_EDITMODE_TOPIC_VAL = 5556;
        public const int IDD_CATALOG_BROWSER_OPTIONS_TOPIC_VAL = 5557;
        public const int IDD_CATALOG_BROWSER_GLOBAL_SEARCH_TOPIC_VAL = 5558;
        public const string IDD_CATALOG_BROWSER_TOPIC = "IDD_CATALOG_BROWSER_TOPIC";
        public const string IDD_CATALOG_BROWSER_EDITMODE_TOPIC = "IDD_CATALOG_BROWSER_EDITMODE_TOPIC";
        public const string IDD_CATALOG_BROWSER_OPTIONS_TOPIC = "IDD_CATALOG_BROWSER_OPTIONS_TOPIC";

    }
 
    #endregion
}

#region COM Interfaces

namespace Autodesk.Electrical.AceInvAddIn
{
    /// <summary>
    /// AceCatalogBrowserAddInServer implements this interface. Because the server has no class
    /// interface, this is the only method surface COM clients can call.
    /// </summary>
    [ComVisible(true)]
    [Guid("30E5D5C6-F896-476f-A0BE-4A67901A7E4B")]
    public interface IAceCatalogBrowserAddInServer
    {
        /// <summary>
        /// A SAFEARRAY of VT_RECORD needs a record type with a GUID and sequential layout, which is
        /// why PartProperty carries both.
        /// </summary>
        void PickAndInsertPart([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_RECORD)] PartProperty[] properties, [MarshalAs(UnmanagedType.IDispatch)] object interactionEvents);
    }

    //NOTE: Keeping guids same so as not to break existing applications
    [Guid("465174CD-55D0-4A2C-B6B9-E2D2B80BB8D7")]
    [StructLayout(LayoutKind.Sequential)]
    public struct PartProperty
    {
        /// <summary>
        /// Compared after upper-casing against MFG, CAT, ASSYCODE, FAMILY and TABLENAME. Any other
        /// name is ignored.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)] public string name;
        [MarshalAs(UnmanagedType.BStr)] public string value;
    }

    /// <summary>
    /// Kept out of COM; COM sinks get the event through the PartInserted member of the dispatch
    /// interface below.
    /// </summary>
    [ComVisible(false)]
    public delegate void PartInsertedDelegate(object result);

    /// <summary>
    /// This interface is for external calls, we are unaware how the client will handle it,
    /// better if it can marshal the data back without issues
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("B63F6AEE-05BE-4D14-9F96-C46363D61C01")]
    public interface IAceCatalogBrowserAddInServerEvents
    {
        /// <summary>
        /// Event indicating that the part has finished the insertion.
        /// One or more occurrences of the insert command can happen for a given part.
        /// </summary>
        [DispId(1)]
        void PartInserted([MarshalAs(UnmanagedType.IDispatch)] object result);
    }

}
#endregion

#region OLE Interfaces
namespace stdole
{
    /// <summary>
    /// TypeIdentifier makes this local declaration equivalent, by GUID, to the stdole interface of
    /// the same name, so only the Handle property needs declaring.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("7BF80981-BF32-101A-8BBB-00AA00300CAB")]
    [TypeIdentifier]
    [DefaultMember("Handle")]
    public interface IPictureDisp
    {
        [DispId(0)]
        int Handle { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}
#endregion
