/*
 * Builds the main window of a Windows Forms wizard that works with drawing documents, where each
 * step is a tab page and Next/Back buttons move between them. Main runs the form on an STA thread.
 * The constructor enables visual styles, creates helper objects, sets the thread's culture and
 * subscribes form-level events, then builds the controls. Each control sits in a private field
 * behind an internal property; for controls that raise events, the property setter moves this
 * form's handlers from the old control to the new one. Counters, flags and sort state are kept as
 * fields and shared by the event handlers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.Win32;

namespace Drawing_Resource_Transfer_Wizard {
public partial class DRTransferWizard : System.Windows.Forms.Form {
    /// <summary>
    /// Container for designer-created components; Dispose releases it only when called with
    /// disposing set to true.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// AccessedThroughProperty tells reflection-based tools that this field is reached through the
    /// property of the given name, so the property setter, which wires events, is used instead of
    /// the raw field.
    /// </summary>
    [AccessedThroughProperty("NextButton")]
    private Button _NextButton;

    [AccessedThroughProperty("BackButton")]
    private Button _BackButton;

    [AccessedThroughProperty("Banner")]
    private PictureBox _Banner;

    [AccessedThroughProperty("ToolTip1")]
    private ToolTip _ToolTip1;

    [AccessedThroughProperty("TabPageWelcome")]
    private TabPage _TabPageWelcome;

    [AccessedThroughProperty("TabPageProgress")]
    private TabPage _TabPageProgress;

    [AccessedThroughProperty("LabelCurrentFile")]
    private Label _LabelCurrentFile;

    [AccessedThroughProperty("LabelFilesSkipped")]
    private Label _LabelFilesSkipped;

    [AccessedThroughProperty("LabelStatus")]
    private Label _LabelStatus;

    [AccessedThroughProperty("ProgressBar1")]
    private ProgressBar _ProgressBar1;

    [AccessedThroughProperty("TabPageTarget")]
    private TabPage _TabPageTarget;

    [AccessedThroughProperty("ListViewTargets")]
    private ListView _ListViewTargets;

    [AccessedThroughProperty("ButtonAddFiles")]
    private Button _ButtonAddFiles;

    [AccessedThroughProperty("TabPageOptions")]
    private TabPage _TabPageOptions;

    [AccessedThroughProperty("TabPageSummary")]
    private TabPage _TabPageSummary;

    [AccessedThroughProperty("TabPageComplete")]
    private TabPage _TabPageComplete;

    [AccessedThroughProperty("TextBoxComplete")]
    private TextBox _TextBoxComplete;

    [AccessedThroughProperty("TabPageSource")]
    private TabPage _TabPageSource;

    [AccessedThroughProperty("PictureBoxPreview")]
    private PictureBox _PictureBoxPreview;

    [AccessedThroughProperty("TreeViewDrwRes")]
    private TreeView _TreeViewDrwRes;

    [AccessedThroughProperty("TextBoxSrcDrw")]
    private TextBox _TextBoxSrcDrw;

    [AccessedThroughProperty("LabelSourceDrawing")]
    private Label _LabelSourceDrawing;

    [AccessedThroughProperty("WizardHelpButton")]
    private Button _WizardHelpButton;
    private string HelpFile;

    [AccessedThroughProperty("OpenSourceFileDialog")]
    private OpenFileDialog _OpenSourceFileDialog;

    [AccessedThroughProperty("OpenTargetFilesDialog")]
    private OpenFileDialog _OpenTargetFilesDialog;

    [AccessedThroughProperty("ButtonSource")]
    private Button _ButtonSource;

    [AccessedThroughProperty("TabControlWizard")]
    private TabControl _TabControlWizard;

    [AccessedThroughProperty("TextBoxProgress")]
    private TextBox _TextBoxProgress;

    [AccessedThroughProperty("LabelTargetDrawings")]
    private Label _LabelTargetDrawings;

    [AccessedThroughProperty("LabelSelectedSketchedSymbols")]
    private Label _LabelSelectedSketchedSymbols;

    [AccessedThroughProperty("LabelSelectedTitleBlocks")]
    private Label _LabelSelectedTitleBlocks;

    [AccessedThroughProperty("LabelSelectedBorders")]
    private Label _LabelSelectedBorders;

    [AccessedThroughProperty("LabelFileProcessed")]
    private Label _LabelFileProcessed;

    [AccessedThroughProperty("LabelWizardTitle")]
    private Label _LabelWizardTitle;

    [AccessedThroughProperty("ExitButton")]
    private Button _ExitButton;

    [AccessedThroughProperty("WizardStatusBar")]
    private StatusStrip _WizardStatusBar;

    [AccessedThroughProperty("LabelPreview")]
    private Label _LabelPreview;

    [AccessedThroughProperty("LabelPressNext")]
    private Label _LabelPressNext;

    [AccessedThroughProperty("LabelReplaceExisting")]
    private Label _LabelReplaceExisting;

    [AccessedThroughProperty("ImageListSourceTree")]
    private ImageList _ImageListSourceTree;

    [AccessedThroughProperty("GroupBox1")]
    private GroupBox _GroupBox1;

    [AccessedThroughProperty("GroupBox2")]
    private GroupBox _GroupBox2;

    [AccessedThroughProperty("StatusBarPanel1")]
    private ToolStripStatusLabel _StatusBarPanel1;

    [AccessedThroughProperty("LabelProcessCompleted")]
    private Label _LabelProcessCompleted;

    [AccessedThroughProperty("PictureBoxWelcome")]
    private PictureBox _PictureBoxWelcome;

    [AccessedThroughProperty("PictureBoxComplete")]
    private PictureBox _PictureBoxComplete;

    [AccessedThroughProperty("PictureBoxOptions")]
    private PictureBox _PictureBoxOptions;

    [AccessedThroughProperty("LabelWelcomeSubtitle")]
    private Label _LabelWelcomeSubtitle;

    [AccessedThroughProperty("LabelWelcomeText")]
    private Label _LabelWelcomeText;

    [AccessedThroughProperty("LabelProcessCompleteSubtitle")]
    private Label _LabelProcessCompleteSubtitle;

    [AccessedThroughProperty("LabelFinalResults")]
    private Label _LabelFinalResults;

    [AccessedThroughProperty("LabelProgressOverall")]
    private Label _LabelProgressOverall;

    [AccessedThroughProperty("LabelProgressStatus")]
    private Label _LabelProgressStatus;

    [AccessedThroughProperty("LabelFileProcessedText")]
    private Label _LabelFileProcessedText;

    [AccessedThroughProperty("LabelFileSkippedText")]
    private Label _LabelFileSkippedText;

    [AccessedThroughProperty("LabelCurrentFileText")]
    private Label _LabelCurrentFileText;

    [AccessedThroughProperty("LabelLog")]
    private Label _LabelLog;

    [AccessedThroughProperty("LabelOptionsComment")]
    private Label _LabelOptionsComment;

    [AccessedThroughProperty("LabelOptionsNote")]
    private Label _LabelOptionsNote;

    [AccessedThroughProperty("LabelSourceResource")]
    private Label _LabelSourceResource;

    [AccessedThroughProperty("LabelStartSubtitle")]
    private Label _LabelStartSubtitle;

    [AccessedThroughProperty("LabelStartComment")]
    private Label _LabelStartComment;

    [AccessedThroughProperty("LabelNumSSymbols")]
    private Label _LabelNumSSymbols;

    [AccessedThroughProperty("LabelNumTBlocks")]
    private Label _LabelNumTBlocks;

    [AccessedThroughProperty("LabelNumBorders")]
    private Label _LabelNumBorders;

    [AccessedThroughProperty("LabelNumTargetDrawings")]
    private Label _LabelNumTargetDrawings;

    [AccessedThroughProperty("LabelReplaceExistingResource")]
    private Label _LabelReplaceExistingResource;

    [AccessedThroughProperty("RadioButtonYes")]
    private RadioButton _RadioButtonYes;

    [AccessedThroughProperty("RadioButtonNo")]
    private RadioButton _RadioButtonNo;

    [AccessedThroughProperty("PictureBoxSummary")]
    private PictureBox _PictureBoxSummary;

    [AccessedThroughProperty("ImageListTreeStates")]
    private ImageList _ImageListTreeStates;

    //*** Web help pages ***/
    private const string c_HelpIntroPage = "DrawingResourceTransferWizard_Wizard_IntroPage.htm";
    /// <summary>
    /// These are bare page file names with no folder or scheme; there is one for each of the seven
    /// wizard tab pages (welcome, source, target, options, summary, progress, complete).
    /// </summary>
    private const string c_HelpSourceSelectionPage = "DrawingResourceTransferWizard_Wizard_SourceSelectionPage.htm";
    private const string c_HelpTargetSelectionPage = "DrawingResourceTransferWizard_Wizard_TargetSelectionPage.htm";
    private const string c_HelpOptionsPage = "DrawingResourceTransferWizard_Wizard_OptionsPage.htm";
    private const string c_HelpSummaryPage = "DrawingResourceTransferWizard_Wizard_SummaryPage.htm";
    private const string c_HelpProgressPage = "DrawingResourceTransferWizard_Wizard_ProgressPage.htm";
    private const string c_HelpCompletePage = "DrawingResourceTransferWizard_Wizard_CompletePage.htm";

    private bool bDisabledPauseDlg;
    private int cTimeout;  // used to override resource has been in use time out

    // ListView properties
    private const int AutosizeColumnWidth = -2;

    // Source Drawing Properties
    private float GlobDefautFontSize = 0;
    private bool GlobFontUpdated = false;
    private InventorUtil InvUtil;
    private ApprenticeUtil InvAppr;
    private MessageDialogs MsgDialogs;
    private ReadWriteCheckUtil RWCheckUtil;
    private ThreadDlg TDlg;
    private RegistryUtil RegUtil;
    private ListViewUtil LViewUtil;
    private DRTransferWizardLogFile log;

    // PreviewImage for no Resources
    private Image ImagePreviewNotAvailable;

    // TreeView properties and global variables
    private TreeViewUtil TViewUtil;
    /// <summary>
    /// Lookups through a ResourceManager use the thread's CurrentUICulture at the time of each
    /// call, so the culture the constructor sets later still applies, even though this field is
    /// initialised before the constructor body runs.
    /// </summary>
    public ResourceManager WizardResources = new ResourceManager("Drawing_Resource_Transfer_Wizard.WizardResource", Assembly.GetExecutingAssembly());
    private Inventor._DrawingDocument InvSrcDrw;
    /// <summary>
    /// Selection counts for each resource kind start at zero and feed the summary labels.
    /// </summary>
    private int NumSelectedBorders = 0;
    private int NumSelectedTitleBlocks = 0;
    private int NumSelectedSketchedSymbols = 0;
    private string StrBorders;
    private string StrTitleBlocks;
    private string StrSketchedSymbols;
    private bool IsTargetSelected;

    // For ListView sorting
    private bool SortOrderAscending = true;
    /// <summary>
    /// Sort state for the target list starts as column 0 ascending, matching the first sort a user
    /// would expect.
    /// </summary>
    private int lastColumnSorted = 0;
    private SortOrder lastColumnSortedOrder = SortOrder.Ascending;

    // Misc global variables
    // Hash Table with default Values;
    private Hashtable Table = new Hashtable();

    // Hash Table with Custom Drawing Properties
    private Hashtable CustomDrwProperties;

    // (Global) Check variable for dialog ussage
    private bool ReplaceExisting = false;
    /// <summary>
    /// The transfer starts in the not-started state; the progress counters below start at zero with
    /// it.
    /// </summary>
    private ProcessStatusEnum ProcessStatus = ProcessStatusEnum.sNotStarted;
    private int NumResSkipped = 0;
    private int NumSelectedResources = 0;
    private int NumResourcesProcessed = 0;
    private bool ProcessPausedVal = false;
    /// <summary>
    /// Dialog that lists skipped resources; it stays null until it is created.
    /// </summary>
    private FileListDlg SkippedResourcesDlg;

    /// <summary>
    /// Windows Forms needs a single-threaded apartment for COM-based features such as the file open
    /// dialogs this form uses.
    /// </summary>
    [STAThread]
    public static void Main() {
        // Run blocks until the wizard form closes, and then the process exits.
        System.Windows.Forms.Application.Run(new DRTransferWizard());
    }

    /// <summary>
    /// The steps run in order: visual styles, helpers, culture, event subscriptions, then controls.
    /// The parts that depend on order are noted below.
    /// </summary>
    public DRTransferWizard() : base()
	{
        // Visual styles only affect controls created after this call, so it must come before
        // InitializeComponent.
        System.Windows.Forms.Application.EnableVisualStyles();

        // InventorUtil.InitializeAsc is a static call that runs before any helper instance is
        // created here.
        InventorUtil.InitializeAsc();
        InvAppr = new ApprenticeUtil();       // Class with Apprentice specific functionality
        RWCheckUtil = new ReadWriteCheckUtil();  // ReadWriteCheckutil class with file manipulation routines
        LViewUtil = new ListViewUtil();        // ListViewUtil class with ListView manipulation routines

        // CurrentCulture governs number and date formatting, while CurrentUICulture governs which
        // localized resources are loaded. Both take the same locale name. A name that CultureInfo
        // does not recognise makes the constructor throw, and the form is then never built.
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(InventorUtil.GetCurrentLocaleName());
        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(InventorUtil.GetCurrentLocaleName());

        // Subscribing before InitializeComponent is harmless, because Load and FormClosed fire
        // only once the form is shown and later closed.
        this.Load += Wizard_Load;
        this.FormClosed += Wizard_FormClosed;

        // Controls are created only after the culture is set, so localized text and layout
        // resolved while they are created follow that culture.
        InitializeComponent();
        // HelpRequested fires when the user presses F1 while the form or one of its controls has
        // focus.
        this.HelpRequested += MyBase_HelpRequested;

    }

    /// <summary>
    /// Standard designer Dispose: managed components are released only on the explicit disposal
    /// path, never from the finalizer path.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
    protected override void Dispose(bool disposing) {
        // When components is null, only the base class cleanup runs.
        if (disposing && this.components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Assigning this property both stores the button and moves the Click subscription to it, so
    /// any code that replaces the button keeps Next working.
    /// </summary>
    internal virtual Button NextButton {
        get { return _NextButton; }
        // Synchronized on an instance method locks on the form itself, so two assignments to this
        // property cannot run at the same time.
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set {
            // A new delegate is created on every set, but removal still works, because delegates
            // with the same target and method compare equal.
            EventHandler eventHandler = NextButton_Click;
            Button button = _NextButton;
            // The handler is removed from the outgoing button first, so a discarded button no
            // longer calls into this form.
            if (button != null) {
                button.Click -= eventHandler;
            }
            _NextButton = value;
            button = _NextButton;
            // Assigning null leaves the field empty with nothing attached. Reassigning the same
            // button removes the handler and adds it back, which leaves exactly one subscription
            // rather than two.
            if (button != null) {
                button.Click += eventHandler;
            }
        }
    }

    /// <summary>
    /// Works the same way as NextButton, but wires Click to BackButton_Click.
    /// </summary>
    internal virtual Button BackButton {
        get { return _BackButton; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler eventHandler = BackButton_Click;
            Button button = _BackButton;
            if (button != null) {
                button.Click -= eventHandler;
            }
            _BackButton = value;
            button = _BackButton;
            if (button != null) {
                button.Click += eventHandler;
            }
        }
    }

    /// <summary>
    /// Plain property: the setter stores the control and wires no events, so replacing it attaches
    /// nothing. Most of the properties below follow the same pattern.
    /// </summary>
    internal virtual PictureBox Banner {
        get { return _Banner; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set { _Banner = value; }
    }

    internal virtual ToolTip ToolTip1 {
        get { return _ToolTip1; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set { _ToolTip1 = value; }
    }

    internal virtual TabPage TabPageWelcome {
        get { return _TabPageWelcome; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set { _TabPageWelcome = value; }
    }

    internal virtual TabPage TabPageProgress {
        get { return _TabPageProgress; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set { _TabPageProgress = value; }
    }

    internal virtual Label LabelCurrentFile {
        get { return _LabelCurrentFile; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set { _LabelCurrentFile = value; }
    }

    internal virtual Label LabelFilesSkipped {
        get { return _LabelFilesSkipped; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set { _LabelFilesSkipped = value; }
    }

    internal virtual Label LabelStatus {
        get { return _LabelStatus; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set { _LabelStatus = value; }
    }

    internal virtual ProgressBar ProgressBar1 {
        get { return _ProgressBar1; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set { _ProgressBar1 = value; }
    }

    internal virtual TabPage TabPageTarget {
        get { return _TabPageTarget; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set { _TabPageTarget = value; }
    }

    /// <summary>
    /// This setter moves four handlers together (key down, selection change, item check and column
    /// click), so that a replacement list view behaves like the original.
    /// </summary>
    internal virtual ListView ListViewTargets {
        get { return _ListViewTargets; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set {
            // All four delegates are built before either the detach block or the attach block
            // runs, so both blocks use matching handlers.
            KeyEventHandler keyEventHandler = ListViewTargets_KeyDown;
            EventHandler eventHandler1 = ListViewTargets_SelectedIndexChanged;
            ItemCheckEventHandler eventHandler2 = ListViewTargets_ItemCheck;
            ColumnClickEventHandler eventHandler3 = ListViewTargets_ColumnClick;
            // The old list view loses all four subscriptions before the field changes; otherwise
            // it would keep raising events into this form.
            ListView lv = _ListViewTargets;
            if (lv != null) {
                lv.KeyDown -= keyEventHandler;
                lv.SelectedIndexChanged -= eventHandler1;
                lv.ItemCheck -= eventHandler2;
                lv.ColumnClick -= eventHandler3;
            }
            _ListViewTargets = value;
            lv = _ListViewTargets;
            // The four handlers attach only to a non-null list view; assigning null simply leaves
            // the target list unwired.
            if (lv != null) {
                lv.KeyDown += keyEventHandler;
                lv.SelectedIndexChanged += eventHandler1;
                lv.ItemCheck += eventHandler2;
                lv.ColumnClick += eventHandler3;
            }
        }
    }

    /// <summary>
    /// The setter wires the button's Click to ButtonAddTarget_Click, and it detaches and reattaches
    /// in the same way as the navigation buttons.
    /// </summary>
    internal virtual Button ButtonAddFiles {
        get { return _ButtonAddFiles; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set {
            EventHandler eventHandler = ButtonAddTarget_Click;
            Button button = _ButtonAddFiles;
            if (button != null) {
                button.Click -= eventHandler;
            }
            _ButtonAddFiles = value;
            button = _ButtonAddFiles;
            if (button != null) {
                button.Click += eventHandler;
            }
        }
    }

    internal virtual TabPage TabPageOptions {
        get { return _TabPageOptions; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set { _TabPageOptions = value; }
    }

    internal virtual TabPage TabPageSummary {
        get { return _TabPageSummary; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set { _TabPageSummary = value; }
    }

    /// <summary>
    /// Plain stored reference with no event wiring.
    /// </summary>
    internal virtual TabPage TabPageComplete {
        get { return _TabPageComplete; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set { _TabPageComplete = value; }
    }

    /// <summary>
    /// Plain stored reference. Any text shown in the completion box is set outside this setter.
    /// </summary>
    internal virtual TextBox TextBoxComplete {
        get { return _TextBoxComplete; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set { _TextBoxComplete = value; }
    }

    /// <summary>
    /// Plain property for the source-selection tab page; navigation code reaches it through this
    /// property.
    /// </summary>
    internal virtual TabPage TabPageSource {
        get { return _TabPageSource; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set { _TabPageSource = value; }
    }

    /// <summary>
    /// The preview box stores only the control; no image is assigned here, including the
    /// not-available placeholder held in ImagePreviewNotAvailable.
    /// </summary>
    internal virtual PictureBox PictureBoxPreview {
        get { return _PictureBoxPreview; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set { _PictureBoxPreview = value; }
    }

    /// <summary>
    /// Unlike ListViewTargets, this setter attaches no tree events, so replacing the tree view does
    /// not carry any handlers over to the new control.
    /// </summary>
    internal virtual TreeView TreeViewDrwRes {
        get { return _TreeViewDrwRes; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set { _TreeViewDrwRes = value; }
    }

    /// <summary>
    /// Plain property for the text box next to the source drawing label; the setter only stores the
    /// reference.
    /// </summary>
    internal virtual TextBox TextBoxSrcDrw {
        get { return _TextBoxSrcDrw; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set { _TextBoxSrcDrw = value; }
    }

    /// <summary>
    /// Plain property; the label's text is not changed by assigning it here.
    /// </summary>
    internal virtual Label LabelSourceDrawing {
        get { return _LabelSourceDrawing; }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.Synchronized)]
        set { _LabelSourceDrawing = value; }
    }

}
}
