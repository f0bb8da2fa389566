/*
 * Parses and compares dotted version numbers, loads localized interface text from embedded
 * resources, reads installed-product properties from Windows Installer, and maps short product
 * codes to display names, along with two small WinForms adapters. SoftwareVersion turns a version
 * string into four integer parts and compares them part by part. LocalizedStrings fills one field
 * per label by looking up resource keys built from a language prefix. PublicFunctions holds static
 * helpers that return an empty string instead of throwing when a lookup fails. The types share no
 * state with each other.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.ComponentModel.Design;
using System.Management;
using System.Windows.Forms;

namespace AppManager
{
    /// <summary>
    /// Holds the constructor text plus four integer parts, most significant first. Every comparison
    /// walks indexes 0 to 3 and the first part that differs decides the result.
    /// </summary>
    public class SoftwareVersion
    {
        /// <summary>
        /// The text exactly as passed to the constructor, before cleaning.
        /// </summary>
        private string m_VersionString;

        /// <summary>
        /// Always four elements. Parts that the string does not supply keep the fill value chosen
        /// by the version type.
        /// </summary>
        private int[] m_VersionValues;
        /// <summary>
        /// Cleans the text and then parses it. Example: "v2.10b" cleans to "2.10", giving
        /// [2,10,0,0] for Min or Specific and [2,10,999999,999999] for Max. A null string cleans to
        /// "", so only the fill values remain.
        /// </summary>
        public SoftwareVersion(string VersionString, SoftwareVersionTypeEnum VersionType)
        {
            this.m_VersionValues = new int[4];
            this.m_VersionString = VersionString;
            GetVersionValues(CleanVersion(VersionString), ref this.m_VersionValues, VersionType);
        }

        /// <summary>
        /// Exposes the indexer under the name Value for languages that use named indexed
        /// properties. Index must be 0 to 3, or the array access throws IndexOutOfRangeException.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerName("Value")]
        public int this[int Index]
        {
            get
            {
                return this.m_VersionValues[Index];
            }
        }
        /// <summary>
        /// The comparison is numeric, not textual. Example: [1,2,0,0] against [1,10,0,0] ties at
        /// index 0, and at index 1 2 &lt; 10 gives true. Four equal parts give false.
        /// </summary>
        public bool IsLessThan(SoftwareVersion Version)
        {
            bool flag = default;
            int num = 0;
            while (true)
            {
                if (this.m_VersionValues[num] < Version[num])
                {
                    flag = true;
                    break;
                }
                if (this.m_VersionValues[num] > Version[num])
                {
                    flag = false;
                    break;
                }
                // Moving on is only reached when the current parts are equal, so passing index 3
                // means all four parts matched.
                num = checked(num + 1);
                if (num > 3)
                {
                    flag = false;
                    break;
                }
            }
            return flag;
        }
        /// <summary>
        /// Same walk as IsLessThan, except that four equal parts count as true.
        /// </summary>
        public bool IsLessThanOrEqualTo(SoftwareVersion Version)
        {
            bool flag = default;
            int num = 0;
            while (true)
            {
                if (this.m_VersionValues[num] > Version[num])
                {
                    flag = false;
                    break;
                }
                if (this.m_VersionValues[num] < Version[num])
                {
                    flag = true;
                    break;
                }
                num = checked(num + 1);
                if (num > 3)
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }
        /// <summary>
        /// All four parts must match. The same text parsed as Min and as Max is not equal when it
        /// has fewer than four parts: "1.2" gives [1,2,0,0] against [1,2,999999,999999].
        /// </summary>
        public bool IsEqualTo(SoftwareVersion Version)
        {
            bool flag = default;
            int num = 0;
            while (true)
            {
                if (this.m_VersionValues[num] != Version[num])
                {
                    flag = false;
                    break;
                }
                num = checked(num + 1);
                if (num > 3)
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }
        /// <summary>
        /// The first differing part decides. Four equal parts count as true.
        /// </summary>
        public bool IsGreaterThanOrEqualTo(SoftwareVersion Version)
        {
            bool flag = default;
            int num = 0;
            while (true)
            {
                if (this.m_VersionValues[num] < Version[num])
                {
                    flag = false;
                    break;
                }
                if (this.m_VersionValues[num] > Version[num])
                {
                    flag = true;
                    break;
                }
                num = checked(num + 1);
                if (num > 3)
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }
        /// <summary>
        /// The first differing part decides. Four equal parts give false.
        /// </summary>
        public bool IsGreaterThan(SoftwareVersion Version)
        {
            bool flag = default;
            int num = 0;
            while (true)
            {
                if (this.m_VersionValues[num] > Version[num])
                {
                    flag = true;
                    break;
                }
                if (this.m_VersionValues[num] < Version[num])
                {
                    flag = false;
                    break;
                }
                num = checked(num + 1);
                if (num > 3)
                {
                    flag = false;
                    break;
                }
            }
            return flag;
        }
        /// <summary>
        /// Fills the array in place: Specific and Min fill it with zeros, and Max fills it with
        /// 999999, so that parts not given compare high. Parsed parts then overwrite the array from
        /// index 0 upward. The array passed in is the field itself, so this fills the instance's
        /// own parts.
        /// </summary>
        private void GetVersionValues(string VersionString, ref int[] VersionValues, SoftwareVersionTypeEnum VersionType)
        {
            string[] array = VersionString.Split('.');
            if (VersionType == SoftwareVersionTypeEnum.SoftwareVersionSpecific)
            {
                int num = 0;
                do
                {
                    VersionValues[num] = 0;
                    num = checked(num + 1);
                }
                while (num <= 3);
            }
            else if (VersionType == SoftwareVersionTypeEnum.SoftwareVersionMin)
            {
                int num2 = 0;
                do
                {
                    VersionValues[num2] = 0;
                    num2 = checked(num2 + 1);
                }
                while (num2 <= 3);
            }
            else if (VersionType == SoftwareVersionTypeEnum.SoftwareVersionMax)
            {
                int num3 = 0;
                do
                {
                    VersionValues[num3] = 999999;
                    num3 = checked(num3 + 1);
                }
                while (num3 <= 3);
            }
            // Split on "" yields a single empty element, and parsing that would fail. Empty text
            // therefore skips parsing and keeps only the fill values.
            if (VersionString != null && !(VersionString == ""))
            {
                // UBound returns the last index, so a string with three parts gives 2 and the loop
                // writes indexes 0 to 2.
                int num4 = checked(Information.UBound(array));
                for (int i = 0; i <= num4; i = checked(i + 1))
                {
                    // Each part is parsed with Visual Basic conversion rules. A part such as "007"
                    // becomes 7.
                    VersionValues[i] = Conversions.ToInteger(array[i]);
                }
            }
        }
        /// <summary>
        /// Keeps only the characters char.IsNumber accepts and the dots, in their original order,
        /// dropping letters, spaces and other symbols. Example: "Ver 3.1 (beta)" becomes "3.1".
        /// </summary>
        private string CleanVersion(string OriginalVersion)
        {
            string Result;
            string text = "";
            try
            {
                int num = checked(OriginalVersion.Length - 1);
                for (int i = 0; i <= num; i = checked(i + 1))
                {
                    if (char.IsNumber(OriginalVersion[i]) | (OriginalVersion[i] == '.'))
                    {
                        text = text + Conversions.ToString(OriginalVersion[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                // This is the Visual Basic error-state pattern: the Err object is set and then
                // cleared, and the exception itself is discarded. Any failure, such as a null
                // input throwing on Length, returns "".
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                Result = "";
                ProjectData.ClearProjectError();
                return Result;
            }
            Result = text;
            return Result;
        }

        /// <summary>
        /// Specific and Min both fill missing parts with 0, and Max fills them with 999999. They
        /// differ only in that fill value.
        /// </summary>
        public enum SoftwareVersionTypeEnum
        {
            SoftwareVersionSpecific = 0,
            SoftwareVersionMin = 1,
            SoftwareVersionMax = 2
        }
    }

    /// <summary>
    /// Holds one text per interface label for a single language. Each field is read from the
    /// resource whose key is the language prefix, an underscore and the field's own name.
    /// </summary>
    public class LocalizedStrings
    {
        public string ApplicationName;

        public string AppSizeColumn;

        public string AppStoreLink;

        public string CancelButton;

        public string CompanyColumn;

        public string DateInstalledColumn;

        public string DetailsTooltip;

        public string Description;

        public string ErrorConnectToStore;

        public string ErrorNoAppPage;

        public string ErrorNoHelp;

        public string GotoStoreContextMenu;

        public string Help;

        public string IconsTooltip;

        public string NameColumn;

        public string OpenInExplorerContextMenu;

        public string ProductColumn;

        public string StatusCheckingForUpdates;

        public string StatusColumn;

        public string StatusConnectionUnavailable;

        public string StatusNotFoundOnStore;

        public string StatusUpdateAvailable;

        public string StatusUpToDate;

        public string UninstallContextMenu;

        public string UpdateContextMenu;

        public string VersionColumn;

        public string LanguageName;
        public LocalizedStrings(string Language)
        {
            // Every field starts as "". ResourceManager.GetString returns null for a key it cannot
            // find, so after the lookups below a missing key leaves that field null, not "".
            ApplicationName = "";
            AppSizeColumn = "";
            AppStoreLink = "";
            CancelButton = "";
            CompanyColumn = "";
            DateInstalledColumn = "";
            DetailsTooltip = "";
            Description = "";
            ErrorConnectToStore = "";
            ErrorNoAppPage = "";
            ErrorNoHelp = "";
            GotoStoreContextMenu = "";
            Help = "";
            IconsTooltip = "";
            NameColumn = "";
            OpenInExplorerContextMenu = "";
            ProductColumn = "";
            StatusCheckingForUpdates = "";
            StatusColumn = "";
            StatusConnectionUnavailable = "";
            StatusNotFoundOnStore = "";
            StatusUpdateAvailable = "";
            StatusUpToDate = "";
            UninstallContextMenu = "";
            UpdateContextMenu = "";
            VersionColumn = "";
            LanguageName = "";
            // The key is plain concatenation. With a Language of "xx", this reads the resource
            // "xx_ApplicationName".
            ApplicationName = My.Resources.Resources.ResourceManager.GetString(Language + "_ApplicationName");
            AppSizeColumn = My.Resources.Resources.ResourceManager.GetString(Language + "_AppSizeColumn");
            AppStoreLink = My.Resources.Resources.ResourceManager.GetString(Language + "_AppStoreLink");
            CancelButton = My.Resources.Resources.ResourceManager.GetString(Language + "_CancelButton");
            CompanyColumn = My.Resources.Resources.ResourceManager.GetString(Language + "_CompanyColumn");
            DateInstalledColumn = My.Resources.Resources.ResourceManager.GetString(Language + "_DateInstalledColumn");
            Description = My.Resources.Resources.ResourceManager.GetString(Language + "_Description");
            DetailsTooltip = My.Resources.Resources.ResourceManager.GetString(Language + "_DetailsTooltip");
            ErrorConnectToStore = My.Resources.Resources.ResourceManager.GetString(Language + "_ErrorConnectToStore");
            ErrorNoAppPage = My.Resources.Resources.ResourceManager.GetString(Language + "_ErrorNoAppPage");
            ErrorNoHelp = My.Resources.Resources.ResourceManager.GetString(Language + "_ErrorNoHelp");
            GotoStoreContextMenu = My.Resources.Resources.ResourceManager.GetString(Language + "_GotoStoreContextMenu");
            Help = My.Resources.Resources.ResourceManager.GetString(Language + "_Help");
            IconsTooltip = My.Resources.Resources.ResourceManager.GetString(Language + "_IconsTooltip");
            NameColumn = My.Resources.Resources.ResourceManager.GetString(Language + "_NameColumn");
            OpenInExplorerContextMenu = My.Resources.Resources.ResourceManager.GetString(Language + "_OpenInExplorerContextMenu");
            ProductColumn = My.Resources.Resources.ResourceManager.GetString(Language + "_ProductColumn");
            StatusCheckingForUpdates = My.Resources.Resources.ResourceManager.GetString(Language + "_StatusCheckingForUpdates");
            StatusColumn = My.Resources.Resources.ResourceManager.GetString(Language + "_StatusColumn");
            StatusConnectionUnavailable = My.Resources.Resources.ResourceManager.GetString(Language + "_StatusConnectionUnavailable");
            StatusNotFoundOnStore = My.Resources.Resources.ResourceManager.GetString(Language + "_StatusNotFoundOnStore");
            StatusUpdateAvailable = My.Resources.Resources.ResourceManager.GetString(Language + "_StatusUpdateAvailable");
            StatusUpToDate = My.Resources.Resources.ResourceManager.GetString(Language + "_StatusUpToDate");
            UninstallContextMenu = My.Resources.Resources.ResourceManager.GetString(Language + "_UninstallContextMenu");
            UpdateContextMenu = My.Resources.Resources.ResourceManager.GetString(Language + "_UpdateContextMenu");
            VersionColumn = My.Resources.Resources.ResourceManager.GetString(Language + "_VersionColumn");
            LanguageName = My.Resources.Resources.ResourceManager.GetString(Language + "_LanguageName");
        }
    }

    /// <summary>
    /// Marks the class as a Visual Basic module, so Visual Basic callers can use its static members
    /// without qualifying them by the class name.
    /// </summary>
    [StandardModule()]
    public sealed class PublicFunctions
    {
        /// <summary>
        /// Calls the Windows Installer API. VBByRefStr passes each string as a writable buffer,
        /// which lets the native call write the property value back into valueBuf. CharSet.Auto
        /// selects the Unicode entry point on current Windows.
        /// </summary>
        [DllImport("msi.dll", EntryPoint = "MsiGetProductInfo", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int MsiGetProductInfo([MarshalAs(UnmanagedType.VBByRefStr)] ref string product, [MarshalAs(UnmanagedType.VBByRefStr)] ref string property, [MarshalAs(UnmanagedType.VBByRefStr)] ref string valueBuf, ref long len);
        /// <summary>
        /// ProductCode identifies an installed product and InfoType names the property to read. Any
        /// nonzero return code or exception yields "".
        /// </summary>
        public static string GetProductInfo(string ProductCode, string InfoType)
        {
            string Result;
            try
            {
                // Preallocates 255 characters of spaces, and len tells the API how much room the
                // buffer has. The buffer comes back as marshalled and is not trimmed here.
                string valueBuf = new string(' ', 255);
                long len = 255L;
                // Windows Installer functions return 0 on success, so any other code is treated as
                // "not available".
                if (MsiGetProductInfo(ref ProductCode, ref InfoType, ref valueBuf, ref len) != 0)
                {
                    Result = "";
                }
                else
                {
                    Result = valueBuf;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = ex;
                Result = "";
                ProjectData.ClearProjectError();
            }
            return Result;
        }

        /// <summary>
        /// Maps a fixed set of short product codes to longer display names. The match is exact and
        /// case-sensitive, and codes such as "Civil" and "Civil3D" are distinct entries. An
        /// unlisted code, including null, comes back unchanged, so "XYZ" returns "XYZ".
        /// </summary>
        public static string GetProductDisplayName(string ProductName)
        {
            string Result = default;
            switch (ProductName)
            {
                case "Civil3D":
                    {
                        Result = "AutoCAD Civil 3D";
                        break;
                    }
                case "AutoCAD":
                    {
                        Result = "AutoCAD";
                        break;
                    }
                case "AOEM":
                    {
                        Result = "AutoCAD OEM";
                        break;
                    }
                case "Map":
                    {
                        Result = "AutoCAD Map";
                        break;
                    }
                case "ADT":
                    {
                        Result = "AutoCAD Architecture";
                        break;
                    }
                case "ACADM":
                    {
                        Result = "AutoCAD Mechanical";
                        break;
                    }
                case "MEP":
                    {
                        Result = "AutoCAD MEP";
                        break;
                    }
                case "ACADE":
                    {
                        Result = "AutoCAD Electrical";
                        break;
                    }
                case "LDT":
                    {
                        Result = "AutoCAD Land Desktop";
                        break;
                    }
                case "ACLT":
                    {
                        Result = "AutoCAD LT";
                        break;
                    }
                case "PNID":
                    {
                        Result = "AutoCAD P & ID - 2D";
                        break;
                    }
                case "Plant3D":
                    {
                        Result = "AutoCAD Plant 3D";
                        break;
                    }
                case "AUD":
                    {
                        Result = "AutoCAD Utility Design";
                        break;
                    }
                case "Civil":
                    {
                        Result = "AutoCAD Civil";
                        break;
                    }
                case "ECSCAD":
                    {
                        Result = "AutoCAD ecscad";
                        break;
                    }
                case "ASD":
                    {
                        Result = "AutoCAD Structural Detailing";
                        break;
                    }
                default:
                    {
                        Result = ProductName;
                        break;
                    }
            }
            return Result;
        }
    }

    /// <summary>
    /// DoubleBuffered is a protected property of Control, so a subclass is needed to switch it on.
    /// Painting to an off-screen buffer reduces flicker when many rows repaint.
    /// </summary>
    public class CustomListView : ListView
    {  

        public CustomListView()
        {
            DoubleBuffered = true;
        }
    }

    /// <summary>
    /// Adapts a raw window handle to IWin32Window so that it can be passed as the owner of a form
    /// or message box.
    /// </summary>
    public class WindowWrapper : IWin32Window
    {
        /// <summary>
        /// Set once in the constructor. The handle is not checked.
        /// </summary>
        private nint _hwnd;
        public WindowWrapper(nint handle)
        {
            _hwnd = handle;
        }
        public nint Handle
        {
            get
            {
                return _hwnd;
            }
        }
    }
}
