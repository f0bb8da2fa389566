using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Inventor;
using AssemblyBonusTools.My.Resources;

namespace AssemblyBonusTools {
    /// <summary>
    /// 
    /// Sort Components by Name in Assembly.
    /// </summary>
    /// 
    /// <remarks>
    /// </remarks>
    class AlphaSortComponentsButton : Button {
       
        public bool m_bBlockedDraw;
        private struct NodeNameAndObject {
            public string NodeName;
            public string FullPath;
            public object NativeObject;
            public bool Sortable;
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        // Defines the Custom Button 
        public AlphaSortComponentsButton(string DisplayName,string InternalName,
                                Inventor.CommandTypesEnum CommandType, string ClientId,
                                string Description="", string Tooltip="",
                                string StandardIconName=null, string LargeIconName=null,
                                Inventor.ButtonDisplayEnum ButtonDisplayType=(Inventor.ButtonDisplayEnum)
                                    (Inventor.ButtonDisplayEnum.kDisplayTextInLearningMode)
                                            | Inventor.ButtonDisplayEnum.kDisplayTextInToolbar) 
        : base(DisplayName,InternalName,CommandType,ClientId,
                                            Description,Tooltip,
                                            StandardIconName,LargeIconName,
                                            ButtonDisplayType) {
            //Set property that is local to this class.
            m_bBlockedDraw = false;
        }

        /// <summary>
        /// S：call when the button is executed
        /// R：Run the sorting command.
        /// </summary>
        protected override void ButtonDefinition_OnExecute(
                                            NameValueMap context) {
            try {
                if (m_CommandIsRunning)
                    StopCommand();
                StartCommand();

                ExecuteCommand();

                StopCommand();
            } catch (Exception e) {
            }
        }

        /// <summary>
        /// The command runs only when the object being edited is itself an assembly document. If
        /// the user is editing a part inside an assembly, the warning about no assembly is shown
        /// instead.
        /// </summary>
        protected override void ExecuteCommand() {
            try {
                Inventor.Application ie = StandardAddInServer.InventorApplication;
                Document oActiveDocument = (Document)ie.ActiveEditObject;
                if (oActiveDocument != null
                        && oActiveDocument.Type == ObjectTypeEnum.kAssemblyDocumentObject
                        && oActiveDocument.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject) {
                    AssemblyDocument ActivatedAssemblyDocument = (AssemblyDocument)ie.ActiveEditObject;

                    try {
                        // The change processor is created once and then reused. The XML data and
                        // the handler are refreshed on every run before Execute is called.
                        if (ChangeProcessor == null)
                            CreateChangeProcessor();

                        CreateXMLData();
                        ConnectProcessorHandler();

                        ChangeProcessor.Execute(ActivatedAssemblyDocument);
                        // The run path sets this flag instead of throwing. It is cleared after the
                        // warning so that a later successful run does not show the message again.
                        if (m_bErrorInRunRequest) {
                            MessageBox.Show(Resources.IDS_CANTSORT,
                                    Resources.IDS_ASMTOOLS, MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                            StandardAddInServer.InventorApplication.StatusBarText = Resources.IDS_CANTSORT;
                            m_bErrorInRunRequest = false;
                        }
                    } catch (Exception e) {
                    }
                } else {
                    MessageBox.Show(Resources.IDS_NOASMDOC,
                        Resources.IDS_ASMTOOLS, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            } catch (Exception e) {
                MessageBox.Show(Resources.IDS_CANTSORT,
                    Resources.IDS_ASMTOOLS, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                StandardAddInServer.InventorApplication.StatusBarText = Resources.IDS_CANTSORT;
            }
        }


        /// <summary>
        /// S：call by SortBrowserNodes
        /// R：Get the name of the node at the index if it can be sorted.      
        /// </summary>
        public string GetNameFromObject(ref BrowserNodesEnumerator oBrowserNodes,
                                                     long iIndex,
                                                     ref bool bNeededCheck,
                                                     ref object oNativeObj,
                                                     ref string strFullPath) {
            string rName;
            try {
                ComponentOccurrence oComponentOccurrence;
                BrowserFolder oBrowserFolder;
                OccurrencePattern oOccrPattern;

                // This starts as false so that every early return of an empty name also marks the
                // node as not sortable.
                bNeededCheck = false;
                BrowserNode oBrowserNode = oBrowserNodes[iIndex];
                if (oBrowserNode == null)
                    return "";

                // The path is written before the native object is checked, so a node with no
                // native object still hands its path back to the caller for the later position
                // comparison.
                strFullPath = oBrowserNode.FullPath;

                oNativeObj = oBrowserNode.NativeObject;
                if (oNativeObj == null)
                    return "";

                if (oNativeObj is ComponentOccurrence) {
                    oComponentOccurrence =(ComponentOccurrence) oNativeObj;
                    if (oComponentOccurrence == null)
                        return "";

                    //' Only sort the leaf node located in component list.
                    bNeededCheck = true;
                    rName = oComponentOccurrence.Name;
                    return rName;
                } else if (oNativeObj is BrowserFolder) {
                    oBrowserFolder = (BrowserFolder)oNativeObj;
                    if (oBrowserFolder == null)
                        return "";
                    
                    //'IF SORTING NODE NOT ENABLED, SKIP
                    if (!oBrowserFolder.AllowReorder)
                        return "";

                    bNeededCheck = true;
                    rName = oBrowserFolder.Name;
                    return rName;
                } else if (oNativeObj is OccurrencePattern) {
                    oOccrPattern = (OccurrencePattern)oNativeObj;
                    if (oOccrPattern == null)
                        return "";

                    bNeededCheck = true;
                    rName = oOccrPattern.Name;
                    return rName;
                } else {
                    return "";
                }
            } catch (Exception e) {
                bNeededCheck = false;
            }
            return "";
        }

        /// <summary>
        /// S：call by SearchSubBrowserFolders
        /// R：Sorting Component in Assembly Document.
        /// </summary>
        private void SortBrowserNodes(ref BrowserNode oBrowserTopNode,
                                    ref BrowserPane oModelBrowserPane) {
            ///<summary>
            ///Sort Node.
            ///</summary>
            ///<remark>
            ///Get Node Count.
            ///</remark>
            BrowserNodesEnumerator oBrowserNodes = oBrowserTopNode.BrowserNodes;
            if (oBrowserNodes == null || oBrowserNodes.Count == 0) {
                return;
            }

            ///Minus all the 'Cant Sort'' Node from the count.
            ///Sort all the nodes that can be sorted.
            NodeNameAndObject[] oAllNodes
                                = new NodeNameAndObject[(int)(oBrowserNodes.Count - 1) + 1];
            NodeNameAndObject[] oSortableNodes
                                = new NodeNameAndObject[(int)(oBrowserNodes.Count - 1) + 1];

            string strFullPath = null;
            // Browser node collections are 1-based, so i runs from 1 to Count and the array slots
            // use i - 1.
            long iMax = oBrowserNodes.Count;
            //'Shoul not be i.Loop is used to compare the index,while little is the count
            //' which is not ordered.
            long i;
            long iUnSortableCount = 0;
            object oNativeObj = null;

            bool bNeededCheck = false;
            for (i = 1; i <= iMax; i++) {
                string strNodeName = GetNameFromObject(ref
                    oBrowserNodes,
                    i,
                    ref bNeededCheck,
                    ref oNativeObj,
                    ref strFullPath);

                oAllNodes[(int)(i - 1)].NodeName = strNodeName;
                oAllNodes[(int)(i - 1)].FullPath = strFullPath;
                oAllNodes[(int)(i - 1)].NativeObject = oNativeObj;
                oAllNodes[(int)(i - 1)].Sortable = bNeededCheck;

                ///UnSortable,So safe.
                if (!bNeededCheck) 
                    iUnSortableCount = iUnSortableCount + 1;
                else {
                    ///Sortable.
                    oSortableNodes[(int)(i - iUnSortableCount - 1)].NodeName = strNodeName;
                    oSortableNodes[(int)(i - iUnSortableCount - 1)].FullPath = strFullPath;
                    oSortableNodes[(int)(i - iUnSortableCount - 1)].NativeObject = oNativeObj;
                    oSortableNodes[(int)(i - iUnSortableCount - 1)].Sortable = bNeededCheck;

                }
            }

            ///<remarks>
            ///Quick Sort.
            ///</remarks>
            QuickSort(ref oSortableNodes, 0, iMax - iUnSortableCount - 1);

            //Redraw
            if (!StandardAddInServer.InventorApplication.UserInterfaceManager.SceneRedrawDisabled) {
                StandardAddInServer.InventorApplication.UserInterfaceManager.SceneRedrawDisabled = true;
                m_bBlockedDraw = true;
            }

            NodeNameAndObject oNode = default(NodeNameAndObject);
            BrowserNode oTmpBrowserNode = null;
            long k = 1;

            long endIter0 = iMax;
            for (i = 1; i <= endIter0; i++) {
                //' Copy to a node.
                oNode = oAllNodes[(int)(i - 1)];

                // Redraw comes back on just before the last node is placed, so the screen
                // refreshes once for the whole level instead of once for each reorder.
                if (i == iMax && m_bBlockedDraw) {
                    StandardAddInServer.InventorApplication.UserInterfaceManager.SceneRedrawDisabled = false;
                    m_bBlockedDraw = false;
                }

                // Sortable positions are filled in order from the sorted list using its own
                // counter k. Unsortable nodes are put back only if earlier moves have shifted them
                // away from their first path.
                if (oNode.Sortable) {
                    InsertNodeToCurrentPosition(ref
                        oBrowserTopNode,
                        ref
                        oModelBrowserPane,
                        i,
                        ref oSortableNodes[(int)(k - 1)].NativeObject);
                    k = k + 1;

                } else {
                    oTmpBrowserNode = oBrowserTopNode.BrowserNodes[i];
                    if ((oTmpBrowserNode != null) & oNode.FullPath != oTmpBrowserNode.FullPath) {
                        InsertNodeToCurrentPosition(ref
                         oBrowserTopNode, ref
                          oModelBrowserPane, i, ref oNode.NativeObject);
                    }
                }
            }
        }

        /// <summary>
        /// InsertNodeToCurrentPosition.
        /// </summary>
        private void InsertNodeToCurrentPosition(ref BrowserNode oBrowserTopNode,
                                               ref BrowserPane oModelBrowserPane,
                                                long iCurrPos,
                                                ref object oToBeInsertedNativeObj) {
            //' Get the node(From Source)  which is about to locate in the position of the destination.
            BrowserNode oNodeToBeInserted =
                            oModelBrowserPane.GetBrowserNodeFromObject(oToBeInsertedNativeObj);
            BrowserNodesEnumerator oBrowserNodes = oBrowserTopNode.BrowserNodes;

            //' If not the same node.
            if (oNodeToBeInserted != oBrowserNodes[iCurrPos]) {
                // If a single move fails, it is ignored and the remaining positions are still
                // processed.
                try {
                    oModelBrowserPane.Reorder(oBrowserNodes[iCurrPos],
                                                    true, oNodeToBeInserted, Type.Missing);
                } catch (Exception e) {
                }
            }
        }

        /// <summary>
        /// SearchSubBrowserFolders
        /// </summary>
        private void SearchSubBrowserFolders(ref BrowserNode oBrowserTopNode,
                                                    ref BrowserPane oModelBrowserPane) {

            //'Sort component(s) that is in the same level before visiting(sorting) next 
            //'level.That is to say,Sort BFS.
            SortBrowserNodes(ref oBrowserTopNode, ref oModelBrowserPane);

            //'Visit all the FOLDERS elegantly.
            long i;
            long endIter0 = oBrowserTopNode.BrowserFolders.Count;
            for (i = 1; i <= endIter0; i++) {
                BrowserFolder oBrowserFolder = oBrowserTopNode.BrowserFolders[i];
                // Folders that do not allow reordering are skipped together with everything inside
                // them.
                if (oBrowserFolder != null && oBrowserFolder.AllowReorder) {

                    BrowserNode oBrowserTopNode2 = oBrowserFolder.BrowserNode;
                    if (oBrowserTopNode2 != null)
                        SearchSubBrowserFolders(ref oBrowserTopNode2, ref oModelBrowserPane);
                }
            }
        }

        /// <summary>
        /// S：Callby RunRequest
        /// </summary>
        private void SortNodes(ref AssemblyDocument ActivatedAssemblyDocument) {
            Transaction oTransaction = null;
            m_bBlockedDraw = false;
            try {
                BrowserPane oModelBrowserPane;
                BrowserNode oBrowserTopNode;

                // The pane is looked up by a localized resource name, so this lookup depends on
                // that string matching the pane title in the running language.
                oModelBrowserPane = ActivatedAssemblyDocument.BrowserPanes[Resources.IDS_BROWSER_ARRANGEMENT];
                if (oModelBrowserPane == null) {
                    //' Assembly pannel doesn't exists.
                    m_bErrorInRunRequest = true;
                    return;
                }

                //' Get the root node.
                oBrowserTopNode = oModelBrowserPane.TopNode;
                if (oBrowserTopNode == null) {
                    //' Assembly node doesn't exists.
                    m_bErrorInRunRequest = true;
                    return;
                }

                if (oBrowserTopNode.BrowserNodes == null) {
                    //' Node List doesn't exists.
                    m_bErrorInRunRequest = true;
                    return;
                }

                // All reorders across every level go into one transaction, so the user can undo
                // them as a single step. On failure the transaction is aborted, which rolls back
                // the moves already made.
                oTransaction = StandardAddInServer.InventorApplication.TransactionManager.StartTransaction(ActivatedAssemblyDocument, Resources.IDS_ALPHASORT_DISPNAME);
                ///<remarks>
                ///Search all the sub browser nodes and leaf  nodes.
                ///</remarks>
                SearchSubBrowserFolders(ref oBrowserTopNode, ref oModelBrowserPane);
                oTransaction.End();
            } catch (Exception e) {
                if (oTransaction != null)
                    oTransaction.Abort();
                 //Once Sorry,reset the global flag.This Global Flag will affect other buttons.)
                if (m_bBlockedDraw) {
                    StandardAddInServer.InventorApplication.UserInterfaceManager.SceneRedrawDisabled = false;
                    m_bBlockedDraw = false;
                }

                // During replay the failure is not reported, and nothing is shown or written to
                // the status bar.
                if (!m_bReplay) {
                    MessageBox.Show(Resources.IDS_SORTFAIL,
                        Resources.IDS_ASMTOOLS, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    StandardAddInServer.InventorApplication.StatusBarText = Resources.IDS_SORTFAIL;
                }
            }
        }

        protected override void RunRequest() {
            // The direct cast throws if the edit object is not an assembly, so the null check only
            // covers the case where there is no edit object.
            AssemblyDocument oDoc = (AssemblyDocument)StandardAddInServer.InventorApplication.ActiveEditObject;
            if (oDoc == null) {
                m_bErrorInRunRequest = true;
                return;
            }
            SortNodes(ref oDoc);
        }

        protected override void CreateXMLData() {
            try {
                //' Create an instance of the XML helper class
                IAssToolsXMLUtil oXMLHelper = new IAssToolsXMLUtil();

                oXMLHelper.ICreateXMLDoc();

                SaveXMLData(oXMLHelper.IGetXMLString());
            } catch (Exception e) {
            }
        }

        protected override void SetDatafromXML() {
            try {
                IAssToolsXMLUtil oXMLHelper = new IAssToolsXMLUtil();

                oXMLHelper.ILoadXML(GetXMLData());
            } catch (Exception e) {
            }
        }

        /// <summary>
        /// Sort the OccurrenceNames array, forward, using a quick sort
        /// algorithm. fOccurrenceNames is an array of strings containing
        /// fOccurrenceNames to be alphabetized. On input, Bottom is the
        /// position in OccurrenceNames of the first occurrence and Top is the
        /// last occurrence to be alphabetized.
        /// 
        /// This function is a version using the upgrade to Vb.Net stride.
        /// </summary>
        private void QuickSort(ref string[] OccurrenceNames, int Bottom, int Top) {
            string Tmp = null;

            int Lo = Bottom;
            int Hi = Top;

            // The pivot is the middle element, taken by value before any swaps. Comparison is
            // ordinal on upper-cased text, so the result ignores case but not accents or culture.
            // For example, "bolt" sorts before "Nut".
            Tmp = OccurrenceNames[(Bottom + Top) / 2];

            //'Repeat until the bounds cross and Lo and Hi switch places
            while (Lo <= Hi) {
                // 'Find the occurrence should be instead of one at lo
                while (string.CompareOrdinal(Strings.UCase(OccurrenceNames[Lo]), Strings.UCase(Tmp)) < 0
                            && Lo < Top) {
                    Lo = Lo + 1;
                }

                //' Find the occurrence should but the one at hi
                while (string.CompareOrdinal(Strings.UCase(Tmp), Strings.UCase(OccurrenceNames[Hi])) < 0
                            && Hi > Bottom) {
                    Hi = Hi - 1;
                }

                // ' If Lo = Hi, don't bother sorting.  Lo should never be
                // ' greater than Hi.
                if (Lo < Hi) {
                    string TmpString = OccurrenceNames[Lo];
                    OccurrenceNames[Lo] = OccurrenceNames[Hi];
                    OccurrenceNames[Hi] = TmpString;
                }

                //' Move the bounds in
                if (Lo <= Hi) {
                    Lo = Lo + 1;
                    Hi = Hi - 1;
                }
            }

            // ' Sort from both sides of the switch
            if (Bottom < Hi) {
                QuickSort(ref OccurrenceNames, Bottom, Hi);
            }
            if (Lo < Top) {
                QuickSort(ref OccurrenceNames, Lo, Top);
            }
        }

        /// <summary>
        /// Sort the OccurrenceNames array, forward, using a quick sort
        /// algorithm. fOccurrenceNames is an array of strings containing
        /// fOccurrenceNames to be alphabetized. On input, Bottom is the
        /// position in OccurrenceNames of the first occurrence and Top is the
        /// last occurrence to be alphabetized.
        /// 
        /// This function is a version using the upgrade to Vb.Net stride.
        /// </summary>
        private void QuickSort(ref NodeNameAndObject[] OccurrenceNames, long Bottom, long Top) {
            long Lo = Bottom;
            long Hi = Top;

            // This is the same partition as the string overload, except that the whole struct is
            // swapped so that each name keeps its native object. Equal names can come out in any
            // order.
            string str = OccurrenceNames[(Bottom + Top) / 2].NodeName;

            //'Repeat until the bounds cross and Lo and Hi switch places
            while (Lo <= Hi) {
                // 'Find the occurrence should be instead of one at lo
                while (string.CompareOrdinal(Strings.UCase(OccurrenceNames[Lo].NodeName), Strings.UCase(str)) < 0
                            && Lo < Top) {
                    Lo = Lo + 1;
                }

                //' Find the occurrence should but the one at hi
                while (string.CompareOrdinal(Strings.UCase(str), Strings.UCase(OccurrenceNames[Hi].NodeName)) < 0
                            && Hi > Bottom) {
                    Hi = Hi - 1;
                }

                // ' If Lo = Hi, don't bother sorting.  Lo should never be
                // ' greater than Hi.
                if (Lo < Hi) {
                    NodeNameAndObject TmpString = OccurrenceNames[Lo];
                    OccurrenceNames[Lo] = OccurrenceNames[Hi];
                    OccurrenceNames[Hi] = TmpString;
                }

                //' Move the bounds in
                if (Lo <= Hi) {
                    Lo = Lo + 1;
                    Hi = Hi - 1;
                }
            }

            // ' Sort from both sides of the switch
            if (Bottom < Hi) {
                QuickSort(ref OccurrenceNames, Bottom, Hi);
            }
            if (Lo < Top) {
                QuickSort(ref OccurrenceNames, Lo, Top);
            }
        }
    }
}
