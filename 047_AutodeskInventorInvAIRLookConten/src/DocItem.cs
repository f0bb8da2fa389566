/*
 * Holds the bindable state of one document tab, filled from a DocTabItemData record by SetDoc,
 * which the constructor calls and which can be called again to update the same item. SetDoc copies
 * only the fields whose mask bits are set and classifies the item as AppHome, TeamWeb or Model
 * from the type name. It then derives the tooltip path, the display-name text and the split
 * FileName/FileExt pair shown on the tab. Properties with a matching PropertyName constant raise
 * PropertyChanged only on a real change; the raw fields such as Name, Desc and FullPath, and the
 * flags IsIconVisible and IsMinimized, change silently.
 */
using System;
using System.ComponentModel;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public class DocItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Matched exactly and case-sensitively against DocTabItemData.TypeName in SetDoc; any
        /// other type name makes the item a Model.
        /// </summary>
        public const string kAPPHOME_INTERNAL_NAME = "AppHome";
        public const string kTEAMWEB_INTERNAL_NAME = "TeamWeb";

        /// <summary>
        /// Used by _CalcFileNameAndExt, where only the last occurrence in the name counts.
        /// </summary>
        private const char FILEEXT_MARK = '.';

        private int m_nWindowIndex = 0;
        private ulong m_hItem = 0;
        private bool m_bUseDisplayNameForTab = false;
        private bool m_bHideMsLabel = false;
        private string m_strName = "";
        private string m_strDesc = "";
        private string m_strFullPath = "";
        private string m_strDisplayName = "";
        private string m_strLODName = "";
        private string m_strTypeName = "";

        public bool IsIconVisible { get; set; } = true;

        public const string ProjectPropertyName = "Project";
        private string _Project = "";
        public const string DispNameAndLODNamePropertyName = "DispNameAndLODName";
        private string _DispNameAndLODName = null;
        public const string ToolltipTextPropertyName = "TooltipText";
        private string _TooltipText = "";
        public const string FileNamePropertyName = "FileName";
        private string _FileName = "";
        public const string FileExtPropertyName = "FileExt";
        private string _FileExt = "";
        public const string IsEnabledPropertyName = "IsEnabled";
        private bool _IsEnabled = true;
        public const string IsActivePropertyName = "IsActive";
        private bool _IsActive = false;
        public const string IsVisiblePropertyName = "IsVisible";
        private bool _IsVisible = true;
        public const string IsTooltipEnabledPropertyName = "IsTooltipEnabled";
        private bool _IsTooltipEnabled = true;
        public const string DocTypePropertyName = "DocType";
        private DocTypeEnum _DocType = DocTypeEnum.Model;

        /// <summary>
        /// Keeps the type from being built without data, so every outside instance goes through
        /// SetDoc.
        /// </summary>
        private DocItem() 
        { 
        }

        public DocItem(DocTabItemData data)
        {
            SetDoc(data);
        }

        public void SetDoc(DocTabItemData data)
        {
            // The handle is copied on every call, but the fields below are copied only when their
            // mask bit is set, so an unset bit keeps the value from an earlier SetDoc or the empty
            // default.
            hItem = data.hItem;

            if ((data.mask & 1) == 1)
                Name = data.FileName;

            if ((data.mask & 32) == 32)
                Project = data.Project;

            if ((data.mask & 2) == 2)
                DisplayName = data.DisplayName;

            if ((data.mask & 4) == 4)
                Desc = data.FilePath;

            if ((data.mask & 8) == 8)
                FullPath = data.FullPath;

            if ((data.mask & 16) == 16)
                LODName = data.LODName;

            if ((data.mask & 64) == 64)
                m_nWindowIndex = data.WindowIndex;

            if ((data.mask & 512) == 512)
                m_strTypeName = data.TypeName;

            // The type is read from data.TypeName directly, whether or not mask bit 512 is set, so
            // the item is reclassified on every call.
            if (data.TypeName == kAPPHOME_INTERNAL_NAME) DocType = DocTypeEnum.AppHome;
            else if (data.TypeName == kTEAMWEB_INTERNAL_NAME) DocType = DocTypeEnum.TeamWeb;
            else
            {
                DocType = DocTypeEnum.Model;
                IsIconVisible = false; // Model should not display icon...
            }

            string desc = Desc;

            // tool tip
            TooltipText = "";
            // The tooltip is built only when Desc ends with Name (compared case-insensitively in
            // the current culture); otherwise it stays empty. Example: Desc "C:\Parts\\Bolt.ipt"
            // and Name "bolt.ipt" give subStr "Bolt.ipt" with Desc's casing and desc "C:\Parts\\".
            // The last separator then moves onto subStr and all trailing separators are trimmed,
            // so the tooltip is "C:\Parts\Bolt.ipt".
            if (desc.Length >= Name.Length)
            {
                string subStr = desc.Substring(desc.Length - Name.Length);
                if (subStr.Equals(Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    desc = desc.Substring(0, desc.Length - subStr.Length);
                    if (desc.Length > 0)
                    {
                        if (desc[desc.Length - 1] == '/' || desc[desc.Length - 1] == '\\')
                        {
                            subStr = desc[desc.Length - 1] + subStr;
                            desc = desc.TrimEnd(new[] { '/', '\\' });
                        }
                    }

                    TooltipText = desc + subStr;
                }
            }

            // display name with LOD Name
            DispNameAndLODName = null;
            // Starting from null, the text ends as DisplayName whenever Name differs from
            // DisplayName and either DisplayName or LODName is non-empty; when Name equals
            // DisplayName it stays null. The LOD name only enters the test and is not appended
            // here.
            if (!m_strName.Equals(m_strDisplayName) || m_strLODName.Length != 0)
            {
                if (m_strDisplayName.Length != 0 || m_strLODName.Length != 0)
                {
                    if (!m_strName.Equals(m_strDisplayName))
                    {
                        DispNameAndLODName += m_strDisplayName;
                    }
                }
            }

            // These four flags are read from the mask on every call rather than gated, so a clear
            // bit turns the flag off. The display-name and hide-label flags must be set before
            // _CalcFileNameAndExt, which reads them.
            IsIconVisible = (data.mask & 128) != 0;
            IsMinimized = (data.mask & 256) != 0;
            m_bUseDisplayNameForTab = (data.mask & 1024) != 0;
            m_bHideMsLabel = (data.mask & 2048) != 0;

            _CalcFileNameAndExt();

            // Copies the bar-wide static setting as it is at this moment; later changes reach the
            // item only through the setter or another SetDoc.
            IsTooltipEnabled = DocTabBar.IsToolTipEnabled;
        }

        /// <summary>
        /// Splits the tab text into FileName and FileExt. With the display-name flag, the whole
        /// DisplayNameForTabLabel goes to FileName. Otherwise, when the last dot is past index 3,
        /// the three characters before it move into FileExt: "Bracket.ipt" (dot at 7) gives "Brac"
        /// and "ket.ipt". With the dot at index 3 or less, "ab.ipt" gives "ab." and "ipt". A name
        /// without a dot goes whole to FileName.
        /// </summary>
        void _CalcFileNameAndExt()
        {
            //find FileName excluding :[Suffix] and excluding lod
            string strFileNamePart = m_bUseDisplayNameForTab ? DisplayNameForTabLabel : Name;

            if (m_bUseDisplayNameForTab)
            {
                FileName = strFileNamePart;
                FileExt = "";
            }
            else
            {
                int nFileExtIndex = strFileNamePart.LastIndexOf(FILEEXT_MARK);
                if (nFileExtIndex != -1)
                {
                    if (nFileExtIndex > 3)
                    {
                        FileName = strFileNamePart.Substring(0, nFileExtIndex - 3);
                        FileExt = strFileNamePart.Substring(nFileExtIndex - 3);
                    }
                    else
                    {
                        FileName = strFileNamePart.Substring(0, nFileExtIndex + 1);
                        FileExt = strFileNamePart.Substring(nFileExtIndex + 1);
                    }
                }
                else
                {
                    FileName = strFileNamePart;
                    FileExt = "";
                }
            }

            // The LOD name is appended only when the tab shows the file name, the label is not
            // hidden and DisplayName contains the LOD text.
            if (!m_bUseDisplayNameForTab && !m_bHideMsLabel && m_strLODName.Length > 0)
            {
                if (m_strDisplayName.Contains(m_strLODName))
                {
                    FileExt += LODName;
                }
            }

            // A positive window index goes after the extension and any LOD text, so "ket.ipt" with
            // index 2 becomes "ket.ipt:2".
            if (WindowIndex > 0)
            {
                FileExt = FileExt + ":" + WindowIndex.ToString();
            }
        }

        //******************************************
        // exposed properties
        // 
        public string Name
        {
            get { return m_strName; }
            private set { m_strName = value; }
        }

        public string Project
        {
            get
            {
                return _Project;
            }
            private set
            {
                // Like the other notifying setters, this compares with String.Equals, so an equal
                // value raises no event, while null and "" count as different.
                if (!String.Equals(_Project, value))
                {
                    _Project = value;
                    _fire_PropertyChanged(ProjectPropertyName);
                }
            }
        }

        public string Desc
        {
            get { return m_strDesc; }
            private set { m_strDesc = value; }
        }

        public string FullPath
        {
            get { return m_strFullPath; }
            private set { m_strFullPath = value; }
        }

        public string DisplayName
        {
            get { return m_strDisplayName; }
            private set { m_strDisplayName = value; }
        }

        public bool UseDisplayNameForTab
        {
            get { return m_bUseDisplayNameForTab; }
        }

        /// <summary>
        /// Returns DisplayName unchanged unless the display-name flag and the hide-label flag are
        /// both set and an LOD name exists. In that case the LOD name, with leading whitespace
        /// trimmed, is cut from the end together with trailing spaces, so DisplayName "Assy1 LOD1"
        /// and LODName " LOD1" give "Assy1". A DisplayName not ending with it is returned whole.
        /// </summary>
        public string DisplayNameForTabLabel
        {
            get
            {
                if (!m_bUseDisplayNameForTab || !m_bHideMsLabel || (m_strLODName.Length == 0))
                    return m_strDisplayName;

                // Remove the specific LOD label from the end of the display name.
                string strWantLOD = m_strLODName.TrimStart();
                if ((strWantLOD.Length > 0) && m_strDisplayName.EndsWith(strWantLOD))
                {
                    return m_strDisplayName.Substring(0, m_strDisplayName.Length - strWantLOD.Length).TrimEnd();
                }

                return m_strDisplayName;
            }
        }

        public string LODName
        {
            get { return m_strLODName; }
            private set { m_strLODName = value; }
        }

        public int WindowIndex
        {
            get { return m_nWindowIndex; }
            private set { m_nWindowIndex = value; }
        }

        public ulong hItem
        {
            get { return m_hItem; }
            private set { m_hItem = value; }
        }

        public String TypeName
        {
            get { return m_strTypeName; }
            private set { m_strTypeName = value; }
        }

        /// <summary>
        /// Computed each time as the inverse of IsIconVisible; neither raises PropertyChanged.
        /// </summary>
        public bool IsDragable { get { return !IsIconVisible; } }

        public string DispNameAndLODName
        {
            get
            {
                return _DispNameAndLODName;
            }

            set
            {
                if (!String.Equals(_DispNameAndLODName, value))
                {
                    _DispNameAndLODName = value;
                    _fire_PropertyChanged(DispNameAndLODNamePropertyName);
                }
            }
        }

        public string TooltipText
        {
            get
            {
                return _TooltipText;
            }

            set
            {
                if (!String.Equals(_TooltipText, value))
                {
                    _TooltipText = value;
                    _fire_PropertyChanged(ToolltipTextPropertyName);
                }
            }
        }

        public string FileName
        {
            get
            {
                return _FileName;
            }

            set
            {
                if (!String.Equals(_FileName, value))
                {
                    _FileName = value;
                    _fire_PropertyChanged(FileNamePropertyName);
                }
            }
        }

        public string FileExt
        {
            get
            {
                return _FileExt;
            }

            set
            {
                if (!String.Equals(_FileExt, value))
                {
                    _FileExt = value;
                    _fire_PropertyChanged(FileExtPropertyName);
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }

            set
            {
                if (_IsEnabled != value)
                {
                    _IsEnabled = value;
                    _fire_PropertyChanged(IsEnabledPropertyName);
                }
            }
        }

        public bool IsActive
        {
            get
            {
                return _IsActive;
            }

            set
            {
                if (_IsActive != value)
                {
                    _IsActive = value;
                    _fire_PropertyChanged(IsActivePropertyName);
                }
            }
        }

        public bool IsVisible
        {
            get
            {
                return _IsVisible;
            }

            set
            {
                if (_IsVisible != value)
                {
                    _IsVisible = value;
                    _fire_PropertyChanged(IsVisiblePropertyName);
                }
            }
        }

        public bool IsXButtonVisible
        {
            // Only AppHome tabs hide the close button.
            get { return DocType != DocTypeEnum.AppHome ? true : false; }
        }

        public bool IsTooltipEnabled
        {
            get
            {
                return _IsTooltipEnabled;
            }

            set
            {
                if (_IsTooltipEnabled != value)
                {
                    _IsTooltipEnabled = value;
                    _fire_PropertyChanged(IsTooltipEnabledPropertyName);
                }
            }
        }

        public bool IsPreviewItem { get; private set; } = false;

        public bool IsMinimized { get; set; } = false;

        public DocTypeEnum DocType
        {
            get
            {
                return _DocType;
            }

            set
            {
                if (_DocType != value)
                {
                    _DocType = value;
                    _fire_PropertyChanged(DocTypePropertyName);
                }
            }
        }

        //*************************************
        // Methods

        public void RefreshIcon()
        {
            // Setting DocType to Model and back raises two PropertyChanged events, so anything
            // bound to DocType re-evaluates even though the final value is unchanged. A Model item
            // returns early because both sets would be no-ops and raise nothing.
            DocTypeEnum current = DocType;
            if (DocType == DocTypeEnum.Model)
                return; // cannot refresh the Model Type

            DocType = DocTypeEnum.Model;
            DocType = current;
        }

        //******************************************
        // event handling
        // 
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises one event per name, in order, and does nothing when there are no subscribers.
        /// </summary>
        void _fire_PropertyChanged(params string[] props)
        {
            if (PropertyChanged != null)
            {
                for (int i = 0; i < props.Length; ++i)
                {
                    PropertyChangedEventArgs args = new PropertyChangedEventArgs(props[i]);
                    PropertyChanged(this, args);
                }
            }
        }
    }
}
