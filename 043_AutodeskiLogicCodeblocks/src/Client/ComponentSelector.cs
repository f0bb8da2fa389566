using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.Core;
using IF = Inventor;
using iLogic;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;

namespace Autodesk.iLogic.Codeblocks.Client
{
    // This class implements Inventor select and preselect of components for the Occurrence-of-component parameter.
    internal class ComponentSelector
    {
        private IF.Application _invApp;
        private IF.InteractionEvents _interactionEvents;
        private IF.SelectEvents _selectEvents;
        /// <summary>
        /// Counts every occurrence seen in OnSelect since construction. MatchesInitialObject only
        /// considers the first two.
        /// </summary>
        private int _selectCount;

        string[] _initialObject;

        // The initial object translated to Inventor occurrence.
        private IF.ComponentOccurrence _resolvedInitialObject;

        // Timer to track mouse activity to determine when mouse moves over a view.
        System.Windows.Forms.Timer _mouseTrackingTimer;

        const int MOUSE_TRACKING_INTERVAL_MS = 100;

        // Flag used to track if we are in a code block where Inventor fires an "unselect" event for an already unselected item.
        // This happens when clicking with mouse button 1 inside a view after having MMB-pressed zoomed.
        bool _inOurUnSelect;

        // Flag indicating if we are in a view where we have applied a select filter.
        private bool _inViewport;

        // RAII for AddSelectionFilter on enter-viewport and ClearSelectionFilter on leave.
        private void EnsureEnterViewport()
        {
            // Filters are added only on entry, so repeated timer ticks over the same viewport
            // never stack them.
            if (!_inViewport)
            {
                _inViewport = true;
                _selectEvents.AddSelectionFilter(IF.SelectionFilterEnum.kAssemblyFilter);
                _selectEvents.AddSelectionFilter(IF.SelectionFilterEnum.kPartFilter);
            }
        }

        private void EnsureExitViewport()
        {
            if(_inViewport)
            {
                _inViewport = false;
                // One call removes both the assembly and the part filter.
                _selectEvents.ClearSelectionFilter();
            }
        }

        internal ComponentSelector(IF.Application app, string[] initialObject)
        {
            _invApp = app;
            _initialObject = initialObject;
        }

        /// <summary>
        /// Starts the host's selection of components: the initial object, when found, stands selected, the
        /// select events go to this selector, and a timer follows the mouse to filter for components over a view.
        /// </summary>
        internal void StartSelection()
        {
            _interactionEvents = _invApp.CommandManager.CreateInteractionEvents();
            _selectEvents = _interactionEvents.SelectEvents;
            _selectEvents.OnPreSelect += OnPreSelect;
            _selectEvents.OnSelect += OnSelect;
            _selectEvents.OnUnSelect += OnUnSelect;
            _interactionEvents.OnTerminate += OnTerminate;
            _interactionEvents.Start();

            _resolvedInitialObject = GetInitialObject(_initialObject);
            if (_resolvedInitialObject != null)
            {
                _selectEvents.AddToSelectedEntities(_resolvedInitialObject);
            }

            _mouseTrackingTimer = new System.Windows.Forms.Timer { Interval = MOUSE_TRACKING_INTERVAL_MS };
            _mouseTrackingTimer.Tick += OnMouseTrackingTimerTick;
            _mouseTrackingTimer.Start();
        }

        /// <summary>
        /// Ends the selection that the page ended: no more select events reach the page, and ending the
        /// interaction does not tell the page again.
        /// </summary>
        internal void EndSelection()
        {
            if (_mouseTrackingTimer != null)
            {
                _mouseTrackingTimer.Stop();
                _mouseTrackingTimer.Dispose();
                _mouseTrackingTimer = null;
            }
            if (_selectEvents != null)
            {
                EnsureExitViewport();
                _selectEvents.OnPreSelect -= OnPreSelect;
                _selectEvents.OnSelect -= OnSelect;
                _selectEvents.OnUnSelect -= OnUnSelect;
                _selectEvents = null;
            }
            if (_interactionEvents != null)
            {
                _interactionEvents.OnTerminate -= OnTerminate;
                _interactionEvents.Stop();
                _interactionEvents = null;
            }
        }

        // Inventor preselect event, fired when upon mouse hovering. 
        private void OnPreSelect(ref object PreSelectEntity, out bool DoHighlight, ref IF.ObjectCollection MorePreSelectEntities, IF.SelectionDeviceEnum SelectionDevice, IF.Point ModelPosition, IF.Point2d ViewPosition, IF.View View)
        {
            // Determine from preselect if something can be selected, even if it is not selectable by the filter (like an iPart).
            if (PreSelectEntity is IF.ComponentOccurrence)
            {
                DoHighlight = true;
            }
            else if(PreSelectEntity is IF.ComponentOccurrenceProxy)
            {
                DoHighlight = true;
            }
            else
            {
                DoHighlight = false;
            }
        }

        // Inventor select event, fired when left-mouse-button used.
        private void OnSelect(IF.ObjectsEnumerator justSelectedEntities, IF.SelectionDeviceEnum SelectionDevice, IF.Point ModelPosition, IF.Point2d ViewPosition, IF.View View)
        {
            // Every occurrence in the batch raises _selectCount, including one that matches the
            // initial object. A match is not sent back to the panel.
            foreach(var item in justSelectedEntities)
            {
                if(item is IF.ComponentOccurrence compOcc)
                {
                    _selectCount++;
                    if(!MatchesInitialObject(compOcc))
                    {
                        // Send to panel.
                        SendSelectedComponent(compOcc);
                    }
                }
            }

            // Select events for items it's not fully captured with filters.
            // Such can be Sketches and iParts.
            _inOurUnSelect = true;
            // Everything except plain occurrences is removed from the selection afterwards. The
            // flag stops OnUnSelect from reporting these removals as an empty selection, and
            // finally resets it even if a call throws.
            try
            {
                var selectedOccurrences = new HashSet<object>();

                foreach (var item in justSelectedEntities)
                {
                    if (item is IF.ComponentOccurrence)
                    {
                        selectedOccurrences.Add(item);
                    }
                }

                // Items are collected first and removed afterwards, so SelectedEntities is not
                // changed while it is being enumerated.
                var itemsToDeselect = new List<object>();
                foreach (var item in _selectEvents.SelectedEntities)
                {
                    if (!selectedOccurrences.Contains(item))
                    {
                        itemsToDeselect.Add(item);
                    }
                }

                foreach (var item in itemsToDeselect)
                {
                    _selectEvents.RemoveFromSelectedEntities(item);
                }
            }
            finally
            {
                _inOurUnSelect = false;
            }
        }

        // Inventor unselect event, fired when right-mouse-button over something or when click on the component that was already selected.
        private void OnUnSelect(IF.ObjectsEnumerator justSelectedEntities, IF.SelectionDeviceEnum SelectionDevice, IF.Point ModelPosition, IF.Point2d ViewPosition, IF.View View)
        {
            // Ignores unselects caused by the cleanup in OnSelect.
            if (_inOurUnSelect)
                return;

            // The "justSelectedEntities" can be empty when doing a view select.
            if (_selectEvents.SelectedEntities.Count == 0)
            {
                // Empty.
                SendSelectedComponent(null);
            }
        }

        // Check if selected and initial object match.
        private bool MatchesInitialObject(IF.ComponentOccurrence compOcc)
        {
            // Only the first two picks can match the initial object. From the third pick on, every
            // selection is sent.
            if (_resolvedInitialObject == null || _selectCount > 2)
            {
                return false;
            }

            // Different active and edit documents mean an in-place edit is in progress.
            bool inEditObj = (_invApp.ActiveDocument != _invApp.ActiveEditDocument); // an edited model.
            var initialPathList = GetOccurrencePathList(_resolvedInitialObject);
            var selPathList = GetOccurrencePathList(compOcc);

            if (initialPathList.Count > 1 && _selectCount == 1 && !inEditObj)
            {
                // When doing a in-place edit on a sub-assembly document, one assembly-level is lost when using the resolved (proxy) initial object.
                return selPathList.Count == 1 && initialPathList[0] == selPathList[0];
            }

            // Otherwise the full name paths must be equal, and the allowed pick count depends on
            // the case: 1 for a top-level path, 2 for a nested one, 1 during in-place edit.
            return  ((initialPathList.Count == 1 && _selectCount == 1) || (initialPathList.Count > 1 && _selectCount == 2) || (inEditObj && _selectCount == 1)) && 
                    initialPathList.SequenceEqual(selPathList);
        }

        // Send to panel.
        private void SendSelectedComponent(IF.ComponentOccurrence compOcc)
        {
            // An empty string, rather than JSON, tells the web app the selection was cleared.
            var selectedComp = "";
            if(compOcc != null)
            {
                // A JSON array of occurrence names, e.g. ["SubA:1","Part:1"].
                selectedComp = JsonConvert.SerializeObject(GetOccurrencePathListInContext(compOcc).ToArray());
            }
            CodeblocksWebView.Instance.GetHostObject().CallSetSelectedComponent(selectedComp);
        }

        // Inventor Terminate event, fired when user pressed ESC to stop selecting.
        private void OnTerminate()
        {
            CodeblocksWebView.Instance.GetHostObject().CallEndSelectionByHost();
        }

        /// <summary>
        /// Returns null when there is no edit document, when it is not an assembly, or when the
        /// lookup throws, in which case the error is only traced.
        /// </summary>
        private IF.ComponentOccurrence GetInitialObject(string[] initialPathList)
        {
            if (_invApp.ActiveEditDocument == null)
            {
                return null;
            }

            if(!(_invApp.ActiveEditDocument is IF.AssemblyDocument assyDoc))
            {
                return null;
            }
            try
            {
                // Get component definition.
                IF.ComponentOccurrence initialObject;
                IF.Document definitionDoc;
                initialObject = CadAssemblyUtil.FindComponentOccurrenceByPath(assyDoc.ComponentDefinition, initialPathList, new MatchComponentNameSimple(), true, out definitionDoc);

                if(_invApp.ActiveDocument != _invApp.ActiveEditDocument)
                {
                    // Editing an assembly in place, need proxy for initial object to be able to select others.
                    var activeCompOcc = iLogicAddInConnector.GetActiveComponentOccurrence();

                    // Get proxy for initial object.
                    if(activeCompOcc != null)
                    {
                        activeCompOcc.CreateGeometryProxy(initialObject, out object proxy);
                        // A proxy of any other type leaves initialObject null.
                        initialObject = proxy as IF.ComponentOccurrence;
                    }
                }

                return initialObject;
            }
            catch(Exception e)
            {
                Trace.WriteLine("Error getting initial component: " + e.Message);
            }

            return null;
        }

        private static List<string> GetOccurrencePathList(IF.ComponentOccurrence compOcc)
        {
            var pathList = new List<string>();
            foreach (IF.ComponentOccurrence item in compOcc.OccurrencePath)
            {
                pathList.Add(item.Name);
            }
            return pathList;
        }

        // When document in-place edit on a sub-assembly, cut off outer levels.
        private List<string> GetOccurrencePathListInContext(IF.ComponentOccurrence compOcc)
        {
            if (_invApp.ActiveDocument == _invApp.ActiveEditDocument)
            {
                return GetOccurrencePathList(compOcc);
            }

            var pathList = new List<string>();
            // The level whose definition is the edited document is dropped, along with every level
            // above it. For example, [SubA:1, Part:1] while editing SubA gives [Part:1]. If the
            // edited document never appears in the path, the result is empty.
            bool pastFirstLevel = false;
            foreach (IF.ComponentOccurrence item in compOcc.OccurrencePath)
            {
                if(pastFirstLevel)
                {
                    pathList.Add(item.Name);
                }
                else if(item.Definition.Document as IF.Document == _invApp.ActiveEditDocument)
                {
                    pastFirstLevel = true;
                }
            }
            return pathList;
        }
        /// <summary>
        /// Filter state changes only when a window is found under the cursor. Otherwise the
        /// previous state is kept.
        /// </summary>
        private void OnMouseTrackingTimerTick(object sender, EventArgs e)
        {
            // Check which window is under the cursor.
            POINT cursorPos;
            if (GetCursorPos(out cursorPos))
            {
                IntPtr hWnd = WindowFromPoint(cursorPos);
                if (hWnd != IntPtr.Zero)
                {
                    // Check if this is an Inventor viewport window by looking at the class name.
                    var className = new System.Text.StringBuilder(256);
                    // GetClassName returns 0 on failure, and the empty name that results is
                    // treated as "not a viewport".
                    string windowClass = GetClassName(hWnd, className, className.Capacity) != 0 ? className.ToString() : "";

                    // Inventor viewport windows have class names starting with "Afx" and containing "View".
                    if (windowClass.StartsWith("Afx") && windowClass.Contains("View"))
                    {
                        EnsureEnterViewport();
                    }
                    else
                    {
                        EnsureExitViewport();
                    }
                }
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetCursorPos(out POINT lpPoint);

        [DllImport("user32.dll")]
        private static extern IntPtr WindowFromPoint(POINT pt);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetClassName(IntPtr hWnd, System.Text.StringBuilder lpClassName, int nMaxCount);
    }
}
