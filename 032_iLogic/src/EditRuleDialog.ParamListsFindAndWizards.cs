/*
 * Fills parameter lists from model objects, runs find and replace in the rule text, keeps the
 * snippet panels and their dock layout in settings, and inserts code built by wizard dialogs. Most
 * actions end in SetSelectedText, so generated text lands at the rule editor's selection.
 * Parameter lists are bound to TreeLists as ParameterListRowData rows, and the occurrence path is
 * stored on the first column's Tag so that a later double click can build the parameter name.
 * SwitchToRule writes the editor's text and flags back into the current RuleBeingEdited before
 * loading another rule, so unsaved edits survive switching.
 */
using Autodesk.iLogic.Core.ManagedAssembly;
using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.Exec;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.RuleEditor;
using DevExpress.Skins.XtraForm;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using iLogic.My.Resources;
using iLogic.Properties;
using iLogic.RuleStorage;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace iLogic
{
    internal partial class EditRuleDialog : Autodesk.iLogic.CommonUI.UI.ThemeableCommonForm
    {
        /// <summary>
        /// Each inner array holds a function name and, for some entries, a second element with
        /// argument text such as "(x,y)" or "(a,b,0.001)"; one-element entries carry no argument
        /// text, and PI carries an empty one.
        /// </summary>
        private static readonly string[][] MathFunctions = new string[][] { 
            new string[] { 
                "IsNumeric"
            }, new string[] { 
                "MinOfMany",
                "(,,,)"
            }, new string[] { 
                "MaxOfMany",
                "(,,,)"
            }, new string[] { 
                "Round"
            }, new string[] { 
                "Ceil"
            }, new string[] { 
                "Floor"
            }, new string[] { 
                "Sin"
            }, new string[] { 
                "Cos"
            }, new string[] { 
                "Tan"
            }, new string[] { 
                "PI",
                ""
            }, new string[] { 
                "Sqrt"
            }, new string[] { 
                "Abs"
            }, new string[] { 
                "Sign"
            }, new string[] { 
                "Int"
            }, new string[] { 
                "Fix"
            }, new string[] { 
                "Log10"
            }, new string[] { 
                "Ln"
            }, new string[] { 
                "Pow",
                "(x,y)"
            }, new string[] { 
                "Min",
                "(,)"
            }, new string[] { 
                "Max",
                "(,)"
            }, new string[] { 
                "CDbl"
            }, new string[] { 
                "EqualWithinTolerance",
                "(a,b,0.001)"
            }
        };

        /// <summary>
        /// Each entry is one complete header line of rule text, with quoted names written using
        /// escaped double quotes.
        /// </summary>
        private static readonly string[] headerStatements = new string[] { "Option Explicit On", "AddReference \"MyLibrary.dll\"", "Imports MyLibrary", "AddVbRule \"Other Rule\"", "AddVbFile \"External Rule.vb\"" };

        // This class provides a painter that reads this window's Help button property value.
        public class MyPainter : FormPainter
        {
            public MyPainter(Control owner, DevExpress.Skins.ISkinProvider provider)
                : base(owner, provider)
            {
            }

            /// <summary>
            /// The skinned title bar shows a Help button exactly when the form's own HelpButton
            /// property is set.
            /// </summary>
            protected override bool ShouldAddHelpButton(Form form)
            {
                return form.HelpButton;
            }
        }


        #region DoNotShardWithCad

        /// <summary>
        /// Set up loading of the components tree nodes as the tree scrolls.
        /// </summary>
        private void InitializeComponentsTreeLoadOnScroll()
        {
            // The loader is created once; later calls find it already set and do nothing, so the
            // initial batch of nodes is never added twice.
            if (_componentsTreeLoader is null)
            {
                // Each browser node the enumerator yields is added through AddTreeNodeCopy against
                // m_doc, which keeps the rest of the enumeration for later scrolling.
                _componentsTreeLoader = new iLogic.MainDialogs.TreeListScrollLoader<Inventor.BrowserNode>(this.treeListComponents, _browserNodeEnumerator,
                    (treeNodes, item) => AddTreeNodeCopy(treeNodes, item, m_doc, 1, true)
                );
                _componentsTreeLoader.InitialAddNodes();
            }
        }

        /// <summary>
        /// Set up loading of the document tree nodes as the tree scrolls.
        /// </summary>
        private void InitializeFileTreeLoadOnScroll()
        {
            if (_fileTreeLoader is null)
            {
                // Same lazy, one-time setup as the components tree, but each enumerated document
                // is added through TreeView_AddDoc.
                _fileTreeLoader = new iLogic.MainDialogs.TreeListScrollLoader<Inventor.Document>(this.treeListDocuments, _docFileEnumerator,
                    (treeNodes, item) => TreeView_AddDoc(treeNodes, item, false)
                );
                _fileTreeLoader.InitialAddNodes();
            }
        }

        /// <summary>
        /// Changes the browser node image to show it is opened.
        /// </summary>
        /// <param name="e">The DevExpress event arguments</param>
        private void ModelTreeList_AfterExpand(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            TreeListNode node = e.Node;
            // Only nodes registered in m_nodeExpandIndices get a new state image; any other node
            // keeps its current image.
            if (m_nodeExpandIndices.TryGetValue(node, out var nodeExpandIndices))
                node.StateImageIndex = nodeExpandIndices.ExpandedIndex; // opened extern file image
        }

        /// <summary>
        /// Changes the browser node image to show it is closed.
        /// </summary>
        /// <param name="e">The DevExpress event arguments</param>
        private void ModelTreeList_AfterCollapse(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            TreeListNode node = e.Node;
            // Mirrors AfterExpand: a node missing from m_nodeExpandIndices is left unchanged.
            if (m_nodeExpandIndices.TryGetValue(node, out var nodeExpandIndices))
                node.StateImageIndex = nodeExpandIndices.CollapsedIndex; // closed extern file image
        }

        
        #endregion

        #region Model Tab
        private enum ModelTreeIndex
        {
            ComponentsTree,
            ParametersTree
        }

        
        #endregion

        /// <summary>
        /// Keeps one RuleBeingEdited per rule in m_rulesList, so text and options edited in one
        /// rule are kept in memory when another rule is shown and restored when it is shown again.
        /// </summary>
        private void SwitchToRule(ILmiRule rule)
        {
            // If we try to switch to rule name that we already have opened then just exit.
            if (rule == m_currentRule.Rule)
                return;

            //make sure it's up-to-date first
            m_currentRule.RuleText = RuleTextBox.Text;
            // The flag controls are read back into the outgoing rule's options before they are
            // overwritten by SetRuleFlags for the incoming rule.
            GetRuleFlags(m_currentRule.RuleOptions);

            RuleBeingEdited obj = null;
            // Linear search by reference equality on the rule; a rule never shown before gets a
            // new entry, so the list never holds two entries for one rule.
            foreach (RuleBeingEdited rfe in m_rulesList)
            {
                if (rfe.Rule == rule)
                {
                    obj = rfe;
                    break;
                }
            }

            if (obj == null)
            {
                //never edited it yet, add it
                obj = new RuleBeingEdited(rule);
                m_rulesList.Add(obj);
            }

            m_currentRule = obj;
            // Loading another rule's text is not a user edit, so the modified-state handler is
            // switched off; the finally block turns it back on even if setting the text throws.
            RespondToDocumentIsModifiedChanged = false;
            try
            {
                RuleTextBox.Text = obj.RuleText;
            }
            finally
            {
                RespondToDocumentIsModifiedChanged = true;
            }

            // The whole text was replaced, so highlighting is recomputed for all of it rather than
            // for a changed range.
            RuleTextBox_HiliteUpdateAll();

            SetRuleFlags(obj.RuleOptions);

            SetDialogTitle(m_currentRule.Rule.Name);
        }

        /// <summary>
        /// With no current rule this reports false instead of throwing.
        /// </summary>
        private bool CurrentRuleIsExternal()
        {
            return m_currentRule?.IsExternal ?? false;
        }

        private bool CurrentRuleCanHaveIcons()
        {
            return m_currentRule?.CanHaveRibbonIcons ?? false;
        }

        /// <summary>
        /// Returns null when there is no current rule.
        /// </summary>
        private string CurrentRuleFilename()
        {
            return m_currentRule?.Filename;
        }

        

        /// <summary>
        /// Replaces the rule editor's current selection with the given text; the parameter double
        /// click and most wizard handlers insert their output through here.
        /// </summary>
        internal void SetSelectedText(string text)
        {
            RuleTextBox.SelectedText = text;
        }

        /// <summary>
        /// Shared setup for display-only lists: cells cannot be edited or filtered, but several
        /// rows can still be selected; buttons and root lines are hidden unless asked for, which
        /// suits flat parameter lists.
        /// </summary>
        private static void ReadOnlyTreeList_SetOptions(TreeList tree, bool showButtons = false, bool showRoot = false)
        {
            // make the list read-only
            tree.OptionsBehavior.Editable = false;
            tree.OptionsBehavior.EnableFiltering = false;
            tree.OptionsCustomization.AllowQuickHideColumns = false;
            tree.OptionsMenu.EnableColumnMenu = false;
            tree.OptionsSelection.MultiSelect = true;
            tree.OptionsView.ShowCheckBoxes = false;
            tree.OptionsView.ShowButtons = showButtons;
            tree.OptionsView.ShowRoot = showRoot;

        }

        /// <summary>
        /// Inserts the focused parameter's name into the rule at the editor's selection; nothing
        /// happens when no row is focused or the row holds no Parameter.
        /// </summary>
        private void AnyListViewParams_MouseDoubleClick(TreeList listV)
        {
            if (listV.FocusedNode == null)
                return;

            // first, determine which parameter was selected
            var param = listV.FocusedNode["Parameter"] as Inventor.Parameter;
            if (param == null)
                return;

            // Reads the occurrence path that ListView_AddParameters stored on the first column; it
            // is null when the list was filled without a path.
            var occurrencePath = listV.Columns[0].Tag as IList<Inventor.ComponentOccurrence>;
            // The name is built for use on the left of an assignment, with size taken from
            // CheckBoxCaptureDynaCompo and context from the evaluated document and whether the
            // root is an assembly.
            var fmt = new ParameterNameForCapture(param, includeRef: false,
                size: CheckBoxCaptureDynaCompo.Checked,
                evalCont: m_evalCont,
                lastEvaluatedDoc: m_doc,
                rootIsAssembly: m_rootIsAssem,
                occurrencePath: occurrencePath);

            // The editor is focused first so the inserted text goes to its caret and typing can
            // continue there.
            RuleTextBox.Select();

            SetSelectedText(fmt.ParameterNameForAssignment);
        }

        /// <summary>
        /// Non-generic overload: the foreach casts every item to Inventor.Parameter, so an item of
        /// another type throws InvalidCastException and a null collection throws
        /// NullReferenceException.
        /// </summary>
        public static void ListView_AddParameters(TreeList listViewP, IEnumerable paramsToAdd, IList<Inventor.ComponentOccurrence> occurrencePath)
        {
            var paramList = new List<ParameterListRowData>();

            foreach (Inventor.Parameter p in paramsToAdd)
            {
                paramList.Add(new ParameterListRowData(p));
            }

            // A new list replaces the DataSource, so earlier rows are dropped rather than appended
            // to.
            listViewP.DataSource = paramList;

            // Depends on Name being the first column.
            listViewP.Columns[0].Tag = occurrencePath;
        }

        /// <summary>
        /// Generic overload, chosen for List&lt;Parameter&gt; and ICollection&lt;Parameter&gt;
        /// arguments; it builds rows the same way as the non-generic one.
        /// </summary>
        public static void ListView_AddParameters(TreeList listViewP, IEnumerable<Inventor.Parameter> paramsToAdd, IList<Inventor.ComponentOccurrence> occurrencePath)
        {
            var paramList = new List<ParameterListRowData>();

            foreach (Inventor.Parameter p in paramsToAdd)
            {
                paramList.Add(new ParameterListRowData(p));
            }

            listViewP.DataSource = paramList;

            // Depends on Name being the first column.
            listViewP.Columns[0].Tag = occurrencePath;
        }

        /// <summary>
        /// Overload for Inventor's ParametersEnumerator, used for feature and work plane
        /// parameters.
        /// </summary>
        public static void ListView_AddParameters(TreeList listViewP, Inventor.ParametersEnumerator paramsToAdd, IList<Inventor.ComponentOccurrence> occurrencePath)
        {
            var paramList = new List<ParameterListRowData>();

            foreach (Inventor.Parameter p in paramsToAdd)
            {
                paramList.Add(new ParameterListRowData(p));
            }

            listViewP.DataSource = paramList;

            // Depends on Name being the first column.
            listViewP.Columns[0].Tag = occurrencePath;
        }

        // invNode - a BrowserNode, or another native including Parameter collections.
        public static void FillParametersFromInvNode(object invNode, IList<Inventor.ComponentOccurrence> occurrencePath, TreeList listViewP)
        {
            // Browser nodes are first resolved to the model object they show; a node with no
            // native object leaves the list unchanged.
            var node = invNode as Inventor.BrowserNode;
            if (node is not null)
            {
                var nodeObj = new NativeObjectFromBrowser(node);
                if (nodeObj.NativeObject == null)
                    return;
                FillParametersFromInvObject(nodeObj.NativeObject, occurrencePath, listViewP);
            }
            else
            {
                // deal with the nodes that have some indirect access to parameter collections
                if (invNode is Inventor.UserParameters or Inventor.ModelParameters or Inventor.FinishParameters or
                    Inventor.ReferenceParameters or Inventor.DerivedParameterTables or Inventor.ParameterTables or
                    ICollection<Inventor.Parameter>)
                {
                    // Only the listed collection types are passed on; any other object is ignored
                    // and the list keeps its previous rows.
                    FillParametersFromInvObject(invNode, occurrencePath, listViewP);
                }
            }
        }

        /// <summary>
        /// Tests the object's type in a fixed order and fills the list from the first match, then
        /// returns; an object matching none of the types leaves the list as it was.
        /// </summary>
        public static void FillParametersFromInvObject(object nativeObject, IList<Inventor.ComponentOccurrence> occurrencePath, TreeList listViewP)
        {
            var featurea = nativeObject as Inventor.PartFeature;
            if (featurea is not null)
            {
                ListView_AddParameters(listViewP, featurea.Parameters, occurrencePath);
                return;
            }

            var sketcha = nativeObject as Inventor.Sketch;
            if (sketcha is not null)
            {
                // Dimension parameters are gathered one at a time so that a dimension whose
                // Parameter cannot be read is skipped instead of aborting the whole sketch.
                var dimNs = sketcha.DimensionConstraints;
                int cntOff = 0;
                var dimParams = new List<Inventor.Parameter>();
                foreach (Inventor.DimensionConstraint dim in dimNs)
                {
                    Inventor.Parameter p = null;
                    try
                    {
                        p = dim.Parameter;
                    }
                    catch
                    {
                        // Occasionally with 'Align' dimensions in Drawing documents, this can fail.
                        // That exception is not interesting. Just drop the dimension.
                        cntOff++;
                    }

                    if (p != null)
                    {
                        dimParams.Add(p);
                    }
                }

                ListView_AddParameters(listViewP, dimParams, occurrencePath);
                return;
            }

            var wpFeat = nativeObject as Inventor.WorkPlane;
            if (wpFeat is not null)
            {
                // GetParams may return null, in which case the list keeps its previous rows.
                var prms = CadWorkFeatureUtil.GetParams(wpFeat);
                if (prms != null)
                {
                    ListView_AddParameters(listViewP, prms, occurrencePath);
                }

                return;
            }

            var mateNative = nativeObject as Inventor.MateConstraint;
            if (mateNative is not null)
            {
                // Mate, flush, tangent, insert and angle constraints and assembly joints are each
                // wrapped in AssemblyRelationshipParameters, whose GetParameters supplies the
                // rows.
                var arp = new AssemblyRelationshipParameters(mateNative);
                ListView_AddParameters(listViewP, arp.GetParameters(), occurrencePath);
                return;
            }

            var flushNative = nativeObject as Inventor.FlushConstraint;
            if (flushNative is not null)
            {
                var arp = new AssemblyRelationshipParameters(flushNative);
                ListView_AddParameters(listViewP, arp.GetParameters(), occurrencePath);
                return;
            }

            var tangentNative = nativeObject as Inventor.TangentConstraint;
            if (tangentNative is not null)
            {
                var arp = new AssemblyRelationshipParameters(tangentNative);
                ListView_AddParameters(listViewP, arp.GetParameters(), occurrencePath);
                return;
            }

            var insertNative = nativeObject as Inventor.InsertConstraint;
            if (insertNative is not null)
            {
                var arp = new AssemblyRelationshipParameters(insertNative);
                ListView_AddParameters(listViewP, arp.GetParameters(), occurrencePath);
                return;
            }

            var angleNative = nativeObject as Inventor.AngleConstraint;
            if (angleNative is not null)
            {
                var arp = new AssemblyRelationshipParameters(angleNative);
                ListView_AddParameters(listViewP, arp.GetParameters(), occurrencePath);
                return;
            }

            var jointNative = nativeObject as Inventor.AssemblyJoint;
            if (jointNative is not null)
            {
                var arp = new AssemblyRelationshipParameters(jointNative);
                ListView_AddParameters(listViewP, arp.GetParameters(), occurrencePath);
                return;
            }

            // Indirect parameter list access

            if (nativeObject is Inventor.UserParameters or Inventor.ModelParameters
                or Inventor.ReferenceParameters or Inventor.FinishParameters)
            {
                // These collections are passed as a plain IEnumerable, so the non-generic overload
                // casts each element to Parameter.
                ListView_AddParameters(listViewP, nativeObject as IEnumerable, occurrencePath);
                return;
            }

            // Checked after the Inventor collection types, so those collections take their own
            // branch first.
            var paramN = nativeObject as ICollection<Inventor.Parameter>;
            if (paramN is not null)
            {
                ListView_AddParameters(listViewP, paramN, occurrencePath);
                return;
            }

            var derivedTables = nativeObject as Inventor.DerivedParameterTables;
            if (derivedTables is not null)
            {
                // Derived and Excel parameter tables do not enumerate parameters directly;
                // ParamListUtil flattens them into a parameter sequence.
                var parameters1 = ParamListUtil.GetDerivedParameters(derivedTables);
                ListView_AddParameters(listViewP, parameters1, occurrencePath);
                return;
            }

            var excelTables = nativeObject as Inventor.ParameterTables;
            if (excelTables is not null)
            {
                var parameters = ParamListUtil.GetExcelParameters(excelTables);
                ListView_AddParameters(listViewP, parameters, occurrencePath);
            }
        }

        // Ensure that all buttons match the largest size.
        public static void AutosizeButtonSet(SimpleButton[] buttons)
        {
            // Find the biggest size
            int maxW = 0, maxH = 0;
            // The widest button sets the target size, and the height comes from that same button,
            // not the tallest one.
            foreach (SimpleButton but in buttons)
            {
                if (but.Width > maxW)
                {
                    maxW = but.Width;
                    maxH = but.Height;
                }
            }

            // Force all to equal sizes
            foreach (SimpleButton but in buttons)
            {
                // Only narrower buttons are resized, with AutoSize turned off so the forced size
                // is kept; for example buttons of 80x23 and 100x25 both end up 100x25, while a
                // button exactly as wide as the widest keeps its own height.
                if (but.Width < maxW)
                {
                    but.AutoSize = false;
                    but.Width = maxW;
                    but.Height = maxH;
                }
            }
        }

        public void LayoutSearchReplaceTab()
        {
            // The find pair and the replace pair are equalized separately, so the two rows can
            // differ in width.
            AutosizeButtonSet(new[] { ButtonFindNext, ButtonFindPrevious });
            AutosizeButtonSet(new[] { ButtonReplace, ButtonReplaceAll });

            // Force height to show entire panel
            TabSearchEnsureHeight();
        }

        private void TabSearchEnsureHeight()
        {
            // ButtonFindNext is passed as the control whose full height must be visible for the
            // search panel.
            EnsureSplitterHeightToShowControl(ButtonFindNext);
        }

        private void TabOptionsEnsureHeight()
        {
            // The icons group is the control that must be visible when the rule can have ribbon
            // icons; otherwise the rule behavior group is.
            Control last = CurrentRuleCanHaveIcons() ? groupControl_Options_Icons : groupControl_Options_RuleBehavior;
            EnsureSplitterHeightToShowControl(last);
        }

        /// <summary>
        /// Adjust splitter so full height of the control is shown.
        /// This function requires that 'control' be a direct or indirect child of the lower panel of the splitter.
        /// If the control passed is already fully visible, then no action is taken.
        /// </summary>
        /// <param name="control"></param>
        private void EnsureSplitterHeightToShowControl(Control control)
        {
            // Calculate the needed height of the bottom panel (within the SplitContainerCode)
            // to show the entire target control.
            int neededHeight = control.Height + 4; // Add a little you don't look clipped

            // Add the y offset of our control from within .Panel1.
            for (Control ctrl = control; ctrl != SplitContainerBase.Panel1 && ctrl != this; ctrl = ctrl.Parent)
            {
                // Adds each Top offset while walking up the parents until Panel1 or the form is
                // reached; for example a 30-pixel control at Top 10 in a group at Top 50 needs 30
                // + 4 + 10 + 50 = 94.
                neededHeight += ctrl.Top;
            }

            // The splitter only ever moves to enlarge the panel; a panel already tall enough is
            // left alone.
            if (SplitContainerBase.SplitterDistance < neededHeight)
                SplitContainerBase.SplitterDistance = neededHeight;
        }

        /// <summary>
        /// Find and replace run only when both the rule text and the find box are non-empty.
        /// </summary>
        private bool HasText =>
            RuleTextBox.HasText && TextBoxFind.Text.Length != 0;

        /// <summary>
        /// Index 1 of the replace radio group means the replacement also runs over the document's
        /// other rules.
        /// </summary>
        public bool ReplaceInAllRules => radioGroupReplace.SelectedIndex == 1;

        /// <summary>
        /// Direction comes from m_curDirIsReverse, set by whichever Find button was clicked last;
        /// NotFound is passed as the callback for a failed search.
        /// </summary>
        private void FindNext()
        {
            if (!HasText)
                return;

            RuleTextBox.FindNext(
                searchText: TextBoxFind.Text,
                matchCase: CheckBoxMatchCase.Checked,
                wholeWord: CheckBoxWholeWord.Checked,
                searchUp: m_curDirIsReverse,
                NotFound);
        }

        private void ButtonFindNext_Click(object sender, EventArgs e)
        {
            // Every find and replace button sets ControlKeyHandler.InOldFindMode to true before
            // searching.
            ControlKeyHandler.InOldFindMode = true;
            // The direction is kept in a field so that a later Replace searches the same way.
            m_curDirIsReverse = false;
            FindNext();
        }

        private void ButtonFindPrevious_Click(object sender, EventArgs e)
        {
            ControlKeyHandler.InOldFindMode = true;
            m_curDirIsReverse = true;
            FindNext();
        }

        private void ButtonReplace_Click(object sender, EventArgs e)
        {
            if (!HasText)
                return;

            ControlKeyHandler.InOldFindMode = true;
            // Replace reuses the last search direction, which is forward until Find Previous is
            // clicked.
            RuleTextBox.Replace(
                searchText: TextBoxFind.Text,
                replaceText: TextBoxReplace.Text,
                matchCase: CheckBoxMatchCase.Checked,
                wholeWord: CheckBoxWholeWord.Checked,
                searchUp: m_curDirIsReverse);
        }

        private void ButtonReplaceAll_Click(object sender, EventArgs e)
        {
            if (!HasText)
                return;

            ControlKeyHandler.InOldFindMode = true;
            // The current rule is always processed in the editor first; other rules are touched
            // only when ReplaceInAllRules is selected.
            RuleTextBox.ReplaceAll(
                searchText: TextBoxFind.Text,
                replaceText: TextBoxReplace.Text,
                matchCase: CheckBoxMatchCase.Checked,
                wholeWord: CheckBoxWholeWord.Checked,
                NotFound);

            if (ReplaceInAllRules)
            {
                // The visitor is built with the current rule name and the same search options,
                // then every rule of m_doc is visited with it.
                var ruleVisitorTR = new RuleVisitorTextReplace(m_ruleName, TextBoxFind.Text,
                    TextBoxReplace.Text, CheckBoxMatchCase.Checked, CheckBoxWholeWord.Checked);
                DocumentRuleListTraverse.VisitAllRules(m_doc, 0, ruleVisitorTR);
                // The message depends on how many rules changed: none, one, or a count, so 3
                // changed rules gives the formatted message with 3.
                switch (ruleVisitorTR.RulesChangedCount)
                {
                    case 0:
                        {
                            MessageUtil.ShowInfoMessage(ExceptionMsgs.TheTextWasNotFoundInAnyOtherRules);
                            break;
                        }
                    case 1:
                        {
                            MessageUtil.ShowInfoMessage(ExceptionMsgs.ChangedOneOtherRule);
                            break;
                        }

                    default:
                        {
                            MessageUtil.ShowInfoMessage(string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.ChangedSeveralOtherRules, ruleVisitorTR.RulesChangedCount));
                            break;
                        }
                }
            }
        }

        private void NotFound()
        {
            MessageUtil.ShowInfoMessage(ExceptionMsgs.TextNotFound);
        }

        private void RuleTextBox_FindCommand(object sender, EventArgs e)
        {
            // The find command switches to the search tab and focuses the find box so the search
            // text can be typed at once.
            TabControl1.SelectedTabPage = TabSearch;
            TextBoxFind.Select();
        }

        private void RuleTextBox_FindNextCommand(object sender, EventArgs e)
        {
            // The click handler ignores its arguments, so nulls are passed; this always searches
            // forward because the handler resets the direction.
            ButtonFindNext_Click(null, null);
        }
        public void SnippetTreesInit()
        {
            m_systemSnippetsControl.Initialize(this, barAndDockingController1);
            m_customSnippetsControl.Initialize(this, barAndDockingController1);
            // The stored setting 0 selects the system snippets tab and any other value the custom
            // one.
            SnippetsTabControl1.SelectedTabPage = (Settings.Default.EditRuleSnippetsCurrentTree == 0) ? SnippetsSystemTabPage : SnippetsCustomTabPage;
            // The dock layout is restored after both snippet controls are initialized.
            RestoreDockPanelLayout();
        }

        public void SnippetTreesSaveSettings()
        {
            // Writes the inverse of the mapping used in SnippetTreesInit: 0 for the system tab, 1
            // otherwise.
            Settings.Default.EditRuleSnippetsCurrentTree = (SnippetsTabControl1.SelectedTabPage == SnippetsSystemTabPage) ? 0 : 1;
            m_systemSnippetsControl.SaveSettings();
            m_customSnippetsControl.SaveSettings();
            SaveDockPanelLayout();
        }

        private void SaveDockPanelLayout()
        {
            // store dock panel layout
            MemoryStream stream = new MemoryStream();
            dockManager1.SaveLayoutToStream(stream);
            // The stream is rewound after saving; without it ReadToEnd would start at the end and
            // store an empty string.
            stream.Seek(0, SeekOrigin.Begin);

            // convert it to a string 
            using (StreamReader reader = new StreamReader(stream))
            {
                string text = reader.ReadToEnd();
                Settings.Default.SnippetsDockPanelLayout = text;
            }
        }

        private void RestoreDockPanelLayout()
        {
            // convert layout from string to stream
            string text = Settings.Default.SnippetsDockPanelLayout;
            // With no stored layout the dock panels keep their designed layout.
            if (!string.IsNullOrEmpty(text))
            {
                MemoryStream stream = new MemoryStream();
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    writer.Write(text);
                    // The writer is flushed so all text has reached the stream before it is
                    // rewound and read; the stream is closed when the writer is disposed after the
                    // restore.
                    writer.Flush();
                    stream.Seek(0, SeekOrigin.Begin);

                    // restore dockpanel from stream
                    dockManager1.RestoreLayoutFromStream(stream);
                }
            }
        }

        private void dockManager1_Sizing(object sender, SizingEventArgs e)
        {
            // Docked panels are sized by their dock site, so limits apply only to floating ones.
            if (e.Panel.Dock != DockingStyle.Float)
                return; // return if not a floating panel

            // enforce minimum size for floating snippets dockpanel
            e.Cancel = e.NewSize.Width < 100 || e.NewSize.Height < 200;
        }

        

        #region snippet capture

        private void CaptureSnippetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // An empty or whitespace-only selection is not captured.
            if (RuleTextBox.SelectedText.Trim().Length < 1)
                return;

            // The custom tab is brought to the front so the captured snippet appears in the tree
            // that receives it.
            if (SnippetsTabControl1.SelectedTabPage != SnippetsCustomTabPage)
                SnippetsTabControl1.SelectedTabPage = SnippetsCustomTabPage;

            m_customSnippetsControl.CaptureSnippet();
        }

        #endregion

        #region tool tip

        private void ToolTip1_Draw(object sender, DrawToolTipEventArgs e)
        {
            e.DrawBackground();
            // A light line is drawn from the bottom-left corner up to the top-left and across to
            // the top-right, then the default text is drawn over it.
            e.Graphics.DrawLines(System.Drawing.SystemPens.ControlLightLight, new Point[3] { new Point(0, e.Bounds.Height - 1), new Point(0, 0), new Point(e.Bounds.Width - 1, 0) });
            var flags = TextFormatFlags.Default;
            e.DrawText(flags);
        }

        private void toolTipController1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl is TreeList)
            {
                var tree = (TreeList)e.SelectedControl;
                // Tooltips are shown only over cells of a TreeList; the text is the bound row's
                // ToolTip field, which is null for rows without one.
                var hi = tree.CalcHitInfo(e.ControlMousePosition);
                if (hi.HitInfoType == HitInfoType.Cell)
                {
                    // The tooltip id is tied to the node and column, so moving to another cell
                    // shows that cell's tip.
                    var id = new TreeListCellToolTipInfo(hi.Node, hi.Column, null);
                    var tip = hi.Node["ToolTip"] as string;
                    e.Info = new ToolTipControlInfo(id, tip);
                }
            }
        }

        
        #endregion

        #region wizards

        internal void LayoutWizardTab()
        {
            var buttons = new[] { ButtonRuleForDialog, ButtonCaptureView, ButtonMessageBox, ButtonParamLimits };
            // Layout is suspended while the four wizard buttons are resized, then performed once.
            SuspendLayout();
            AutosizeButtonSet(buttons);
            ResumeLayout();
        }

        public ParameterLimitsWizard ParamLimitsDialog { get { return m_paramLimitsDialog; } set { m_paramLimitsDialog = value; } }

        /// <summary>
        /// Refuses to run when the rule already has text, then builds a rule from the chosen
        /// parameter and rule object names and inserts it.
        /// </summary>
        private void ButtonRuleForDialog_Click(object sender, EventArgs e)
        {
            // Ensure they know to use the dialog and not worry about saving some code.
            if (RuleTextBox.HasText)
            {
                OurMessageBox.Show(ExceptionMsgs.ThisCommandOnlyWorksInAnEmptyRule + Environment.NewLine +
                           ExceptionMsgs.PleaseDeleteTextOrCreateANewRule, Titles.iLogic);
                return;
            }

            List<NameWithReadOnlySetting> allSettings = new List<NameWithReadOnlySetting>();

            // Parameter names are offered as editable settings, while rule object names are added
            // as read-only.
            foreach (string param in m_paramsCont.GetParamNames("Root Assembly", String.Empty))
            {
                allSettings.Add(new NameWithReadOnlySetting(param, false));
            }

            // now add RuleObjects
            foreach (string name in RuleObjectsList.GetRuleObjectNames())
            {
                allSettings.Add(new NameWithReadOnlySetting(name, true));
            }

            string ruleResult = ExternDllReader.GetDriverRule(allSettings, string.Empty);
            // A null or empty result inserts nothing and adds no trigger.
            if (!string.IsNullOrEmpty(ruleResult))
            {
                // The trigger for m_doc is added or incremented before the generated rule text is
                // inserted.
                TriggerParamExec.AddOrIncrementTrigger(m_doc, false);
                SetSelectedText(ruleResult);
            }
        }

        private void ButtonCaptureView_Click(object sender, EventArgs e)
        {
            // SetExtents is kept unless the dialog chose fit or no change; a cancelled dialog
            // returns before the camera is read.
            string opt = "ViewCameraOption.SetExtents";
            using (CaptureViewDialog dlg = new CaptureViewDialog())
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;

                if (dlg.Option == CaptureViewDialog.SizeOption.FitOnRestore)
                {
                    opt = "ViewCameraOption.FitExtents";
                }
                else if (dlg.Option == CaptureViewDialog.SizeOption.NoChangeOnRestore)
                {
                    opt = "ViewCameraOption.NoChangeExtents";
                }
            }

            // get current camera view settings
            var cam = m_ourAddin.Application.ActiveView.Camera;
            var eye = cam.Eye;
            var target = cam.Target;
            var up = cam.UpVector;
            // Width and height of the current view extents are read into the last array of the
            // generated call.
            cam.GetExtents(out var width, out var height);

            // generate the macro text
            var text = new StringBuilder("InventorVb.SetViewCamera(");
            text.Append(opt);
            text.Append(", ");
            // The generated line reads InventorVb.SetViewCamera(option, New Double() {eye x, y,
            // z}, New Double() {target x, y, z}, New Double() {up x, y, z}, New Double() {width,
            // height}), each number written by ConvInvariant.CStrDot, and ends with a newline.
            text.Append("New Double() {" + ConvInvariant.CStrDot(eye.X) + ", " + ConvInvariant.CStrDot(eye.Y) + ", " + ConvInvariant.CStrDot(eye.Z) + "}");
            text.Append(", ");
            text.Append("New Double() {" + ConvInvariant.CStrDot(target.X) + ", " + ConvInvariant.CStrDot(target.Y) + ", " + ConvInvariant.CStrDot(target.Z) + "}");
            text.Append(", ");
            text.Append("New Double() {" + ConvInvariant.CStrDot(up.X) + ", " + ConvInvariant.CStrDot(up.Y) + ", " + ConvInvariant.CStrDot(up.Z) + "}");
            text.Append(", ");
            text.Append("New Double() {" + ConvInvariant.CStrDot(width) + ", " + ConvInvariant.CStrDot(height) + "}");
            text.AppendLine(")");

            // Add it at the current location
            SetSelectedText(text.ToString());
        }

        private void ButtonMessageBox_Click(object sender, EventArgs e)
        {
            using (MessageBoxWizard dlg = new MessageBoxWizard())
            {
                // Text from the message box wizard is inserted only when the dialog closes with
                // OK.
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;

                SetSelectedText(dlg.MessageBoxText);
            }
        }

        /// <summary>
        /// Opens the parameter limits wizard modelessly; while m_paramLimitsDialog is non-null,
        /// further clicks do nothing.
        /// </summary>
        private void ButtonParamLimits_Click(object sender, EventArgs e)
        {
            // It's already open - don't do it twice.
            if (m_paramLimitsDialog is not null)
                return;

            m_paramLimitsDialog = new ParameterLimitsWizard();
            m_paramLimitsDialog.RuleDialog = this;
            // The editor's selected text is handed to the wizard as its variable name.
            m_paramLimitsDialog.VariableName = RuleTextBox.SelectedText;
            m_paramLimitsDialog.Show(this);
        }

        private void TabWizardsEnsureHeight()
        {
            // ButtonParamLimits is passed as the control whose full height must be visible for the
            // wizards panel.
            EnsureSplitterHeightToShowControl(ButtonParamLimits);
        }

        





        
        #endregion

        /// <summary>
        /// Holds the collapsed and expanded state image indices for one tree node, read by the
        /// AfterExpand and AfterCollapse handlers through m_nodeExpandIndices.
        /// </summary>
        private class NodeExpansionIndices
        {
            internal NodeExpansionIndices(int collapsedIndex, int expandedIndex)
            {
                this.CollapsedIndex = collapsedIndex;
                this.ExpandedIndex = expandedIndex;
            }

            internal int CollapsedIndex { get; }
            internal int ExpandedIndex { get; }
        }
    }
}
