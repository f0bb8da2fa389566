using System;
using System.Linq;
using Autodesk.UIModel;
using Autodesk.UIModel.Events;
using System.Text.RegularExpressions;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    public class FWxFileDialogSubFilter : UIMSelectorItem
    {
        public FWxFileDialogSubFilter(string subFilterDes, string subFilterExt)
        {
            Text = subFilterDes;
            SubFilterSpec = FileDialogUtil.GetFilterSpec(subFilterExt);
            AutomationIdPrefix = "FileDialog";
        }
        public string[] SubFilterSpec { get; set; }        // extension that will be used to filter the files for each subfiltertype
    }

    class FileDialogFilter : FileDialogDropDownBase
    {
        /// <summary>
        /// Pairs of description and spec separated by '|', for example "Parts|*.ipt|All|*.*".
        /// </summary>
        private string _FilterString; // array of format DesSubfilter1 | Subfilter1|DesSubfilter2| Subfilter2|DesSubfilter3 | Subfilter3 ...... used to create and fill the combo box
        /// <summary>
        /// Last selected filter other than *.*; used when the file extension has to be rewritten
        /// after the user picks *.*.
        /// </summary>
        private string[] _ActivatedFilterSpec = { }; // Filter spec which has been used before to query APP
        
        public FileDialogFilter(FileDialogData data) : base(data)
        {
            CanSwitchViewType = false;
            ViewType = UIMSelectorViewType.Detail;
        }

        public string FilterString
        {
            get
            {
                return _FilterString;
            }
            set
            {
                // Parsing, which clears the items, runs only when the text really changes, so
                // setting it again keeps the selection.
                if (!string.Equals(_FilterString, value))
                {
                    _FilterString = value;
                    _ParseFilterString(_FilterString);
                }
            }
        }

        void _ParseFilterString(string filter)
        {
            Items.Clear();

            // format string is : DesSubFileter | subFilter1 ; subFilter2 | DesSubFilter2 | subFilterspec2
            string parseStr = @"(?<FilterDes>[^|]*)\|(?<FilterExt>[^|]*)\|?";

            Regex re = new Regex(parseStr);
            foreach (Match match in re.Matches(filter))
            {
                if (match != null && !string.IsNullOrEmpty(match.Groups["FilterDes"].Value))
                {
                    // Ids come from the description, so two identical descriptions give duplicate
                    // ids.
                    Items.Add(new FWxFileDialogSubFilter(match.Groups["FilterDes"].Value, match.Groups["FilterExt"].Value) {Id = Id + "_" + match.Groups["FilterDes"].Value });  // which one is shown in the combo box and used to fill the formatstring
                }
            }
        }

        public string[] GetSelectedFilterSpec()
        {
            if (SelectedItem is FWxFileDialogSubFilter selectedFilter)
            {
                return selectedFilter.SubFilterSpec;
            }

            return new string[] { };  // no filter selected. return empty array and let the file processer assume filter is *.*
        }

        protected override void _OnSelectionChanged()
        {
            // if the extension in filename is no longer a subset of current filter spec, update the filename box's value with the first spec
            if (!string.IsNullOrWhiteSpace(Owner.FileNameBox.Value))
            {
                if (FileDialogUtil.HasWildChar(Owner.FileNameBox.Value))
                { // simply clear the wildchar string
                    // A wildcard name such as "*.ipt" belongs to the old filter, so it is cleared
                    // rather than kept.
                    Owner.FileNameBox.Value = string.Empty;
                }
                else if (!Owner.IsOpenFileDialog)
                { // if the filter includes current extension, do nothing; else update the extension by selecting the first filter as the result of current filter
                    string[] filterSpec = GetSelectedFilterSpec();
                    // _ActivatedFilterSpec should alway has value. The specific case to cover is specified spec, in which cas the subset of _ActivatedFilterSpec should be returned
                    Owner.FileNameBox.Value = FileDialogUtil.UpdatePathExtention(Owner.FileNameBox.Value, filterSpec.Any() ? filterSpec[0] : "", _ActivatedFilterSpec);
                }
            }
            
            _SetFileTypeFilterToExplorerBrowser();
            
            // In a save dialog the options depend on the file type, so they are requested again.
            if (!Owner.IsOpenFileDialog)
            {
                Owner.Owner?.GetOptionsDataForUI(0);
            }

            var filterSpecs = GetSelectedFilterSpec();
            if (filterSpecs.Any() && filterSpecs[0].CompareTo("*.*") != 0)
            { // cache the filter if it is not *.*
                _ActivatedFilterSpec = filterSpecs;
            }
        }

        /// <summary>
        /// Seeds the cached spec from the file name when no filter has been selected yet, for
        /// example when the dialog opens on "*.*".
        /// </summary>
        public void EnsureActivatedFilterSpec(string fileName)
        {
            if (_ActivatedFilterSpec == null || !_ActivatedFilterSpec.Any())
            {
                string[] bestMatch = _FindBestMatchedFilterSpec(fileName);
                if (bestMatch != null && bestMatch.Any())
                {
                    _ActivatedFilterSpec = bestMatch;
                }
            }
        }

        private string[] _FindBestMatchedFilterSpec(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName) || FileDialogUtil.HasWildChar(fileName))
            {
                return null;
            }

            foreach (UIMItem item in Items)
            {
                FWxFileDialogSubFilter filter = item as FWxFileDialogSubFilter;
                if (filter == null || filter.SubFilterSpec == null || !filter.SubFilterSpec.Any() || filter.SubFilterSpec[0].CompareTo("*.*") == 0)
                { // we don't want *.*
                    continue;
                }

                if (FileDialogUtil.IsMatchFilterSpecItems(fileName, filter.SubFilterSpec))
                {
                    return filter.SubFilterSpec;
                }
            }

            return null;
        }

        void _SetFileTypeFilterToExplorerBrowser()
        {
            string[] spec = GetSelectedFilterSpec();
            if (spec != null && Owner.ExplorerBrowserHost != null)
            {
                Owner.ExplorerBrowserHost.SetFilterSpec(SelectedIndex, SelectedItem?.Text ?? "", spec);
            }
        }

        public void SetFilterSpec(string[] filterSpec)
        {
            if (filterSpec == null)
            { 
                return;
            }

            // Choosing the filter that is already selected raises no selection change, so the
            // handler is called directly to apply it again.
            if (SelectedItem is FWxFileDialogSubFilter selectedFilter && filterSpec.SequenceEqual(selectedFilter.SubFilterSpec))
            {
                _OnSelectionChanged();
            }
            else
            {
                bool exist = false;
                foreach (UIMItem item in Items)
                {
                    if (item is FWxFileDialogSubFilter filter && filterSpec.SequenceEqual(filter.SubFilterSpec))
                    {
                        SelectedItem = item;
                        exist = true;
                        break;
                    }
                }

                if (!exist)  // if the filter is not found, still apply it
                    Owner.ExplorerBrowserHost?.SetFilterSpec(SelectedIndex, SelectedItem?.Text ?? "", filterSpec);
            }
        }

        public bool IsSupportedByFilter(string stringToMatch)
        {
            foreach (UIMItem item in Items)
            {
                FWxFileDialogSubFilter subFilter = item as FWxFileDialogSubFilter;
                if (subFilter != null &&
                    FileDialogUtil.IsMatchFilterSpecItems(stringToMatch, subFilter.SubFilterSpec))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
