/*
 * A Windows Forms dialog that collects find-and-replace settings and leaves the searching itself
 * to derived classes. Each button or key handler first copies the current control values (search
 * text, direction, match case) into fields, then calls an empty virtual hook such as
 * OnFindButtonClick for a subclass to fill in. Callers read the results back through properties.
 * The Load handler switches the layout between find-only and replace modes. Window bounds and
 * state live in static fields, so every instance shares the last saved placement.
 */
namespace DallaNo
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Find and replace dialog.
	/// </summary>
	public class FindAndReplaceDialog : DallaNo.GBResizableForm
	{
    /// <summary>
    /// Protected rather than private, so derived dialogs can reach the Find button directly.
    /// </summary>
    protected System.Windows.Forms.Button m_findButton;
    private System.Windows.Forms.Button m_replaceButton;
    private System.Windows.Forms.Button m_replaceAllButton;
    private System.Windows.Forms.Button m_cancelButton;
    private Button helpButton;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox m_findText;
    private System.Windows.Forms.TextBox m_replaceText;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton m_directionUp;
    private System.Windows.Forms.RadioButton m_directionDown;
    private System.Windows.Forms.ComboBox m_statusComboSearch;
    private System.Windows.Forms.CheckBox m_matchCase;
    
    /// <summary>
    /// Set only when the owner passed in is a GlobalBOM; otherwise it stays null and the help
    /// button does nothing.
    /// </summary>
    private IGlobalBOMMessage m_messageHandler;

    /// <summary>
    /// Static, so the bounds saved by one dialog instance are seen by the next one that opens.
    /// </summary>
    static System.Drawing.Rectangle m_FindAndReplaceBounds;
    static System.Windows.Forms.FormWindowState m_FindReplaceWndState;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components;
    
    bool m_replaceDialog;
    /// <summary>
    /// Cleared whenever the search text or combo selection changes; while true, Enter in the combo
    /// or replace box is ignored.
    /// </summary>
    bool m_reachedEnd;
    private bool m_bDirectionDown;
    private bool m_bMatchCase;
    private bool m_searchTextFound;
    /// <summary>
    /// Starts empty rather than null; the parameterised constructors may still set it to null.
    /// </summary>
    private string m_searchText = string.Empty;

    /// <summary>
    /// Default constructor
    /// </summary>
    public FindAndReplaceDialog()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The constructor of the class.
    /// </summary>
    /// <param name="replace">Set this param to true if this is a replace dialog.
    /// False otherwise</param>
    /// <param name="searchText">Search text string</param>
    /// <param name="matchCase">Match Case flag</param>
    public FindAndReplaceDialog(bool replace, string searchText, bool matchCase, bool directionDown)
    {
      InitializeComponent();

      m_replaceDialog = replace;
      m_searchText = searchText;
      m_bMatchCase = matchCase;
      m_bDirectionDown = directionDown;
    }

    public FindAndReplaceDialog(Form owner, bool replace, string searchText, bool matchCase, bool directionDown)
    {
      InitializeComponent();

      // Turns magenta pixels in the help icon transparent; the check skips this when the resource
      // supplied no image.
      if (this.helpButton != null && this.helpButton.Image != null)
        ((Bitmap)this.helpButton.Image).MakeTransparent(Color.Magenta);
      
      m_replaceDialog = replace;
      m_searchText = searchText;
      m_bMatchCase = matchCase;
      m_bDirectionDown = directionDown;

      // Only a GlobalBOM owner provides a message handler; any other owner leaves help disabled.
      m_messageHandler = owner is GlobalBOM ? ((GlobalBOM) owner).bomMessageHandler : null;
    }
    
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

		#region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindAndReplaceDialog));
      this.m_findButton = new System.Windows.Forms.Button();
      this.m_replaceButton = new System.Windows.Forms.Button();
      this.m_replaceAllButton = new System.Windows.Forms.Button();
      this.m_cancelButton = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.m_findText = new System.Windows.Forms.TextBox();
      this.m_replaceText = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.m_directionDown = new System.Windows.Forms.RadioButton();
      this.m_directionUp = new System.Windows.Forms.RadioButton();
      this.m_statusComboSearch = new System.Windows.Forms.ComboBox();
      this.m_matchCase = new System.Windows.Forms.CheckBox();
      this.helpButton = new System.Windows.Forms.Button();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_findButton
      // 
      resources.ApplyResources(this.m_findButton, "m_findButton");
      this.m_findButton.Name = "m_findButton";
      this.m_findButton.Click += new System.EventHandler(this.m_findButton_Click);
      // 
      // m_replaceButton
      // 
      resources.ApplyResources(this.m_replaceButton, "m_replaceButton");
      this.m_replaceButton.Name = "m_replaceButton";
      this.m_replaceButton.Click += new System.EventHandler(this.m_replaceButton_Click);
      // 
      // m_replaceAllButton
      // 
      resources.ApplyResources(this.m_replaceAllButton, "m_replaceAllButton");
      this.m_replaceAllButton.Name = "m_replaceAllButton";
      this.m_replaceAllButton.Click += new System.EventHandler(this.m_replaceAllButton_Click);
      // 
      // m_cancelButton
      // 
      resources.ApplyResources(this.m_cancelButton, "m_cancelButton");
      this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_cancelButton.Name = "m_cancelButton";
      this.m_cancelButton.Click += new System.EventHandler(this.m_cancelButton_Click);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // m_findText
      // 
      resources.ApplyResources(this.m_findText, "m_findText");
      this.m_findText.Name = "m_findText";
      this.m_findText.TextChanged += new System.EventHandler(this.m_findText_TextChanged);
      // 
      // m_replaceText
      // 
      resources.ApplyResources(this.m_replaceText, "m_replaceText");
      this.m_replaceText.Name = "m_replaceText";
      this.m_replaceText.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_replaceText_KeyUp);
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.m_directionDown);
      this.groupBox1.Controls.Add(this.m_directionUp);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // m_directionDown
      // 
      resources.ApplyResources(this.m_directionDown, "m_directionDown");
      this.m_directionDown.Name = "m_directionDown";
      // 
      // m_directionUp
      // 
      resources.ApplyResources(this.m_directionUp, "m_directionUp");
      this.m_directionUp.Name = "m_directionUp";
      // 
      // m_statusComboSearch
      // 
      this.m_statusComboSearch.AllowDrop = true;
      resources.ApplyResources(this.m_statusComboSearch, "m_statusComboSearch");
      this.m_statusComboSearch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_statusComboSearch.Name = "m_statusComboSearch";
      this.m_statusComboSearch.SelectedIndexChanged += new System.EventHandler(this.m_statusComboSearch_SelectedIndexChanged);
      this.m_statusComboSearch.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_statusComboSearch_KeyUp);
      // 
      // m_matchCase
      // 
      resources.ApplyResources(this.m_matchCase, "m_matchCase");
      this.m_matchCase.Name = "m_matchCase";
      // 
      // helpButton
      // 
      resources.ApplyResources(this.helpButton, "helpButton");
      this.helpButton.Name = "helpButton";
      this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
      // 
      // FindAndReplaceDialog
      // 
      this.AcceptButton = this.m_findButton;
      resources.ApplyResources(this, "$this");
      this.CancelButton = this.m_cancelButton;
      this.Controls.Add(this.helpButton);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.m_replaceText);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.m_findText);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.m_cancelButton);
      this.Controls.Add(this.m_replaceAllButton);
      this.Controls.Add(this.m_replaceButton);
      this.Controls.Add(this.m_findButton);
      this.Controls.Add(this.m_matchCase);
      this.Controls.Add(this.m_statusComboSearch);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FindAndReplaceDialog";
      this.Load += new System.EventHandler(this.FindAndReplaceDialog_Load);
      this.groupBox1.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
		#endregion
#region Methods that may be cloned in the derived classes

    /// <summary>
    /// Called when "Find" button is clicked
    /// </summary>
    void m_findButton_Click(object sender, System.EventArgs e)
    {
      // The combo and the text box are never both shown (see StatusComboSearchVisible), so the
      // visible one holds the current query.
      if (m_statusComboSearch.Visible)
      {
        m_searchText = m_statusComboSearch.Text;
      }
      else
      {
        m_searchText = m_findText.Text;
      }

      m_bDirectionDown = this.m_directionDown.Checked;
      m_bMatchCase = this.m_matchCase.Checked;

      // Hooks run after the fields are refreshed, so overrides can read SearchText, DirectionDown
      // and MatchCase.
      OnFindButtonClick();
    }
    protected virtual void OnFindButtonClick()
    {
    }

    /// <summary>
    /// Called when the Form is loaded and shown the first time
    /// </summary>
    void FindAndReplaceDialog_Load(object sender, System.EventArgs e)
    {
      //Set the initial value to find
      if (!string.IsNullOrEmpty(m_searchText))
      {
        // A null or empty initial text leaves whatever the resources put in the box.
        m_findText.Text = m_searchText;
      }

      //Set the correct mode
      if (!m_replaceDialog)
      {
        // Find-only mode hides all replace controls.
        this.m_replaceText.Visible = false;
        this.label2.Visible = false;
        this.m_replaceButton.Visible = false;
        this.m_replaceAllButton.Visible = false;

        this.Invalidate(true);
      }
      else
      {
        this.m_replaceText.Visible = true;
        this.label2.Visible = true;
        this.m_replaceAllButton.Visible = true;
        this.m_cancelButton.Visible = true;
        // Replace mode always uses the free-text box, so the combo is hidden here.
        StatusComboSearchVisible = false;
      }

      // The Down radio is checked on each load; m_bDirectionDown keeps its constructor value only
      // until the next Find or Replace click reads the radio.
      this.m_directionDown.Checked = true;

      ActiveControl = m_findText;
    }

    void m_findText_TextChanged(object sender, System.EventArgs e)
    {
      // Editing the query invalidates earlier progress, so the next search starts fresh.
      m_reachedEnd = false;
      m_searchTextFound = false;

      OnFindTextChanged();
    }
    protected virtual void OnFindTextChanged()
    {
    }

    /// <summary>
    /// Called when "Replace" button is clicked
    /// </summary>
    void m_replaceButton_Click(object sender, System.EventArgs e)
    {
      // Unlike Find, Replace reads only the text box, because replace mode hides the combo.
      m_searchText = m_findText.Text;

      m_bDirectionDown = this.m_directionDown.Checked;
      m_bMatchCase = this.m_matchCase.Checked;

      OnReplaceButtonClick();
    }
    protected virtual void OnReplaceButtonClick()
    {
    }

    public virtual void FindNext()
    {
    }

    /// <summary>
    /// Called when "Replace All" button is clicked
    /// </summary>
    void m_replaceAllButton_Click(object sender, System.EventArgs e)
    {
      // Direction is not refreshed here, so DirectionDown keeps the value from the last Find or
      // Replace click.
      m_searchText = m_findText.Text;
      m_bMatchCase = this.m_matchCase.Checked;

      OnReplaceAllButtonClick();
    }
    protected virtual void OnReplaceAllButtonClick()
    {
    }

    void m_matchCase_CheckedChanged(object sender, System.EventArgs e)
    {
      m_bMatchCase = this.m_matchCase.Checked;

      OnMatchCaseCheckChanged();
    }
    protected virtual void OnMatchCaseCheckChanged()
    {
    }

    void m_statusComboSearch_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      // Enter triggers Find only while the button is enabled and the end has not been reached;
      // otherwise the key is ignored.
      if ((m_findButton.Enabled == true)
      &&  (e.KeyCode == System.Windows.Forms.Keys.Return)
      &&  (m_reachedEnd != true)
         )
      {
        this.m_findButton_Click(sender, e);
      }
    }

    void m_replaceText_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if ((m_replaceButton.Enabled == true)
      &&  (e.KeyCode == System.Windows.Forms.Keys.Return)
      &&  (m_reachedEnd != true)
         )
      {
        this.m_replaceButton_Click(sender, e);
      }
    }

    void m_statusComboSearch_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Selection changes while the combo is hidden leave the search text and flags untouched.
      if (m_statusComboSearch.Visible)
      {
        m_searchText = m_statusComboSearch.Text;
        m_searchTextFound = false;
        m_reachedEnd = false;

        OnSearchComboIndexChanged();
      }
    }
    protected virtual void OnSearchComboIndexChanged()
    {
    }

#endregion //Methods that may be cloned in the derived classes

#region Properties

    public string SearchText
    {
      get {return m_searchText;}
      set {m_searchText = value;}
    }

    public string ReplaceText
    {
      // Reads the control live, while DirectionDown and MatchCase return values captured at the
      // last button click.
      get {return m_replaceText.Text;}
    }

    public bool DirectionDown
    {
      get {return m_bDirectionDown;}
    }

    public bool MatchCase
    {
      get {return m_bMatchCase;}
    }

    public bool FindButtonEnabled
    {
      get {return this.m_findButton.Enabled;}
      set {this.m_findButton.Enabled = value;}
    }

    public string FindText
    {
      get {return this.m_findText.Text;}
      set {this.m_findText.Text = value;}
    }

    public bool FindTextVisible
    {
      get {return this.m_findText.Visible;}
      set {this.m_findText.Visible = value;}
    }

    /// <summary>
    /// Showing the combo hides the text box and the reverse, keeping exactly one search input
    /// visible.
    /// </summary>
    public bool StatusComboSearchVisible
    {
      get {return this.m_statusComboSearch.Visible;}
      set 
      {
        this.m_statusComboSearch.Visible = value;
        this.m_findText.Visible         = !value;
      }
    }

    public bool IsReplaceDialog
    {
      get {return m_replaceDialog;}
      set 
      {
        // The old value is kept so the form is repainted only when switching from find to replace
        // mode.
        bool oldValue = m_replaceDialog;
        m_replaceDialog = value;

        if (!m_replaceDialog)
        {
          this.m_replaceText.Visible = false;
          this.label2.Visible = false;
          this.m_replaceButton.Visible = false;
          this.m_replaceAllButton.Visible = false;
        }
        else
        {
          this.m_replaceText.Visible = true;
          this.label2.Visible = true;
          this.m_replaceButton.Visible = true;
          this.m_replaceAllButton.Visible = true;

          if (oldValue == false)
          {
            this.Invalidate(true);
          }
        }
      }
    }

    public bool ReachedEnd
    {
      get {return m_reachedEnd;}
      set {m_reachedEnd = value;}
    }

    /// <summary>
    /// Another way to reach the same field as DirectionDown, but it can also be set.
    /// </summary>
    public bool SearchDirectionDown
    {
      get {return m_bDirectionDown;}
      set {m_bDirectionDown = value;}
    }

    public bool SearchTextFound
    {
      get {return m_searchTextFound;}
      set {m_searchTextFound = value;}
    }
#endregion //Properties

    public void AddSearchComboItem(string data)
    {
      // Items are appended in call order and duplicates are allowed.
      m_statusComboSearch.Items.Add(data);
    }

    void m_cancelButton_Click(object sender, System.EventArgs e)
    {
      // The Cancel button's DialogResult also closes a modal dialog; this call covers the case
      // when the form is shown modeless.
      Close();
    }

    void helpButton_Click(object sender, System.EventArgs e)
    {
      if (m_messageHandler != null)
        m_messageHandler.ShowHelpInfo();
    }

    /// <summary>
    /// Directs the base form's bounds storage to the static field, so every instance of this dialog
    /// shares the same placement.
    /// </summary>
    protected override Rectangle GBBounds
    {
      get
      {
        return m_FindAndReplaceBounds;
      }
      set
      {
        m_FindAndReplaceBounds = value;
      }
    }

    protected override FormWindowState GBWindowState
    {
      get
      {
        return DallaNo.FindAndReplaceDialog.m_FindReplaceWndState;
      }
      set
      {
        DallaNo.FindAndReplaceDialog.m_FindReplaceWndState = value;
      }
    }

    public int SearchComboSelectedIndex
    {
      get { return m_statusComboSearch.SelectedIndex; }
      // Setting a different index raises SelectedIndexChanged, which updates the search text when
      // the combo is visible; an out-of-range value throws ArgumentOutOfRangeException.
      set { m_statusComboSearch.SelectedIndex = value; }
    }
  }
}
