/*
 * Builds iLogic rule text from the current state of objects picked in the Inventor browser, and
 * decides which capture menu entries a selection should offer. GetMenuItems sorts the selected
 * nodes and returns menu strings built by AddStr, AddDrawingStr and IsActiveStr. The capture
 * methods compare the menu text given to the full constructor against those same strings to choose
 * between IsActive lines, Add-style captures, or no output. CaptureParametersFromInventorNode and
 * CaptureNativeObjectFromBrowser resolve a node to a native object, and the object overload of
 * CaptureParametersFromInvObject dispatches it by type to writers that append to one
 * StringBuilder, read through Text. Parameters pass through a CadParamOutputList, so each
 * parameter block has to end with AddParamBlockFinish.
 */
using Autodesk.iLogic.Core.ManagedAssembly;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.iLogic.Core.ForRuleCode;
using AsmConstrCapt = iLogic.CaptureCurrentState.CaptureConstraintState;
using AsmCompoCapt = iLogic.CaptureCurrentState.CaptureComponentState;
using DrawAnnoCapt = iLogic.ManagedDrawing.DrawingAnnotationsCapture;
using ForRuleCode = Autodesk.iLogic.Core.ForRuleCode;
using System.Text.RegularExpressions;
using iLogic.CaptureCurrentState;
using iLogic.ManagedDrawing;
using iLogic.MainDialogs;

namespace iLogic
{
    /// <summary>
    /// One instance owns one output buffer and the lists of collected constraints and iMates.
    /// Captures made through it append in call order, so text from several selected nodes builds up
    /// in Text.
    /// </summary>
    public class CaptureIntoRule
    {
        // Occurrence pattern types (Master/Member and Master/Mirror)
        private const int MemberPatternType = 100711424;
        /// <summary>
        /// Pattern type codes compared against (int)OccurrencePattern.Type. For these two types
        /// GetMenuItems offers only the IsActive entry, even though the pattern capture list also
        /// contains them.
        /// </summary>
        private const int MirrorPatternType = 100711552;

        // Occurrence pattern types handled by the pattern capture
        private static readonly int[] s_capturedPatternTypes = { 100668672, 100669440, 100669696, 100669184, MemberPatternType, MirrorPatternType };

        /// <summary>
        /// Root document. Objects are compared with it by reference to tell whether they belong to
        /// the root or to a subcomponent's document.
        /// </summary>
        private readonly Inventor.Document m_doc;

        /// <summary>
        /// True only for an assembly root. It enables the part-name prefix in GetPartName and the
        /// driver-name prefixing in AddParamAndExpression.
        /// </summary>
        private readonly bool m_rootIsAssem;
        /// <summary>
        /// Passed unchanged to every constraint capturer this instance creates.
        /// </summary>
        private readonly UcsToUcsConstraintCapture m_ucsToUcs;
        /// <summary>
        /// When true, assembly and weldment component definitions produce no text in the object
        /// dispatcher.
        /// </summary>
        private readonly bool m_rootIsDrawing;

        /// <summary>
        /// Supplies GetComponentForDoc lookups for parameter naming, and the rule whose type
        /// decides RuleIsExternal.
        /// </summary>
        private readonly RuleEvalContainer m_paramsCont;
        /// <summary>
        /// When true, parameters from another document are named through a component found for that
        /// document, as Parameter("component", "name"), instead of through the document display
        /// name.
        /// </summary>
        private readonly bool m_doDynaParamCompo;

        /// <summary>
        /// The same dictionary is handed to every component capture this instance makes, so
        /// anything one capture records in it is visible to the captures that follow.
        /// </summary>
        private Dictionary<string, string> m_usedVariables = new Dictionary<string, string>();
        /// <summary>
        /// Editor cursor position, forwarded unchanged to the component, constraint and pattern
        /// capturers.
        /// </summary>
        int m_cursorPosition;
        /// <summary>
        /// Editor text handed to the component and constraint capturers. During an assembly-wide
        /// capture, AppendEditorText keeps it equal to the starting text plus everything generated
        /// so far.
        /// </summary>
        string m_editorText;

        /// <summary>
        /// Output buffer that every writer in this class appends to.
        /// </summary>
        private readonly StringBuilder m_textBuilder = new StringBuilder(); 
        /// <summary>
        /// Decides through ReadyForOutput whether a parameter is written at once. GetOutputList
        /// yields the parameters that AddParamBlockFinish writes when a block is finished.
        /// </summary>
        private readonly CadParamOutputList m_paramOutList = new CadParamOutputList();
        /// <summary>
        /// Menu string chosen for this capture. It is tested for equality with the plain
        /// CaptureCurrentState text (no component, pattern or constraint output) and with
        /// IsActiveStr(). It is tested by substring for constraints, key-column Content Center
        /// parts and drawing annotations.
        /// </summary>
        private readonly string m_menuItemText;

        /// <summary>
        /// Gates the MultiValue.SetList line written before each parameter assignment.
        /// </summary>
        private bool m_doMultivalList = true;

        /// <summary>
        /// Filled by GetMenuItems with selected constraints, and by AddComponentState with healthy
        /// non-iMate constraints that touch a captured component. Nothing writes these to the text;
        /// they are returned through CollectedConstraints.
        /// </summary>
        private readonly List<Inventor.AssemblyConstraint> m_generatedConstraints = new List<Inventor.AssemblyConstraint>();
        /// <summary>
        /// Parent composite iMate results gathered by AddComponentState. Each composite is added
        /// once.
        /// </summary>
        private readonly List<Inventor.iMateResult> m_generatedMates = new List<Inventor.iMateResult>();

        /// <summary>
        /// Full constructor used for capturing. The document type flags, menu text and cursor
        /// position are fixed for the life of the instance. Only the editor text can be replaced
        /// later.
        /// </summary>
        internal CaptureIntoRule(Inventor.Document doc, RuleEvalContainer paramsCont, bool doDynaParamCompo,
            UcsToUcsConstraintCapture ucsToUcs, int cursorPosition, string menuItemText, string editorText)
        {
            m_doc = doc;

            m_rootIsAssem = (doc.DocumentType == Inventor.DocumentTypeEnum.kAssemblyDocumentObject);
            m_rootIsDrawing = (doc.DocumentType == Inventor.DocumentTypeEnum.kDrawingDocumentObject);

            m_paramsCont = paramsCont;
            m_doDynaParamCompo = doDynaParamCompo;
            m_ucsToUcs = ucsToUcs;

            m_cursorPosition = cursorPosition;
            m_menuItemText = menuItemText;
            m_editorText = editorText;
        }

        /// <summary>
        /// Each read builds a new string from everything appended so far.
        /// </summary>
        public string Text => m_textBuilder.ToString();
        /// <summary>
        /// Replaces the editor text that later component and constraint captures receive. An
        /// assembly-wide capture overwrites it again through AppendEditorText.
        /// </summary>
        public void UpdateCachedEditorText(string text)
        {
            m_editorText = text;

        }
        /// <summary>
        /// Sets only the document. GetMenuItems and its helpers read nothing else from the
        /// constructor. The capture methods read fields that this constructor leaves at their
        /// defaults.
        /// </summary>
        internal CaptureIntoRule(Inventor.Document doc)
        {
            //
            // Constructor for context menu
            //
            m_doc = doc;
        }

        /// <summary>
        /// Scans every selected node, counting sheets and views and sorting constraints, patterns
        /// and occurrences into lists, then picks a menu from the mix. Some node kinds end the scan
        /// at once. A null result means no menu. For example, one root-level standard Content
        /// Center part that is in a healthy constraint gives four entries: IsActive, two
        /// disambiguated Components Add entries, and the combined Components and Constraints entry.
        /// </summary>
        public List<string> GetMenuItems(List<object> invNodes)
        {
            // Selected occurrence patterns owned by the root document.
            var occPatPath = new List<Inventor.OccurrencePattern>();
            // Occurrences whose parent document is not the root, such as those inside
            // subassemblies. If any are selected, the Add entries are not offered.
            var strangerOccurrences = new List<Inventor.ComponentOccurrence>();
            var componentOccurrences = new List<Inventor.ComponentOccurrence>();
            var sheetCount = 0; 
            var viewCount = 0;
            // Becomes true when a selected root-level occurrence is OccurrenceOne or OccurrenceTwo
            // of an up-to-date root constraint. It enables the combined Components and Constraints
            // Add entry.
            var caName = false;

            foreach (var invNode in invNodes)
            {
                //
                // Component, Pattern, Constraint
                //
                var bNode = invNode as Inventor.BrowserNode;
                // A node that is not a BrowserNode stops the scan and returns only the generic
                // entry, whatever else is selected.
                if (null == bNode)
                    return new List<string> { iLogic.My.Resources.RuleSyntaxTips.CaptureCurrentState };

                NativeObjectFromBrowser nativeOscFromBrowser = new NativeObjectFromBrowser(bNode); //does not need options or depth
                var nativeObject = nativeOscFromBrowser.NativeObject;
                // A node that resolves to no native object also stops the scan with only the
                // generic entry.
                if (nativeObject == null)
                    return new List<string> { iLogic.My.Resources.RuleSyntaxTips.CaptureCurrentState };

                //
                // Drawing sheet nodes
                //
                if (nativeObject is Inventor.Sheet)
                {
                    // Sheets and views are only counted here. The decision about them comes after
                    // the loop.
                    sheetCount++;
                    continue;
                }
                if (nativeObject is Inventor.DrawingView)
                {
                    viewCount++;
                    continue;
                }

                //
                // Component, Pattern, Constraint - Roots.
                //
                Inventor.AssemblyConstraint topLevelConstraint = nativeObject as Inventor.AssemblyConstraint;
                // An iMate result stands in for its first constraint (Inventor collections are
                // 1-based), so it is treated as a constraint. An iMate with no constraints falls
                // through to the pattern and occurrence tests.
                if (topLevelConstraint == null)
                {
                    Inventor.iMateResult imate = nativeObject as Inventor.iMateResult;
                    if (imate != null)
                    {
                        var constraints = imate.Constraints;
                        if (constraints.Count != 0)
                        {
                            topLevelConstraint = constraints[1];
                        }
                    }
                }
                // A pattern from another document stops the scan with only the generic entry.
                var occPatt = nativeObject as Inventor.OccurrencePattern;

                // This adds to m_generatedConstraints while the menu is built, so a GetMenuItems
                // call alone already fills CollectedConstraints.
                if (topLevelConstraint != null)
                {
                    //
                    // Constraint
                    // Rules can change properties of constraints,
                    // but the menu operation is "add to rule", not "capture current state".
                    m_generatedConstraints.Add(topLevelConstraint);
                }
                else if (occPatt != null)
                {
                    //
                    // OccurrencePattern
                    //
                    if (occPatt.Parent?.Document == m_doc)
                        occPatPath.Add(occPatt);
                    else
                        return new List<string> { iLogic.My.Resources.RuleSyntaxTips.CaptureCurrentState };
                }
                else
                {
                    Inventor.ComponentOccurrence compOcc = nativeObject as Inventor.ComponentOccurrence;
                    // Occurrences directly in the root go to componentOccurrences. Occurrences
                    // from any other parent document are counted as strangers.
                    if (compOcc != null)
                    {
                        //
                        // Component occurrence
                        //
                        if (compOcc.Parent.Document != m_doc)
                            strangerOccurrences.Add(compOcc);
                        else
                        {
                            componentOccurrences.Add(compOcc);

                            if (!caName)
                            {
                                // Only up-to-date constraints count. Once caName is true, later
                                // occurrences skip this search, and the loop stops at the first
                                // match.
                                foreach (Inventor.AssemblyConstraint constraint in ((Inventor.AssemblyDocument)m_doc).ComponentDefinition.Constraints)
                                {
                                    if (constraint.HealthStatus == Inventor.HealthStatusEnum.kUpToDateHealth)
                                    {
                                        if (constraint.OccurrenceOne == compOcc || constraint.OccurrenceTwo == compOcc)
                                        {
                                            caName = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Anything that is not a constraint, iMate, pattern or occurrence stops
                        // the loop here. An assembly definition gets its own list; every other
                        // type is judged by GetMenuItemsForOtherTypes over the whole selection.
                        Inventor.AssemblyComponentDefinition asmDef = nativeObject as Inventor.AssemblyComponentDefinition;
                        // The substitutes folder also resolves to an assembly definition, so it is
                        // excluded here and handled as an other type.
                        if (asmDef != null && !CaptureLogic.IsSubstitutesFolderNode(nativeOscFromBrowser))
                        {
                            //
                            // Component def - Parts list, BOM, parameter table
                            //
                            var result = new List<string> { IsActiveStr() };
                            // An empty assembly gets only IsActive. The Add entries need
                            // occurrences, and the combined entry also needs constraints.
                            if (asmDef.Occurrences.Count != 0)
                            {
                                result.Add(AddStr(ForRuleCode.ManagedComponents.ThisObjectName));
                                if (asmDef.Constraints.Count != 0)
                                {
                                    result.Add(AddStr(ForRuleCode.ManagedComponents.ThisObjectName + " " + ManagedConstraints.ThisObjectName));
                                }
                            }
                            return result;
                        }
                        else
                        {
                            //
                            // Not a component or constraint
                            // - feature
                            // - model state
                            //
                            return GetMenuItemsForOtherTypes(invNodes);
                        }
                    }
                }
            }

            // Drawing items are offered only when no patterns or occurrences are selected. A
            // selection of only sheets, or only views, gives one annotations entry. A mix of
            // sheets and views gives the generic entry, and disabled annotation capture gives no
            // menu at all.
            if (sheetCount != 0 || viewCount != 0)
            {
                if (occPatPath.Count == 0 &&
                    strangerOccurrences.Count == 0 &&
                    componentOccurrences.Count == 0)
                {
                    if (DrawingAnnotationsCapture.CaptureEnabled)
                    {
                        if (sheetCount != 0 && viewCount != 0)
                        {
                            //
                            // Mixed selection of sheets and views
                            //
                            return new List<string> { iLogic.My.Resources.RuleSyntaxTips.CaptureCurrentState };
                        }
                        return new List<string> { AddDrawingStr(DrawingAnnotationsCapture.ThisObjectName) };
                    }
                    else
                        return null; // no menu
                }
            }

            // Patterns mixed with occurrences or constraints, or a pattern that cannot be
            // captured, give IsActive only. For example, one pattern whose first element is active
            // gives IsActive and Patterns Add.
            if (occPatPath.Count != 0)
            {
                if (strangerOccurrences.Count != 0 ||
                    componentOccurrences.Count != 0 ||
                    m_generatedConstraints.Count != 0)
                {
                    //
                    // Return "IsActive" since it applies across selections
                    // and across menu items.
                    //
                    return new List<string> { IsActiveStr() };
                }

                //
                // Occurrence Pattern
                //
                foreach (var occPat in occPatPath)
                {
                    // A suppressed first element in any selected pattern is enough to drop the Add
                    // entry for the whole selection.
                    if (CadAssemblyUtil.OccurrencePatternFirstIsSuppressed(occPat))
                        return new List<string> { IsActiveStr() };
                    // Capture is not supported for Master/Member and Master/Mirror
                    if ((int)occPat.Type == MemberPatternType ||
                        (int)occPat.Type == MirrorPatternType)
                    {
                        return new List<string> { IsActiveStr() };
                    }
                }

                return new List<string> { IsActiveStr(), AddStr(ForRuleCode.ManagedPatterns.ThisObjectName) };
            }

            // Constraints or iMates alone give IsActive and Constraints Add. Mixed with
            // occurrences, they give IsActive only.
            if (m_generatedConstraints.Count != 0)
            {
                //
                //Constraint
                //
                if (strangerOccurrences.Count != 0 ||
                    componentOccurrences.Count != 0)
                {
                    return new List<string> { IsActiveStr() };
                }
                
                return new List<string> { IsActiveStr(), AddStr(ManagedConstraints.ThisObjectName) };
            }

            // IsActive is always offered for occurrences. The Add entries are offered only when
            // every selected occurrence sits directly in the root.
            if (strangerOccurrences.Count != 0 ||
                componentOccurrences.Count != 0)
            {
                //
                // Occurrence
                //
                var result = new List<string>(3);
                result.Add(IsActiveStr());
                if (componentOccurrences.Count != 0
                    && strangerOccurrences.Count == 0)
                {
                    // All is true only when every occurrence has a resolvable reference, is a
                    // Content Center member, has a family row found, and belongs to a non-custom
                    // family. In that case two Add entries, by designation and by key columns,
                    // replace the plain one.
                    if (!componentOccurrences.All(
                        occ =>
                        {
                            if (occ.ReferencedDocumentDescriptor == null ||
                                occ.ReferencedDocumentDescriptor.ReferenceMissing)
                                return false;

                            var compDef = occ.Definition as Inventor.PartComponentDefinition;

                            // we should only provide this option for standard 
                            // parts from the Content Center
                            if (compDef != null && compDef.IsContentMember)
                            {
                                // A Content Center provider is built for each content member
                                // tested, from the add-in's application object.
                                var contCenter = new ForRuleCode.ContentCenterProvider((Inventor.InventorServerObject)(StandardAddInServer.Instance.Application as Inventor.InventorServer));
                                var familyName = string.Empty;
                                Inventor.ContentTableRow contCtrFamilyRow = null;
                                contCenter.GetDocumentCCFamilyRow((Inventor.Document)compDef.Document, ref familyName, ref contCtrFamilyRow);
                                // if we couldn't get that info then don't include this option
                                if (contCtrFamilyRow != null)
                                    return !contCtrFamilyRow.Parent.IsCustom;
                            }

                            return false;
                        }))
                    {
                        result.Add(AddStr(ForRuleCode.ManagedComponents.ThisObjectName));
                    } else
                    {
                        result.Add(AddStr(ForRuleCode.ManagedComponents.ThisObjectName, iLogic.My.Resources.RuleSyntaxTips.AddCCPartByDesignation));
                        result.Add(AddStr(ForRuleCode.ManagedComponents.ThisObjectName, iLogic.My.Resources.RuleSyntaxTips.AddCCPartByKeyColumns));
                    }
                    // Added only if caName was set during the scan.
                    if (caName)
                    {
                        result.Add(AddStr(ForRuleCode.ManagedComponents.ThisObjectName + " " + ManagedConstraints.ThisObjectName));
                    }
                }

                return result;
            }

            //
            // Not a component, feature or constraint
            //
            return new List<string> { iLogic.My.Resources.RuleSyntaxTips.CaptureCurrentState };
        }

        /// <summary>
        /// Only a single selected node is examined. A multi-node selection that reaches here always
        /// gets the generic entry.
        /// </summary>
        private List<string> GetMenuItemsForOtherTypes(List<object> invNodes)
        {
            //
            // Feature, model state
            //
            if (invNodes.Count == 1)
            {
                var bNode = invNodes[0] as Inventor.BrowserNode;
                if (bNode != null)
                {
                    iLogic.Utility.NativeObjectFromBrowserWithComponent nofbc = new iLogic.Utility.NativeObjectFromBrowserWithComponent(bNode);
                    if (nofbc.NativeObject != null)
                    {
                        Inventor.ObjectTypeEnum objType = CadObjectUtil.GetObjectType(nofbc.NativeObject);
                        if (objType == Inventor.ObjectTypeEnum.kModelStateObject)
                        {
                            // Returns null, meaning no menu, for a model state that CaptureLogic
                            // says cannot be made active.
                            if (!CaptureLogic.CanChangeModelState(m_doc, nofbc.NativeObject, nofbc.ContainingOccurrence))
                            {
                                //
                                // The active model state cannot be changed.
                                //
                                return null;
                            }
                        }
                        else
                        {
                            // The substitutes folder is checked only for non-model-state objects,
                            // and it also gets no menu.
                            if (CaptureLogic.IsSubstitutesFolderNode(nofbc))
                            {
                                //
                                // The Model substitutes parameters can be updated,
                                // but rule capture is not supported for this type
                                // at this time.
                                //
                                return null;
                            }
                            else
                            {
                                // Variables and work points also get no menu. Every other single
                                // object falls through to the generic entry.
                                if (objType == Inventor.ObjectTypeEnum.kVariableObject || 
                                    objType == Inventor.ObjectTypeEnum.kWorkPointObject)
                                {
                                    //
                                    // Make this feature be disabled for menu operations
                                    // for now.  For example, if the user selects a work
                                    // point, he wants to be able to update the 
                                    // definition, not capture the feature state.
                                    //
                                    return null;
                                }
                            }
                        }
                    }
                }
            }

            //
            // Generic answer that can be overwritten by more specific cases.
            //
            return new List<string> { iLogic.My.Resources.RuleSyntaxTips.CaptureCurrentState };
        }

        /// <summary>
        /// For a preStr X this gives the CaptureCurrentState text followed by " (X.Add)", or "
        /// (X.Add D)" when a disambiguation string D is given. The capture methods later search
        /// these strings with Contains, so the embedded names choose what gets captured.
        /// </summary>
        private string AddStr(string preStr, string disambiguationStr = null)
        {
            //
            // No input validation.
            // Do checks higher.
            //
            if (string.IsNullOrEmpty(disambiguationStr))
                return iLogic.My.Resources.RuleSyntaxTips.CaptureCurrentState + " (" + preStr + ".Add)";
            else
                return iLogic.My.Resources.RuleSyntaxTips.CaptureCurrentState + " (" + preStr + ".Add " + disambiguationStr + ")";
        }
        /// <summary>
        /// AddSheetState and AddDrawingViewState look for the object name inside the chosen menu
        /// text, so the name must stay in this string.
        /// </summary>
        private string AddDrawingStr(string preStr)
        {
            //
            // No input validation.
            // Do checks higher.
            //
            return iLogic.My.Resources.RuleSyntaxTips.CaptureCurrentState + " - " + preStr;
        }
        /// <summary>
        /// Several capture methods compare with this string by exact equality, so it must match
        /// what GetMenuItems returned.
        /// </summary>
        private string IsActiveStr()
        {
            return iLogic.My.Resources.RuleSyntaxTips.CaptureCurrentState + " (IsActive)";
        }

        /// <summary>
        /// Returns the live list, not a copy, so it also shows constraints added by later captures.
        /// </summary>
        public IEnumerable<Inventor.AssemblyConstraint> CollectedConstraints
        {
            get
            {
                return m_generatedConstraints;
            }
        }
        /// <summary>
        /// Returns the live list of composite iMate results gathered by AddComponentState.
        /// </summary>
        public IEnumerable<Inventor.iMateResult> CollectediMateResults
        {
            get
            {
                return m_generatedMates;
            }
        }

        /// <summary>
        /// Entry point for one selected node. A browser node whose own native object is null has
        /// capture applied to each of its children through InvokeOnChildren. Parameter collections
        /// passed in directly go to the object overload as not suppressed, with the given
        /// occurrence path.
        /// </summary>
        internal void CaptureParametersFromInventorNode(object invNode, IList<Inventor.ComponentOccurrence> occurrencePath)
        {
            var bNode = invNode as Inventor.BrowserNode;
            if (bNode != null)
            {
                var nativeOscFromBrowser = new iLogic.Utility.NativeObjectFromBrowserWithComponent(bNode);
                if (nativeOscFromBrowser.NativeObject == null)
                {
                    nativeOscFromBrowser.InvokeOnChildren(CaptureNativeObjectFromBrowser);
                    return;
                }

                CaptureNativeObjectFromBrowser(nativeOscFromBrowser);
            }
            else if (invNode is Inventor.UserParameters || invNode is Inventor.ModelParameters || invNode is Inventor.FinishParameters
                || invNode is Inventor.DerivedParameterTables || invNode is Inventor.ParameterTables)
            {
                CaptureParametersFromInvObject(invNode, false, null, occurrencePath);
            }
        }

        /// <summary>
        /// Writes a heading comment, a Feature.IsActive line, the feature's parameters and, for
        /// threads and coils, a designation line. For example, a suppressed feature named
        /// Extrusion1 in the root gives Feature.IsActive("Extrusion1") = False, then its parameter
        /// assignments.
        /// </summary>
        private void CaptureParametersFromInvObject(Inventor.PartFeature partFeature, bool isSuppressed, IList<Inventor.ComponentOccurrence> occurrencePath)
        {
            AddObjectNameComment(partFeature.Name);
            var partName = GetPartName(partFeature);
            AddFeatureState(partFeature, partName, isSuppressed);
            // Thread and coil parameters are written with the Parameter("...") wrapper, and their
            // designation is added after the parameter block.
            var threadsWithDesignation = partFeature.Type == Inventor.ObjectTypeEnum.kThreadFeatureObject ||
                partFeature.Type == Inventor.ObjectTypeEnum.kCoilFeatureObject;
            // Sheet metal features write only parameters whose value ParamUtil reports as
            // modifiable. Other feature types write all of their parameters.
            var isSheetMetal = partFeature.Type == Inventor.ObjectTypeEnum.kSheetMetalFeatureObject;
            foreach (Inventor.Parameter param in partFeature.Parameters)
            {
                if (!isSheetMetal || ParamUtil.ValueIsModifiable(param))
                    AddParamAndExpWithCheck(param, occurrencePath, threadsWithDesignation);
            }
            // The deferred parameters are flushed before the designation line, so the designation
            // follows all of the parameters.
            AddParamBlockFinish(occurrencePath);

            if (threadsWithDesignation)
            {
                AddThreadDesignation(partFeature, partName);
            }
        }

        //
        // Sketch browser features
        //
        private void CaptureParametersFromInvObject(Inventor.Sketch sketch, IList<Inventor.ComponentOccurrence> occurrencePath)
        {
            // The heading is written even when no dimension passes the modifiable test, so a
            // sketch may give only a heading.
            AddObjectNameComment(sketch.Name);
            foreach (Inventor.DimensionConstraint dimension in sketch.DimensionConstraints)
            {
                var param = dimension.Parameter;
                if (ParamUtil.ValueIsModifiable(param))
                    AddParamAndExpWithCheck(param, occurrencePath);
            }
            AddParamBlockFinish(occurrencePath);
        }

        //
        // Workplane browser features
        //
        private void CaptureParametersFromInvObject(Inventor.WorkPlane workPlane, IList<Inventor.ComponentOccurrence> occurrencePath)
        {
            // Unlike sketches, a work plane with no parameters writes nothing, not even a heading.
            var paramsList = CadWorkFeatureUtil.GetParams(workPlane);
            if (paramsList != null && paramsList.Count > 0)
            {
                AddObjectNameComment(workPlane.Name);

                foreach (Inventor.Parameter param in paramsList)
                    AddParamAndExpWithCheck(param, occurrencePath);

                AddParamBlockFinish(occurrencePath);
            }
        }

        /// <summary>
        /// The name argument is the comment prefix for the heading. The heading is written only
        /// when the part is not the root document, so capturing the root part itself starts
        /// directly with its work planes.
        /// </summary>
        private void CaptureParametersFromInvObject(Inventor.PartComponentDefinition compDef, string name)
        {
            //
            //name = "' Part : " or "' Sheet Metal Part : "
            //
            Inventor.Document doc = (Inventor.Document)compDef.Document;
            if (doc != m_doc)
                m_textBuilder.AppendLine().AppendLine(name + CadDocUtil.DisplayNameExt(doc));
            
            foreach (Inventor.WorkPlane workPlane in compDef.WorkPlanes)
            {
                // These calls go through the object overload, which sends each work plane and
                // feature back to its typed overload with no occurrence path.
                CaptureParametersFromInvObject(workPlane, false, null);
            }
            foreach (Inventor.PartFeature feature in compDef.Features)
            {
                CaptureParametersFromInvObject(feature, feature.Suppressed);
            }
        }

        /// <summary>
        /// Replaces rather than appends: the editor text becomes the saved starting text plus all
        /// generated text. This way repeated calls never duplicate earlier output. For example,
        /// start "A" and builder "BC" give "ABC".
        /// </summary>
        private void AppendEditorText(string startEditorText)
        {
            m_editorText = startEditorText + m_textBuilder.ToString();
        }

        /// <summary>
        /// Order is components, then patterns, then, only for the IsActive menu, work planes and
        /// features. Each capture refreshes the editor text, so the next component or constraint
        /// capturer sees the lines generated so far.
        /// </summary>
        private void CaptureParametersFromInvObject(Inventor.AssemblyComponentDefinition compoDef)
        {
            //
            // Capture the current parameter values of the components (Occurrences)
            //
            var startEditorText = m_editorText;
            foreach (Inventor.ComponentOccurrence compo in compoDef.Occurrences)
            {
                // Pattern elements are skipped because each pattern is captured as a whole in the
                // loop below.
                if (!compo.IsPatternElement)
                {
                    AddComponentState(compo);
                    AppendEditorText(startEditorText);
                }
            }

            //
            // Capture patterns
            //
            foreach (Inventor.OccurrencePattern patt in compoDef.OccurrencePatterns)
            {
                CaptureParametersFromInvObject(patt);
                AppendEditorText(startEditorText);
            }

            //
            // Capture the current parameter values of features (but not constraint params - they are automatic)
            //
            if (m_menuItemText == IsActiveStr())
            {
                //
                // Plane features
                //
                foreach (Inventor.WorkPlane workPlane in compoDef.WorkPlanes)
                {
                    CaptureParametersFromInvObject(workPlane, false, null);
                    AppendEditorText(startEditorText);
                }

                //
                // IPart features
                //
                foreach (Inventor.PartFeature feature in compoDef.Features)
                {
                    CaptureParametersFromInvObject(feature, feature.Suppressed, null);
                    AppendEditorText(startEditorText);
                }
            }
        }

        /// <summary>
        /// Passes the browser context on so that the IsActive path includes the containing
        /// occurrences.
        /// </summary>
        private void CaptureParametersFromInvObject(Inventor.ComponentOccurrence compo, iLogic.Utility.NativeObjectFromBrowserWithComponent nofbc)
        {
            AddComponentState(compo, nofbc);
        }

        /// <summary>
        /// Writes nothing for an unnamed pattern, for the plain generic menu, or for a pattern
        /// outside the root assembly.
        /// </summary>
        private void CaptureParametersFromInvObject(Inventor.OccurrencePattern patt)
        {
            if (String.IsNullOrEmpty(patt.Name) || m_menuItemText == iLogic.My.Resources.RuleSyntaxTips.CaptureCurrentState)
                return;
            Inventor.AssemblyComponentDefinition parentCompDef = patt.Parent as Inventor.AssemblyComponentDefinition;
            if (parentCompDef == null || (Inventor.Document)parentCompDef.Document != m_doc)
                return;

            // In IsActive mode a pattern is written as Component.IsActive("pattern name"), active
            // when its first element is not suppressed.
            if (m_menuItemText == IsActiveStr())
            {
                //
                // Occurrence Pattern
                //
                var suppressed = CadAssemblyUtil.OccurrencePatternFirstIsSuppressed(patt);
                AddObjectIsActive("Component", patt.Name, suppressed);
            }
            else
            {
                //
                // Menu: "Add To Rule"
                //
                var capturePattern = new CaptureCurrentState.CapturePatternState((Inventor.AssemblyDocument)m_doc, m_cursorPosition, patt);

                // Any other menu text delegates to CapturePatternState, which needs the root to be
                // an assembly document.
                m_textBuilder.Append(capturePattern.CaptureCurrentState());
            }
        }

        /// <summary>
        /// Model states are handled here. Every other object goes to the object overload with the
        /// node's suppression state and browser context.
        /// </summary>
        internal void CaptureNativeObjectFromBrowser(iLogic.Utility.NativeObjectFromBrowserWithComponent nofb)
        {
            var obj = nofb.NativeObject;
            var objType = CadObjectUtil.GetObjectType(obj);

            var compo = nofb.ContainingOccurrence;

            if (objType == Inventor.ObjectTypeEnum.kModelStateObject)
            {
                //
                // Model state
                //
                Autodesk.iLogic.Runtime.ModelStateNameUtils nameUtils = new Autodesk.iLogic.Runtime.ModelStateNameUtils(StandardAddInServer.Instance.Application as Inventor.InventorServer);

                var newModelStateName = (obj as Inventor.ModelState).Name;
                if (compo == null)
                {
                    //
                    // Document model state
                    //
                    var activeModelStateName = Autodesk.iLogic.Runtime.ModelStateOperations.GetActiveModelStateNameWithNoExceptions(m_doc);
                    // The line is turned into a VB comment when the selected state is not the
                    // active one. For example, with A active, selecting B gives '
                    // ThisDoc.ActiveModelState = "B", while selecting A gives an active line.
                    var nameChange = newModelStateName == activeModelStateName ? string.Empty : "' ";
                    m_textBuilder.AppendLine(nameChange + "ThisDoc.ActiveModelState = " + ModelStateNameForCapture(newModelStateName, nameUtils));
                }
                else
                {
                    //
                    // Component model state
                    //
                    if (CaptureLogic.CanChangeModelState(m_doc, obj, compo))
                    {
                        var compoPath = CaptureCurrentStateBase.FormatComponentOccurrencePath(nofb.ContainingOccurrencePath);

                        var oldModelStateName = compo.ActiveModelState;
                        var nameChange = newModelStateName == oldModelStateName ? string.Empty : "' ";
                        m_textBuilder.AppendLine(nameChange + "Component.ActiveModelState(" + compoPath + ") = " + ModelStateNameForCapture(newModelStateName, nameUtils));
                    }
                }
            }
            else
            {
                CaptureParametersFromInvObject(nofb.NativeObject, nofb.IsSuppressed, nofb);
            }
        }

        /// <summary>
        /// Dispatches on the runtime type; the first match wins and returns. The occurrence path is
        /// taken from the browser context only when the caller did not supply one.
        /// </summary>
        internal void CaptureParametersFromInvObject(object nativeObject, bool isSuppressed, 
            iLogic.Utility.NativeObjectFromBrowserWithComponent nofbc = null,
            IList<Inventor.ComponentOccurrence> occurrencePath = null)
        {
            if (occurrencePath == null && nofbc != null)
                occurrencePath = nofbc.ContainingOccurrencePath;

            var objType = CadObjectUtil.GetObjectType(nativeObject);

            var partFeature = nativeObject as Inventor.PartFeature;
            if (partFeature != null)
            {
                CaptureParametersFromInvObject(partFeature, isSuppressed, occurrencePath);
                return;
            }

            var sketch = nativeObject as Inventor.Sketch;
            if (sketch != null)
            {
                // Drawing sketches are sketches too but produce no text.
                if (sketch is Inventor.DrawingSketch)
                    return;

                CaptureParametersFromInvObject(sketch, occurrencePath);
                return;
            }

            var workPlane = nativeObject as Inventor.WorkPlane;
            if (workPlane != null)
            {
                CaptureParametersFromInvObject(workPlane, occurrencePath);
                return;
            }

            var assyConstraint = nativeObject as Inventor.AssemblyConstraint;
            if (assyConstraint != null)
            {
                AddConstraintState(assyConstraint);
                return;
            }

            Inventor.iMateResult imate = nativeObject as Inventor.iMateResult;
            if (imate != null)
            {
                var constraints = imate.Constraints;
                // Captures only the first constraint of the iMate (1-based collection). An empty
                // iMate writes nothing.
                if (constraints.Count != 0)
                {
                    AddConstraintState(constraints[1]);
                }
                return;
            }

            var assyJoint = nativeObject as Inventor.AssemblyJoint;
            if (assyJoint != null)
            {
                AddJointState(assyJoint);
                return;
            }

            // Reference parameters are rejected before the general IEnumerable<Parameter> test
            // below, which would otherwise accept them.
            if (nativeObject is Inventor.ReferenceParameters)
            {
                return;
            }

            var isUserParams = nativeObject is Inventor.UserParameters;
            var isModelParams = nativeObject is Inventor.ModelParameters;
            var isFinishParams = nativeObject is Inventor.FinishParameters;
            // Any other parameter enumerable gets the reference parameters heading. Only
            // modifiable parameters are written, then the block is flushed.
            if (isUserParams || isModelParams || isFinishParams || nativeObject is System.Collections.Generic.IEnumerable<Inventor.Parameter>)
            {
                if (isUserParams)
                    AddObjectNameComment(iLogic.My.Resources.StringsA1.ParametersUser);
                else if (isModelParams)
                    AddObjectNameComment(iLogic.My.Resources.StringsA1.ParametersModel);
                else if (isFinishParams)
                    AddObjectNameComment(iLogic.My.Resources.StringsA1.ParametersFinish);
                else
                    AddObjectNameComment(iLogic.My.Resources.StringsA1.ParametersReference);

                // Iterated through the non-generic IEnumerable so that the Inventor collection
                // types and the generic enumerable share one loop.
                foreach (Inventor.Parameter param in nativeObject as System.Collections.IEnumerable)
                {
                    if (ParamUtil.ValueIsModifiable(param))
                    {
                        AddParamAndExpWithCheck(param, occurrencePath);
                    }
                }

                AddParamBlockFinish(occurrencePath);
                return;
            }
            else if (nativeObject is Inventor.DerivedParameterTables)
            {
                // Parameter tables and derived parameter tables are accepted as nodes but produce
                // no text.
                return;
            }
            else if (nativeObject is Inventor.ParameterTables)
            {
                return;
            }

            // The part and sheet metal definition branches differ only in the heading text passed
            // on.
            var partCompDef = nativeObject as Inventor.PartComponentDefinition;
            if (objType == Inventor.ObjectTypeEnum.kPartComponentDefinitionObject)
            {
                CaptureParametersFromInvObject(partCompDef, "' Part : ");
                return;
            }
            else if (objType == Inventor.ObjectTypeEnum.kSheetMetalComponentDefinitionObject)
            {
                CaptureParametersFromInvObject(partCompDef, "' Sheet Metal Part : ");
                return;
            }

            var asmOccPatt = nativeObject as Inventor.OccurrencePattern;
            var asmCompo = nativeObject as Inventor.AssemblyComponentDefinition;
            var compo = nativeObject as Inventor.ComponentOccurrence;
            if (objType == Inventor.ObjectTypeEnum.kAssemblyComponentDefinitionObject
                || objType == Inventor.ObjectTypeEnum.kWeldmentComponentDefinitionObject)
            {
                // In a drawing root, assembly and weldment definitions are ignored.
                if (m_rootIsDrawing)
                    return; // disable the assy components menu

                asmCompo = (Inventor.AssemblyComponentDefinition)nativeObject;
                CaptureParametersFromInvObject(asmCompo);
                return;
            }
            else if (objType == Inventor.ObjectTypeEnum.kComponentOccurrenceObject)
            {
                compo = (Inventor.ComponentOccurrence)nativeObject;
                CaptureParametersFromInvObject(compo, nofbc);
                return;
            }
            else if (Array.IndexOf(s_capturedPatternTypes, (int)objType) >= 0)
            {
                if (asmOccPatt != null)
                {
                    CaptureParametersFromInvObject(asmOccPatt);
                    return;
                }
            }
            else if (objType == Inventor.ObjectTypeEnum.kSheetObject)
            {
                // Sheets and drawing views write text only when the annotations entry was chosen.
                AddSheetState(nativeObject as Inventor.Sheet);
            }
            else if (objType == Inventor.ObjectTypeEnum.kDrawingViewObject)
            {
                AddDrawingViewState(nativeObject as Inventor.DrawingView);
            }
        }

        private void AddSheetState(Inventor.Sheet sheet)
        {
            // Appends everything DrawingAnnotationsCapture returns for the whole sheet.
            if (m_menuItemText.Contains(DrawingAnnotationsCapture.ThisObjectName))
            {
                var capture = new DrawingAnnotationsCapture(sheet);
                m_textBuilder.Append(capture.CaptureCurrentStateAnnotations());
            }
        }

        private void AddDrawingViewState(Inventor.DrawingView view)
        {
            if (m_menuItemText.Contains(DrawingAnnotationsCapture.ThisObjectName))
            {
                // Captures through the view's parent sheet, limited by the view name.
                var capture = new DrawingAnnotationsCapture(view.Parent, view.Name);
                m_textBuilder.Append(capture.CaptureCurrentStateAnnotations());
            }
        }

        /// <summary>
        /// Writes a blank line, then a VB comment heading such as ' ***Extrusion1***.
        /// </summary>
        private void AddObjectNameComment(string name)
        {
            m_textBuilder.AppendLine().AppendLine("' ***" + name + "***");
        }

        /// <summary>
        /// Empty unless the root is an assembly and the feature lives in another document. In that
        /// case it is the document display name, or the component name from m_paramsCont when
        /// dynamic components are on and one is found.
        /// </summary>
        private string GetPartName(Inventor.PartFeature feature)
        {
            var partName = string.Empty;
            if (m_rootIsAssem && (Inventor.Document)feature.Parent.Document != m_doc)
            {
                Inventor.Document fDocument = (Inventor.Document)feature.Parent.Document;
                partName = CadDocUtil.DisplayNameExt(fDocument);
                if (m_doDynaParamCompo)
                {
                    var varName = m_paramsCont.GetComponentForDoc(fDocument);
                    if (varName != null)
                        partName = varName.Name;
                }
            }
            return partName;
        }

        /// <summary>
        /// The optional first argument names the part. For example, partName P and feature F, not
        /// suppressed, give Feature.IsActive("P", "F") = True, with quotes inside the names
        /// escaped.
        /// </summary>
        private void AddFeatureState(Inventor.PartFeature feature, string partName, bool isSuppressed)
        {
            // Format the suppressed string
            m_textBuilder.Append("Feature.IsActive(");
            if (!String.IsNullOrEmpty(partName))
                m_textBuilder.Append("\"" + StringUtil.EscapeQuotes(partName) + "\", ");
            m_textBuilder.AppendLine("\"" + StringUtil.EscapeQuotes(feature.Name) + "\") = " + (!isSuppressed).ToString());
        }

        private void AddThreadDesignation(Inventor.PartFeature feature, string partName)
        {
            // No line is written when the feature yields an empty designation.
            var designation = CadThreadUtil.GetThreadDesignation(feature);
            if (!String.IsNullOrEmpty(designation))
            {
                m_textBuilder.Append("Feature.ThreadDesignation(");
                if (!String.IsNullOrEmpty(partName))
                    m_textBuilder.Append("\"" + StringUtil.EscapeQuotes(partName) + "\", ");
                m_textBuilder.AppendLine("\"" + StringUtil.EscapeQuotes(feature.Name) + "\") = \"" + StringUtil.EscapeQuotes(designation) + "\"");
            }
        }

        /// <summary>
        /// Writes nothing for an unnamed occurrence, for the plain generic menu, for an occurrence
        /// with no referenced document descriptor, or for an associatively imported occurrence.
        /// IsActive mode writes a Component.IsActive line. Other modes capture the component and,
        /// if requested, collect its constraints.
        /// </summary>
        private void AddComponentState(Inventor.ComponentOccurrence compo, iLogic.Utility.NativeObjectFromBrowserWithComponent nofbc = null)
        {
            if (String.IsNullOrEmpty(compo.Name) || m_menuItemText == iLogic.My.Resources.RuleSyntaxTips.CaptureCurrentState)
                return;
            if (compo.ReferencedDocumentDescriptor == null || compo.IsAssociativelyImported)
                return;

            if (m_menuItemText == IsActiveStr())
            {
                // Copies the containing path before appending, so the browser object's list is not
                // changed. The formatted path is passed as already processed, so no further quotes
                // are added.
                var path = new List<Inventor.ComponentOccurrence>(nofbc?.ContainingOccurrencePath ?? new List<Inventor.ComponentOccurrence>()) { compo };
                var cadName = CaptureCurrentStateBase.FormatComponentOccurrencePath(path);
                AddObjectIsActive("Component", cadName, compo.Suppressed, true);
            }
            else
            {
                // Add-style capture runs only for occurrences directly in the root whose
                // referenced file is present.
                if (compo.Parent.Document == m_doc &&
                    !compo.ReferencedDocumentDescriptor.ReferenceMissing)
                {
                    // capture generic component, if appropriate
                    AsmCompoCapt capturerCompo =
                        new AsmCompoCapt((Inventor.AssemblyDocument)m_doc, m_cursorPosition, RuleIsExternal);
                    // Key-column capture is chosen by finding the key-columns disambiguation text
                    // in the menu string.
                    capturerCompo.CaptureStandardCCPartsByKeyColumns = m_menuItemText.Contains(iLogic.My.Resources.RuleSyntaxTips.AddCCPartByKeyColumns);
                    m_textBuilder.Append(capturerCompo.CaptureCurrentState(compo, m_editorText, m_usedVariables));

                    // capture specific constraints, if appropriate
                    if (m_menuItemText.Contains(ManagedConstraints.ThisObjectName))
                    {
                        // Every root constraint is checked against the occurrence. Matches are
                        // collected for CollectedConstraints and CollectediMateResults, not
                        // written as text.
                        var constraintsColl = ((Inventor.AssemblyDocument)m_doc).ComponentDefinition.Constraints;
                        foreach (Inventor.AssemblyConstraint constraint in constraintsColl)
                        {
                            // Only constraints that pass the capturer's health check are
                            // considered.
                            if (AsmConstrCapt.IsConstraintHealthGood(constraint))
                            {
                                var composite = GetCompositeiMateResult(constraint);
                                if (composite == null)
                                {
                                    // the constraint isn't part of an iMate at all.
                                    if (!m_generatedConstraints.Contains(constraint) &&
                                        (constraint.OccurrenceOne == compo || constraint.OccurrenceTwo == compo))
                                    {
                                        m_generatedConstraints.Add(constraint);
                                    }
                                }
                                else
                                {
                                    // the constraint is part of an iMate. Add the whole mate. if any part of it
                                    // is relevant to the selected object.
                                    if (!m_generatedMates.Contains(composite))
                                        if (constraint.OccurrenceOne == compo || constraint.OccurrenceTwo == compo)
                                        {
                                            m_generatedMates.Add(composite);
                                        }
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Null for a constraint that is not from an iMate. Otherwise it is the parent composite of
        /// its iMate result.
        /// </summary>
        private Inventor.iMateResult GetCompositeiMateResult(Inventor.AssemblyConstraint constraint)
        {
            if (constraint.ResultOfiMate)
            {
                return constraint.iMateResult.ParentComposite;
            }

            return null;
        }

        /// <summary>
        /// Writes nothing for an unnamed constraint, for the plain generic menu, or for a
        /// constraint outside the root assembly. In IsActive mode, a constraint from an iMate is
        /// written under its composite's name and suppression state.
        /// </summary>
        private void AddConstraintState(Inventor.AssemblyConstraint constraint)
        {
            if (String.IsNullOrEmpty(constraint.Name) || m_menuItemText == iLogic.My.Resources.RuleSyntaxTips.CaptureCurrentState)
                return;
            Inventor.AssemblyComponentDefinition parentCompDef = constraint.Parent as Inventor.AssemblyComponentDefinition;
            if (parentCompDef == null || (Inventor.Document)parentCompDef.Document != m_doc)
                return;

            if (m_menuItemText == IsActiveStr())
            {
                var composite = GetCompositeiMateResult(constraint);
                if (composite == null)
                {
                    AddObjectIsActive("Constraint", constraint.Name, constraint.Suppressed);
                }
                else
                {
                    AddObjectIsActive("Constraint", composite.Name, composite.Suppressed);
                }
            }
            else
            {
                // capture generic constraint, if appropriate
                AsmConstrCapt capturerConstr =
                    new AsmConstrCapt((Inventor.AssemblyDocument)m_doc, m_ucsToUcs, m_cursorPosition);
                // Other menus delegate to the constraint capturer, which gets the cached editor
                // text.
                m_textBuilder.Append(capturerConstr.CaptureCurrentState(constraint, m_editorText));
            }
        }

        /// <summary>
        /// Unlike constraints, joints ignore the menu text and always write the IsActive form.
        /// </summary>
        private void AddJointState(Inventor.AssemblyJoint joint)
        {
            if (String.IsNullOrEmpty(joint.Name))
                return;
            AddObjectIsActive("Joint", joint.Name, joint.Suppressed);
        }

        /// <summary>
        /// Writes Object.IsActive(name) = True or False, inverting isSuppressed. For example,
        /// "Joint", name J1, not suppressed, gives Joint.IsActive("J1") = True. A name marked as
        /// processed is used as given, without added quotes.
        /// </summary>
        private void AddObjectIsActive(string ruleObjectName, string cadObjectName, bool isSuppressed, bool cadNameIsProcessed = false)
        {
            if (!cadNameIsProcessed)
                cadObjectName = "\"" + StringUtil.EscapeQuotes(cadObjectName) + "\"";
            m_textBuilder.AppendLine(ruleObjectName + ".IsActive(" + cadObjectName + ") = " + (!isSuppressed).ToString());
        }

        /// <summary>
        /// True when the rule being edited is an LmiRuleInFile. This is passed to the component
        /// capturer.
        /// </summary>
        private bool RuleIsExternal
        {
            get
            {
                return m_paramsCont.Rule is LmiRuleInFile;
            }
        }

        /// <summary>
        /// Parameters that the output list does not report as ready are not written here.
        /// AddParamBlockFinish later writes whatever the list then returns.
        /// </summary>
        public void AddParamAndExpWithCheck(Inventor.Parameter param, IList<Inventor.ComponentOccurrence> occurrencePath, bool useParamFunction = false)
        {
            if (m_paramOutList.ReadyForOutput(param, false))
            {
                AddParamAndExpression(param, occurrencePath, useParamFunction);
            }

        }

        /// <summary>
        /// Writes an optional MultiValue list line, then one assignment. The left side comes from
        /// ParameterNameForCapture. The right side is a quoted value for text parameters, a
        /// converted expression, or the quoted raw expression when the Parameter function is
        /// needed. In an assembly, names of driving parameters from another document are then given
        /// a document or component prefix.
        /// </summary>
        private void AddParamAndExpression(Inventor.Parameter param, IList<Inventor.ComponentOccurrence> occurrencePath, bool useParamFunction = false)
        {
            ParameterDataType paramDataType = ParamUtil.GetDataType(param);

            // Keep track of whether or not we need to add the 'Param' function ourselves
            bool isWrappingFuncSet = useParamFunction;

            bool needsPFunc = false;
            if (paramDataType == ParameterDataType.kExpression)
            {
                // Only expression-type parameters are checked. For them, the expression format
                // decides whether the value must go through the Parameter function as a quoted
                // string.
                needsPFunc = ParameterExpressionFormatReader.NeedsParameterFunction(
                    new ParameterExpressionFormatReader(param).ExpressionType);
            }

            // param variables will contain either param names from the CAD doc,
            // or if the doc is an assy, they will be in the form "compoName::paramName"
            ParameterNameForCapture paramNames = new ParameterNameForCapture(param, needsPFunc, m_doDynaParamCompo,
                    m_paramsCont, m_doc, m_rootIsAssem, occurrencePath);

            // The assignment target name. The simple and component-qualified names are used
            // separately for the multi-value line.
            var varParamName = paramNames.ParameterNameForAssignment;

            //
            // Add the multi-values if any
            //
            if (m_doMultivalList)
            {
                // The value list line is written before the assignment, so the rule sets the
                // allowed values first.
                if (param.ExpressionList != null)
                {
                    if (param.ExpressionList.Count > 0)
                    {
                        AddMultiValueList(paramNames.ParameterNameSimple, paramNames.CompoAndParamName, param, ParamUtil.GetDataType(param) == ParameterDataType.kExpression);
                    }
                }
            }

            // Types of params we need to set use the special 'Parameter' function
            if (isWrappingFuncSet && !varParamName.StartsWith("Parameter("))
            {
                // A target that already starts with Parameter( is not wrapped a second time.
                m_textBuilder.Append("Parameter(");
                m_textBuilder.Append("\"" + varParamName + "\") = ");
            }
            else
            {
                m_textBuilder.Append(varParamName).Append(" = ");
            }

            string expr = string.Empty;
            // Text parameters are written as their current value in quotes, because the value is
            // the expression.
            if (paramDataType == ParameterDataType.kTextParameter)
            {
                //
                // Text parameters have no values
                //
                expr = StringUtil.QuotedString(param.Value.ToString());  //the expression is the value
            }
            else if (!needsPFunc)
            {
                expr = ExpressionForVb(param.Expression);
            }
            else
            {
                expr = StringUtil.QuotedString(param.Expression);
            }

            //
            // Assembly expr gets Part prefix
            //
            if (m_rootIsAssem && param.Type != Inventor.ObjectTypeEnum.kModelDimensionObject)
            {
                // Only parameters driven by other parameters, outside the root document, and not
                // model dimensions get prefixed.
                var driversCollection = param.DrivenBy;
                if (driversCollection.Count > 0)
                {
                    var doc = CadDocUtil.ParamGetDoc(param);
                    if (doc != m_doc)
                    {
                        AddPartNameToExpression(ref expr, doc, driversCollection, occurrencePath);
                    }
                }
            }

            m_textBuilder.AppendLine(expr);
        }

        /// <summary>
        /// For example, d0 with values 10, 20, 40 gives MultiValue.SetList("d0", 10, 20, 40). When
        /// a component-qualified name exists, SetListInComponent is used with that name instead.
        /// </summary>
        private void AddMultiValueList(string paramNameInRule, string compoAndParamName, Inventor.Parameter param, bool isNumberParam)
        {
            // MultiValue.SetList("A")
            if (string.IsNullOrEmpty(compoAndParamName))
                m_textBuilder.Append("MultiValue.SetList(\"" + paramNameInRule + "\"");
            else
                m_textBuilder.Append("MultiValue.SetListInComponent(" + compoAndParamName);

            // , 10, 20, 40
            foreach (var listItem in CadExpressionList.GetExpressionList(param))
            {
                // Every item, the first included, is preceded by a comma and space, which separate
                // it from the name argument.
                m_textBuilder.Append(", ");

                //
                // Is number, doesn't have a comma, IsNumeric is true
                //
                if (isNumberParam
                    && listItem.IndexOf(',') < 0
                    && Microsoft.VisualBasic.Information.IsNumeric(listItem))
                {
                    //
                    // No quotes for number params with numbers
                    //
                    m_textBuilder.Append(listItem);
                }
                else
                {
                    // each list string value should be quoted
                    m_textBuilder.Append(StringUtil.QuotedString(listItem));
                }
            }

            // Closes the call and ends the line.
            m_textBuilder.AppendLine(")");
        }
        /// <summary>
        /// Writes every parameter the output list returns. Each capture block calls it after its
        /// own loop.
        /// </summary>
        public void AddParamBlockFinish(IList<Inventor.ComponentOccurrence> occurrencePath)
        {
            foreach (Inventor.Parameter param in m_paramOutList.GetOutputList())
            {
                AddParamAndExpression(param, occurrencePath);
            }
        }

        //doc is the source document of the driver parameter
        private void AddPartNameToExpression(ref string expr, Inventor.Document doc, Inventor.ObjectCollection drivers, IList<Inventor.ComponentOccurrence> occurrencePath)
        {
            // Rewrites names of driving parameters in expr. Each whole-token match is prefixed
            // with the document display name and a dot, or wrapped as Parameter(component, "name")
            // when dynamic components are on and a component is found or a path is given. For
            // example, driver d0 with component C1 turns "d0 * 2" into Parameter("C1", "d0") * 2.
            var prefix = CadDocUtil.DisplayNameExt(doc) + ".";

            var varPrefix = string.Empty;
            if (m_doDynaParamCompo)
            {
                if (occurrencePath == null)
                {
                    var foundOcc = m_paramsCont.GetComponentForDoc(doc);
                    if (foundOcc != null)
                    {
                        // Component found through the document lookup when no occurrence path is
                        // given. No match leaves varPrefix empty, and the display-name prefix is
                        // used.
                        varPrefix = "Parameter(\"" + StringUtil.EscapeQuotes(foundOcc.Name) + "\", \"";  // \" ends in string
                    }
                }
                else
                {
                    // With an occurrence path, the formatted path is used as the component
                    // argument.
                    varPrefix = "Parameter(" + CaptureCurrentStateBase.FormatComponentOccurrencePath(occurrencePath) + ", \"";  // \" ends in string
                }
            }

            var tempBuildExpr = new StringBuilder();
            char previousChar = ' ';
            var paramsReplaced = 0;
            for (int pos = 0; pos < expr.Length; )
            {
                var chr = expr[pos];
                bool bufferAdvanced = false;
                // A match is tried only where a name could begin: a name character that does not
                // follow another name character.
                if (StringUtil.IsCharOfCadParam(chr, true) && !StringUtil.IsCharOfCadParam(previousChar, true))
                {
                    foreach (object driverObject in drivers)
                    {
                        var driver = driverObject as Inventor.Parameter;
                        if (driver == null)
                            continue;
                        var driverName = driver.Name;
                        // The driver must fit in the remaining text, and the character after it
                        // must not be a name character. So with driver d1 in "d10", the test
                        // character is 0 and nothing is replaced. A match that ends at the end of
                        // expr keeps the space test character and is accepted.
                        if (pos <= expr.Length - driverName.Length &&
                            expr.Substring(pos, driverName.Length) == driverName)
                        {
                            char testChar = ' ';
                            if (pos < expr.Length - driverName.Length)
                                testChar = expr[pos + driverName.Length];
                            if (!StringUtil.IsCharOfCadParam(testChar, true))
                            {
                                pos += driverName.Length;
                                if (string.IsNullOrEmpty(varPrefix))
                                    tempBuildExpr.Append(prefix + driverName);
                                else
                                    tempBuildExpr.Append(varPrefix + driverName + "\")");
                                // The counter decides at the end whether the rebuilt text replaces
                                // expr.
                                paramsReplaced++;
                                bufferAdvanced = true;
                                break;
                            }
                        }
                    }
                }
                // Characters outside a replaced name are copied one at a time.
                if (!bufferAdvanced)
                {
                    tempBuildExpr.Append(chr);
                    pos++;
                }

                previousChar = chr;
            }

            if (paramsReplaced > 0)
                expr = tempBuildExpr.ToString();
        }

        /// <summary>
        /// Converts an Inventor expression to VB form: it normalizes the decimal separator, renames
        /// sign( to sign0( and log( to log10(, and turns semicolons into commas. For example,
        /// "log(x; y)" becomes "log10(x, y)".
        /// </summary>
        public static string ExpressionForVb(string expr)
        {
            expr = ConvInvariant.ParamExpressionToDot(expr);
            if (expr.IndexOf("sign(", StringComparison.Ordinal) >= 0)
                expr = expr.Replace("sign(", "sign0(");
            if (expr.IndexOf("log(", StringComparison.Ordinal) >= 0)
                expr = expr.Replace("log(", "log10(");
            if (expr.IndexOf(';') >= 0) // comma is the decimal separator, so ';' separates arguments
                expr = expr.Replace(';', ',');
            return expr;
        }

        /// <summary>
        /// Uses the capture expression that nameUtils returns for the name, if any. Otherwise it
        /// uses the name in quotes.
        /// </summary>
        private static string ModelStateNameForCapture(string name,
            Autodesk.iLogic.Runtime.ModelStateNameUtils nameUtils)
        {
            var expressionName = nameUtils.GetExpressionForCapture(name);
            if (!String.IsNullOrEmpty(expressionName))
                return expressionName; // Model state name expression

            return NameInQuotes(name); // Regular model state name
        }

        /// <summary>
        /// Wraps the name in double quotes after StringUtil.EscapeQuotes.
        /// </summary>
        private static string NameInQuotes(string name)
        {
            return "\"" + StringUtil.EscapeQuotes(name) + "\"";
        }
    }
}
