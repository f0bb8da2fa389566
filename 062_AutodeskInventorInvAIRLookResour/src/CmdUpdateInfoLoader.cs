using System.Collections.Generic;
using System.Windows.Markup;

namespace Autodesk.Inventor.InvAIRLookResources
{
    /// <summary>
    /// CmdUpdateInfos represents a collection of CmdUpdateInfo entries
    /// Each CmdUpdateInfo entry has three attributes
    /// InternalName - the command internal name
    /// CreatedVersion - the inventor software version when the command is added to the UI
    /// UpdatedVersion - the inventor software version when the command is updated/renamed from a previous version
    /// </summary>
    [ContentProperty("Items")]
    public class CmdUpdateInfos
    {
        private CmdUpdateInfoList _Items = new CmdUpdateInfoList ();
        /// <summary>
        /// This list is filled from XAML child elements through ContentProperty. The getter-only
        /// property means XAML adds to this list rather than replacing it.
        /// </summary>
        public CmdUpdateInfoList Items
        {
            get
            {
                return _Items;
            }
        }
    }

    // a list of update informations
    public class CmdUpdateInfoList : List<CmdUpdateInfo>
    {
    }

    // includes internal name, created version, modified version
    public class CmdUpdateInfo
    {
        /// <summary>
        /// All three values stay as raw strings. Each one defaults to an empty string when its
        /// attribute is not set.
        /// </summary>
        public string InternalName { get; set; } = string.Empty;
        public string CreatedVersion { get; set; } = string.Empty;
        public string UpdatedVersion { get; set; } = string.Empty;
    }
}
