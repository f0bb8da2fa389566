/*
 * Captures a Win32 dialog and its visible child controls as XML validation records. DumpCollection
 * adds a record for the dialog itself and stores its caption in DialogName. It uses that caption
 * to find tooltip windows whose parent has the same caption, and fills the static
 * _ToolTipStringDic with each tool's window handle and text. It then enumerates the dialog's child
 * windows: for each visible one, DetermineWindowClass maps the Win32 class name and
 * CreateDialogAttributes builds the matching WindowAttributes subclass, whose base constructor
 * looks up its tooltip in that map. The map is cleared before serialization, so it holds data only
 * during one dump.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using UIAutomationClient;

using System.Drawing;
using Autodesk.Inventor.UiaModel;


namespace Autodesk.Inventor.UiaPlayer
{
    [XmlRoot("dialog")]
    public class DialogElementCollection : ValidationCollectionBase
    {
        /// <summary>
        /// Filled by DumpCollection and read by the WindowAttributes constructor, keyed by control
        /// window handle with the tooltip text as value. Being static, it is one map shared by
        /// every instance of the class.
        /// </summary>
        public static Dictionary<IntPtr, string> _ToolTipStringDic = new Dictionary<IntPtr, string>();

        /// <summary>
        /// Caption of the dialog being dumped. GetToolTipHWnd compares tooltip owners against it,
        /// so it must be set before that method runs.
        /// </summary>
        private string DialogName { get; set; }
        #region ctor

        public DialogElementCollection()
        { }
        #endregion

        #region internal class methods
        /// <summary>
        /// Maps the Win32 class name to a WindowClassName. RICHEDIT50W and Edit both map to Edit,
        /// and #32770 maps to Dialog. Any name not listed falls to UnDetermined, so the initial
        /// Window value is always overwritten.
        /// </summary>
        private WindowClassName DetermineWindowClass(IntPtr hWnd)
        {
            WindowClassName classType = WindowClassName.Window;

            string className = WIN32API.GetClassName(hWnd);

            switch (className)
            {
                case "Button":
                    classType = WindowClassName.Button;
                    break;
                case "Static":
                    classType = WindowClassName.Static;
                    break;
                case "SysListView32":
                    classType = WindowClassName.ListView;
                    break;
                case "SysHeader32":
                    classType = WindowClassName.Header;
                    break;
                case "RICHEDIT50W":
                case "Edit":
                    classType = WindowClassName.Edit;
                    break;
                case "#32770":
                    classType = WindowClassName.Dialog;
                    break;
                case "ComboBox":
                    classType = WindowClassName.ComboBox;
                    break;
                case "SysTabControl32":
                    classType = WindowClassName.TabCtrl;
                    break;
                case "msctls_trackbar32":
                    classType = WindowClassName.Slider;
                    break;
                case "msctls_updown32":
                    classType = WindowClassName.SpinButtonCtrl;
                    break;
                case "ScrollBar":
                    classType = WindowClassName.ScrollBar;
                    break;
                case "SysTreeView32":
                    classType = WindowClassName.TreeView;
                    break;
                case "SysDateTimePick32":
                    classType = WindowClassName.DateTime;
                    break;
                default:
                    classType = WindowClassName.UnDetermined;
                    break;
            }


            return classType;

        }

        /// <summary>
        /// A plain WindowAttributes is built first and is returned only for UnDetermined or
        /// unlisted classes; every recognized class replaces it with its own subclass. Each branch
        /// registers the type it returns with AddXmlIncludeAttribute. Only the Edit and DateTime
        /// branches receive the isInventorDialog flag.
        /// </summary>
        private WindowAttributes CreateDialogAttributes(IntPtr hWnd,bool isInventorDialog)
		{
			WindowAttributes windowAttributes = new WindowAttributes(hWnd);

            switch (DetermineWindowClass(hWnd))
            {
                case WindowClassName.Dialog:
                    windowAttributes = new DialogAttributes(hWnd);
                    AddXmlIncludeAttribute("DialogAttributes", typeof(DialogAttributes));
                    break;
                case WindowClassName.Button:
                    windowAttributes = new ButtonAttributes(hWnd);
                    AddXmlIncludeAttribute("ButtonAttributes", typeof(ButtonAttributes));
                    break;
                case WindowClassName.Edit:
                    windowAttributes = new EditAttributes(hWnd, isInventorDialog);
                    AddXmlIncludeAttribute("EditAttributes", typeof(EditAttributes));
                    break;
                case WindowClassName.Static:
                    windowAttributes = new StaticAttributes(hWnd);
                    AddXmlIncludeAttribute("StaticAttributes", typeof(StaticAttributes));
                    break;
                case WindowClassName.Header:
                    windowAttributes = new HeaderCtrlAttributes(hWnd);
                    AddXmlIncludeAttribute("HeaderCtrlAttributes", typeof(HeaderCtrlAttributes));
                    break;
                case WindowClassName.ListView:
                    windowAttributes = new ListCtrlAttributes(hWnd);
                    AddXmlIncludeAttribute("ListCtrlAttributes", typeof(ListCtrlAttributes));
                    break;
                case WindowClassName.ComboBox:
                    windowAttributes = new ComboBoxAttributes(hWnd);
                    AddXmlIncludeAttribute("ComboBoxAttributes", typeof(ComboBoxAttributes));
                    break;
                case WindowClassName.TabCtrl:
                    windowAttributes = new TabCtrlAttributes(hWnd);
                    AddXmlIncludeAttribute("TabCtrlAttributes", typeof(TabCtrlAttributes));
                    break;
                case WindowClassName.Slider:
                    windowAttributes = new SliderAttributes(hWnd);
                    AddXmlIncludeAttribute("SliderAttributes", typeof(SliderAttributes));
                    break;
                case WindowClassName.SpinButtonCtrl:
                    windowAttributes = new SpinButtonCtrlAttributes(hWnd);
                    AddXmlIncludeAttribute("SpinButtonCtrlAttributes", typeof(SpinButtonCtrlAttributes));
                    break;
                case WindowClassName.ScrollBar:
                    windowAttributes = new ScrollBarAttributes(hWnd);
                    AddXmlIncludeAttribute("ScrollBarAttributes", typeof(ScrollBarAttributes));
                    break;
                case WindowClassName.TreeView:
                    windowAttributes = new TreeCtrlAttributes(hWnd);
                    AddXmlIncludeAttribute("TreeCtrlAttributes", typeof(TreeCtrlAttributes));
                    break;
                case WindowClassName.DateTime:
                    windowAttributes = new DateTimeAttributes(hWnd, isInventorDialog);
                    AddXmlIncludeAttribute("DateTimeAttributes", typeof(DateTimeAttributes));
                    break;
                case WindowClassName.UnDetermined:
                    AddXmlIncludeAttribute("WindowAttributes", typeof(WindowAttributes));
                    break;
                default:
                    AddXmlIncludeAttribute("WindowAttributes", typeof(WindowAttributes));
                    break;
            }

            return windowAttributes;
		}

		/// <summary>
		/// Records are appended in call order, so the dialog comes first and the children follow in
		/// EnumChildWindows order.
		/// </summary>
		private void AddDialogItemAttributes(IntPtr hWnd,bool isInventorDialog)
		{
				this.AttributesItems.Add(CreateDialogAttributes(hWnd,isInventorDialog));
		}

        /// <summary>
        /// Enumerates all top-level windows and keeps those of class tooltips_class32 whose
        /// parent's caption equals DialogName. A tooltip with no parent is compared using an empty
        /// caption, so it is kept only when DialogName is empty. The callback returns true on every
        /// window, so enumeration covers them all.
        /// </summary>
        private List<IntPtr> GetToolTipHWnd()
        {
            List<IntPtr> toolTipHWndList = new List<IntPtr>();
            WIN32API.EnumWindows(new Win32Callback((IntPtr wnd, IntPtr param) =>
            {
                if (WIN32API.GetClassName(wnd) == "tooltips_class32")
                {
                    IntPtr hWndOwner = WIN32API.GetParent(wnd);

                    string dialgoCapytion = "";
                    if (hWndOwner != IntPtr.Zero) dialgoCapytion = WIN32API.GetWindowCaption(hWndOwner);
                    //find the tooltips belong to dialog
                    if (dialgoCapytion == DialogName) toolTipHWndList.Add(wnd);
                }
                return true;
            }), IntPtr.Zero);

            return toolTipHWndList;
        }

        #endregion
        #region public methods

        /// <summary>
        /// Get all tooltips of each window of a parent window
        /// </summary>
        /// <param name="hDialog">The parent window</param>
        public void DumpCollection(IntPtr hDialog, bool isInventorDialog)
        {
            // A zero handle only appends an empty XmlResult; no records are added and nothing is
            // serialized.
            if (hDialog == IntPtr.Zero)
            {
                CaseResult.Append(new XmlResult());
                return;
            }

            // The dialog's own record is built before the tooltip map is filled for this call, so
            // its Tooltips value comes from whatever the map held beforehand.
            AddDialogItemAttributes(hDialog, isInventorDialog);
            DialogName = WIN32API.GetWindowCaption(hDialog);

            //get all tooltip windows of a dialog
            foreach (IntPtr hToolTip in GetToolTipHWnd())
            {
                //Get the total number of tools for a given tooltip control
                int numTool = WIN32API.SendMessage(hToolTip, 1037, 0, IntPtr.Zero).ToInt32();
                // Only tooltip controls that hold at least one tool are read.
                if (numTool > 0)
                {
                    //get tooltip one by one
                    for (int i = numTool - 1; i >= 0; i--)
                    {
                        // Each tool gets a fresh TOOLINFO_ENUM whose cbSize is set to its
                        // marshalled size before the send. The loop runs from the last index down
                        // to 0.
                        TOOLINFO_ENUM ti = new TOOLINFO_ENUM();
                        ti.cbSize = Marshal.SizeOf(ti);

                        // Message 1038 is sent with the index and the TOOLINFO_ENUM; only a return
                        // of 1 leads on to reading that tool's text.
                        if (WIN32API.SendMessage(hToolTip, 1038, i, ref ti).ToInt32() == 1)
                        {
                            // A TOOLINFO is built from the enumerated entry and sized, then
                            // message 1035 fills it. Its uId is then used as the control's handle
                            // key and lpszText as the stored tooltip.
                            TOOLINFO toolInfo = new TOOLINFO(ti);
                            toolInfo.cbSize = Marshal.SizeOf(toolInfo);
                            
                            WIN32API.SendMessage(hToolTip, 1035, 0, ref toolInfo);
                            IntPtr hWnd = toolInfo.uId;

                            // When several tools share a handle, the first text stored wins and
                            // later ones are dropped. Because tools are read in reverse, within
                            // one tooltip control that is the highest-indexed tool.
                            if (!_ToolTipStringDic.ContainsKey(hWnd))
                            {
                                _ToolTipStringDic.Add(hWnd, toolInfo.lpszText);
                            }
                        }
                    }
                }
            }

            //dump all windows
            WIN32API.EnumChildWindows(hDialog, new Win32Callback(
                 (IntPtr ctrlWnd, IntPtr param) =>
                 {
                     // Hidden child windows are skipped. EnumChildWindows also reaches nested
                     // descendants, so controls inside child dialogs or group windows are recorded
                     // too, each with the same isInventorDialog flag.
                     if (WIN32API.IsWindowVisible(ctrlWnd))
                     {
                         AddDialogItemAttributes(ctrlWnd, isInventorDialog);
                     }

                     return true;
                 }),
                 IntPtr.Zero);

            // Runs after every child record has read the map, and keeps this dialog's tooltips
            // from carrying over into the next dump.
            _ToolTipStringDic.Clear();

            this.SerializeCollection(typeof(DialogElementCollection));

        }
        #endregion
    }
    /// <summary>
    /// Lists each subclass so XmlSerializer can write them through WindowAttributes-typed
    /// references in the collection.
    /// </summary>
    [XmlInclude(typeof(DialogAttributes))]
    [XmlInclude(typeof(ButtonAttributes))]
    [XmlInclude(typeof(EditAttributes))]
    [XmlInclude(typeof(StaticAttributes))]
    [XmlInclude(typeof(HeaderCtrlAttributes))]
    [XmlInclude(typeof(ListCtrlAttributes))]
    [XmlInclude(typeof(ComboBoxAttributes))]
    [XmlInclude(typeof(TabCtrlAttributes))]
    [XmlInclude(typeof(SliderAttributes))]
    [XmlInclude(typeof(SpinButtonCtrlAttributes))]
    [XmlInclude(typeof(ScrollBarAttributes))]
    [XmlInclude(typeof(TreeCtrlAttributes))]
    [XmlInclude(typeof(DateTimeAttributes))]
    [XmlInclude(typeof(WindowAttributes))]
    public class WindowAttributes : ItemAttributes
    {
        /// <summary>
        /// Set only when the constructor receives a non-zero handle. Subclasses that read it, such
        /// as the slider, scroll bar and list ones, need that handle to be non-zero.
        /// </summary>
        protected IUIAutomationElement UIAElement;
        public WindowAttributes() { }
        /// <summary>
        /// Name, automation id and localized control type come from UI Automation only for a
        /// non-zero handle; the enabled flag and the tooltip lookup run for every handle. A tooltip
        /// is found only when DumpCollection stored text under this exact handle.
        /// </summary>
        public WindowAttributes(IntPtr hWnd)
        {
            if (hWnd != IntPtr.Zero)
            {
                UIAElement = UiaContext.Automation.ElementFromHandle(hWnd);
                this.Name = UIAElement.CurrentName;
                this.AutomationId = UIAElement.CurrentAutomationId;
                this.LocalizedControlType = UIAElement.CurrentLocalizedControlType;
               
            }
            IsEnable = WIN32API.IsWindowEnabled(hWnd);

            //get tooltip
            if (DialogElementCollection._ToolTipStringDic.ContainsKey(hWnd))
            {
                this.Tooltips = DialogElementCollection._ToolTipStringDic[hWnd];
            }
        }
        #region protected methods
        /// <summary>
        /// Builds one string from the element's children and grandchildren. Each child adds [name],
        /// and each of its own children adds name followed by a semicolon. For example, a child A
        /// with children x and y, then a child B with none, gives "[A]x;y;[B]".
        /// </summary>
        protected string DumpUIAElementItemName()
        {
            string itemName = "";
            var elements = GetUIAElementChildern();
            for (int i = 0; i < elements.Length; i++)
            {
                var element = elements.GetElement(i);
                itemName += "[" + element.CurrentName + "]";

                var SubElements = element.FindAll(TreeScope.TreeScope_Children, UiaContext.Automation.CreateTrueCondition());
                for (int j = 0; j < SubElements.Length; j++)
                {
                    var SubElement = SubElements.GetElement(j);
                    itemName += SubElement.CurrentName + ";";
                }
            }

            return itemName;
        }

        /// <summary>
        /// Uses a true condition, so every direct child in the UI Automation tree is returned
        /// whatever its type.
        /// </summary>
        protected IUIAutomationElementArray GetUIAElementChildern()
        {
            return UIAElement.FindAll(TreeScope.TreeScope_Children,UiaContext.Automation.CreateTrueCondition());
        }

        #endregion

        #region Properties

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string AutomationId { get; set; }

        [XmlAttribute]
        public string LocalizedControlType { get; set; }
        
        [XmlAttribute]
        public bool IsEnable { get; set; }

        [XmlAttribute]
        public string Tooltips { get; set; }
        #endregion

    }

    #region Dialog Elements

    public class DialogAttributes : WindowAttributes
    {
        public DialogAttributes() { }
        public DialogAttributes(IntPtr hWnd) : base(hWnd) { }
    }

    public class ButtonAttributes : WindowAttributes
    {
        #region enum
        /// <summary>
        /// Names for the numbers read below with BM_GETCHECK; CheckState stores the enum name of
        /// the returned number.
        /// </summary>
        enum ButtonCheckState
        {
            UnChecked = 0x0000,
            Checked = 0x0001,
            Indetermine = 0x0002
        } ;
        #endregion enum

        #region ctor

        public ButtonAttributes() { }
        public ButtonAttributes (IntPtr hWnd) : base (hWnd) 
        {
            // For example, a return of 1 gives Checked. A number with no enum name makes
            // Enum.GetName return null, and XmlSerializer then omits the CheckState attribute.
            int checkState = WIN32API.SendMessage(hWnd, WIN32API.BM_GETCHECK, 0, System.IntPtr.Zero).ToInt32();

            CheckState = Enum.GetName(typeof(ButtonCheckState), checkState);   
        }
        #endregion

        #region Properties

        [XmlAttribute]
        public string CheckState { get; set; }
        #endregion

    }

    //Doesn't provide value pattern but don't what to expose its window styles
    public class ComboBoxAttributes : WindowAttributes
    {
        /// <summary>
        /// Marker texts written to CurSel when no real value is read, plus the tooltip text that
        /// identifies the font combo box.
        /// </summary>
        const string OWNER_DRAW_VALUE = "Owner Draw";
        const string NO_SELECT_VALUE = "No Select";
        const string NO_VALUE = "No Value";
        const string FONT_COMBOBOX_TOOLTIP = "Font";
        /// <summary>
        /// Stored as ItemCount for the font combo box in place of a real count.
        /// </summary>
        const int IGNORED_ITEM_COUNT = -1;


        #region Properties
        [XmlAttribute]
        public int ItemCount { get; set; }

        [XmlAttribute]
        public string CurSel { get; set; }

        [XmlAttribute]
        public int DroppedState { get; set; }

        #endregion

        #region ctor

        public ComboBoxAttributes() { }
        /// <summary>
        /// Depends on the base constructor having already filled Tooltips from the shared map,
        /// since the font combo box is recognized only by its tooltip text.
        /// </summary>
        public ComboBoxAttributes(IntPtr hWnd) : base(hWnd)
        {
            // For font combo box, don't call CB_GETCOUNT or
            // any other message that will generate WM_MEASURE which
            // will conflict with the font combo  
            if (Tooltips == FONT_COMBOBOX_TOOLTIP)
            {
                ItemCount = IGNORED_ITEM_COUNT;

            }
            else
            {
                ItemCount = WIN32API.SendMessage(hWnd, 326 /*WIN32API.CB_GETCOUNT*/, 0, System.IntPtr.Zero).ToInt32();
            }
            CurSel = GetCurSelValue(hWnd);
            // DroppedState is the raw result of CB_GETDROPPEDSTATE and is requested for every
            // combo box, the font one included.
            DroppedState = WIN32API.SendMessage(hWnd, 343 /*WIN32API.CB_GETDROPPEDSTATE*/, 0, System.IntPtr.Zero).ToInt32();
        }

        #endregion

        #region private methods
        /// <summary>
        /// Picks a value in three steps. An owner-draw box without the 0x0200 style bit and not
        /// inside a ComboBoxEx32 gets Owner Draw. Otherwise a current selection of -1 gives No
        /// Select. Otherwise the UI Automation value pattern's text is used, or No Value when the
        /// element has no such pattern. For example, an owner-draw box with the 0x0200 bit set
        /// falls through to the selection check.
        /// </summary>
        private static string GetCurSelValue(IntPtr hWnd)
        {
            UInt32 windowStyle = WIN32API.GetWindowStyle(hWnd);
            string curSelValue;
            bool combOwnerDraw = (windowStyle & (WIN32API.CBS_OWNERDRAWFIXED | WIN32API.CBS_OWNERDRAWVARIABLE)) != 0;
            bool combSimple = (windowStyle & 0x0200u /*CBS_HASSTRINGS*/) != 0;
            // A window with no parent gets an empty class name, which never equals ComboBoxEx32.
            IntPtr parent = WIN32API.GetParent(hWnd);
            string parentClass = parent != IntPtr.Zero ? WIN32API.GetClassName(parent) : string.Empty;

            if (combOwnerDraw && !combSimple && (parentClass != "ComboBoxEx32"))
            {
                curSelValue = OWNER_DRAW_VALUE;
            }
            else if ((WIN32API.SendMessage(hWnd, 327 /*WIN32API.CB_GETCURSEL*/, 0, System.IntPtr.Zero)).ToInt32() == -1)
            {
                curSelValue = NO_SELECT_VALUE;
            }
            else
            {
                var valuePattern = UiaContext.Automation.ElementFromHandle(hWnd).GetCurrentPattern(10002/*UIAutomationClient.UIA_PatternIds.UIA_ValuePatternId*/)
                                        as UIAutomationClient.IUIAutomationValuePattern;

                if (valuePattern != null)
                {
                    curSelValue = valuePattern.CurrentValue;
                }
                else
                {
                    curSelValue = NO_VALUE;
                }
            }

            return curSelValue;
        }
        #endregion
    }

    public class DateTimeCtrlAttributes : WindowAttributes
    {
        #region ctot

        public DateTimeCtrlAttributes() { }
        public DateTimeCtrlAttributes(IntPtr hWnd) : base(hWnd) { }


        #endregion

        #region Properties

        [XmlAttribute]
        public DateTime Time { get; set; }

        #endregion

    }
    public class EditAttributes : WindowAttributes
    {
        #region ctor

        public EditAttributes() { }
        /// <summary>
        /// For dialogs not flagged as Inventor dialogs, the value pattern is tried first and the
        /// window caption is the fallback; Inventor dialogs always use the caption.
        /// </summary>
        public EditAttributes(IntPtr hWnd, bool isInventorDialog) : base(hWnd) 
        {
            if(!isInventorDialog)
            {
                if (TryToSetTextFromValuePattern() == false)
                    Text = WIN32API.GetWindowCaption(hWnd);
            }
            else
            {
                Text = WIN32API.GetWindowCaption(hWnd);
            }

            // Text on the Q:, N: or M: drive roots is lowercased in full, so "Q:\Data\Part.ipt" is
            // stored as "q:\data\part.ipt".
            if (IsUpperValueATestFilePath(Text))
            {
                Text = Text.ToLower();
            }


        }

        #endregion

        #region private methods
        /// <summary>
        /// Compares without regard to case by upper-casing first; only those three drive prefixes
        /// count.
        /// </summary>
        private bool IsUpperValueATestFilePath(string editValue)
        {
            string pathString = editValue.ToUpper();

            return pathString.ToUpper().StartsWith(@"Q:\") ||
                   pathString.StartsWith(@"N:\") ||
                   pathString.StartsWith(@"M:\");
        }

        /// <summary>
        /// Returns false and leaves Text untouched when there is no UI Automation element or the
        /// element offers no value pattern.
        /// </summary>
        private bool TryToSetTextFromValuePattern()
        {
            if (UIAElement == null)
                return false;

            IUIAutomationValuePattern pattern = UIAElement.GetCurrentPattern(UIA_PatternIds.UIA_ValuePatternId)
                                                  as IUIAutomationValuePattern;
            if (pattern == null)
                return false;

            Text = pattern.CurrentValue;

            return true;
        }
        #endregion

        #region Properties

        [XmlAttribute]
        public string Text { get; set; }

        #endregion

    }
    public class ListCtrlAttributes : WindowAttributes
    {
        #region ctor

        public ListCtrlAttributes() { }
        /// <summary>
        /// The two counts come from list-view messages, while ItemContent is built from the UI
        /// Automation tree through DumpUIAElementItemName.
        /// </summary>
        public ListCtrlAttributes(IntPtr hWnd) : base(hWnd)
        {
            ItemCount = WIN32API.SendMessage(hWnd, WIN32API.LVM_GETITEMCOUNT, 0, System.IntPtr.Zero).ToInt32();
            SelectedCount = WIN32API.SendMessage(hWnd, WIN32API.LVM_GETSELECTEDCOUNT, 0, System.IntPtr.Zero).ToInt32();
            ItemContent = DumpUIAElementItemName();
            
        }

        #endregion

        #region Properties

        [XmlAttribute]
        public int ItemCount { get; set; }
        
        [XmlAttribute]
        public int SelectedCount { get; set; }
        
        [XmlAttribute]
        public string ItemContent { get; set; }

        #endregion

    }

    public class ScrollBarAttributes : WindowAttributes
    {
        #region ctor

        public ScrollBarAttributes() { }
        /// <summary>
        /// Orientation is the text form of the UI Automation orientation value.
        /// </summary>
        public ScrollBarAttributes(IntPtr hWnd) : base(hWnd) 
        {
            Orientation = UIAElement.CurrentOrientation.ToString();
        }


        #endregion

        #region Properties

        [XmlAttribute]
        public string Orientation { get; set; }

        #endregion

    }

    public class SliderAttributes : WindowAttributes
    {
        #region ctor
        
        public SliderAttributes() { }
        /// <summary>
        /// Orientation is read from UI Automation, while range and position come from track-bar
        /// messages.
        /// </summary>
        public SliderAttributes(IntPtr hWnd) : base(hWnd) 
        {
            Orientation = UIAElement.CurrentOrientation.ToString();

            int min = WIN32API.SendMessage(hWnd, WIN32API.TBM_GETRANGEMIN, 0, System.IntPtr.Zero).ToInt32();
            int max = WIN32API.SendMessage(hWnd, WIN32API.TBM_GETRANGEMAX, 0, System.IntPtr.Zero).ToInt32();
            // The range is written as text, so a track bar from 0 to 100 gives "[0, 100]"; the
            // position stays a number.
            SliderRange = "[" + min.ToString() + ", " + max.ToString() + "]";
            SliderPos = WIN32API.SendMessage(hWnd, WIN32API.TBM_GETPOS, 0, System.IntPtr.Zero).ToInt32();
        }


        #endregion

        #region Properties

        [XmlAttribute]
        public string Orientation { get; set; }

        [XmlAttribute]
        public string SliderRange { get; set; }

        [XmlAttribute]
        public int SliderPos { get; set; }

        #endregion

    }

    /// <summary>
    /// Adds no fields; the distinct type marks static controls in the serialized output.
    /// </summary>
    public class StaticAttributes : WindowAttributes
    {
        public StaticAttributes() { }
        public StaticAttributes(IntPtr hWnd) : base(hWnd) { }
    }

    #endregion

}
