/*
 * Models a collapsible container whose expanded state is reported to change listeners and saved
 * and restored through a persist depot. States are remembered by default. The state is written as
 * the bool's text and read back with bool.Parse.
 */
using Autodesk.UIModel.Preset;
using Autodesk.UIModel.Util;
using System.Windows.Markup;

#pragma warning disable UNT0008
namespace Autodesk.UIModel
{
    [Class(Name = "UIMExpander")]
    [ContentProperty("Items")]
    public class UIMExpander : UIMComplexItem
    {
        public override bool RememberStates { get; set; } = true;

        public const string IsExpandedPropertyName = "IsExpanded";

        /// <summary>
        /// New expanders start expanded.
        /// </summary>
        private bool _IsExpanded = true;

        public UIMExpander()
            : base()
        {
            Template = UITemplate.ExpanderToggleRight;
        }
        
        public bool IsExpanded
        {
            get
            {
                return _IsExpanded;
            }
            set
            {
                if (_IsExpanded != value)
                {
                    _IsExpanded = value;
                    // Each real change is recorded for the owning panel before listeners are
                    // notified, including changes restored from saved state.
                    ADPUtil.PP_RecordExpander(CmdPanel.FindByItem(this), this);
                    _NotifyPropertyChanged(IsExpandedPropertyName);
                }
            }
        }

        public override void GetUIStates(IPersistDepot depot)
        {
            // Stored as "True" or "False".
            depot.SetProperty(IsExpandedPropertyName, this.IsExpanded.ToString());
        }

        public override void SetUIStates(IPersistDepot depot)
        {
            // A missing or unparsable value makes bool.Parse throw; the catch keeps the current
            // state.
            string BoolValue = depot.GetProperty(IsExpandedPropertyName);
            try
            {
                // This should be enough for either state file v1 or v2
                this.IsExpanded = bool.Parse(BoolValue);
            }
            catch
            {
                // Ignore the parsing error
            }
        }
    }
}
