/*
 * Exposes a tree list to UI Automation through a Value pattern. Its SetValue parses a
 * colon-separated command and applies it to the owning GBTreeList as either a cell edit or a node
 * change. Reading the value is not supported.
 */
using System.Windows.Forms;
using DallaNo;
using UIA = interop.UIAutomationCore;
using Autodesk.InventorBuilder;

namespace Autodesk.LorsaLio
{
    public class GBTreeListAccessibleObject : UiaAccessibleObjectBase, UIA.IValueProvider
    {
        // UI Automation identifier of the Value pattern
        private const int ValuePatternId = 10002;

        /// <summary>
        /// Create a new instance of <c>GBTreeListAccessibleObject</c>
        /// </summary>
        /// <param name="owner">The Windows Forms control that is associated
        /// with this <c>AccessibleObject</c></param>
        public GBTreeListAccessibleObject(Control owner)
            : base(owner)
        { }

        protected override string GetAutomationIdCore()
        {
            return base.Owner.Name;
        }

        /// <summary>
        /// Answers the Value pattern id with this object so clients reach SetValue; other ids go to
        /// the base lookup.
        /// </summary>
        public override object GetPattern(int patternId)
        {
            if (patternId == ValuePatternId)
            {
                return this;
            }

            return base.GetPattern(patternId);
        }

        // see https://msdn.microsoft.com/en-us/library/system.windows.automation.valuepattern(v=vs.100).aspx
        void UIA.IValueProvider.SetValue(string val)
        {
            // Input must split into exactly three colon-separated parts, command:value:row,column,
            // so the value itself cannot contain a colon. For example, "CellValueChanged:42:3,1"
            // gives cmd "CellValueChanged", value "42", row 3 and column 1.
            string[] delimiters = { ":" };
            string[] sarrayof_strings = val.Split(delimiters, 100, System.StringSplitOptions.None);
            if (sarrayof_strings.Length != 3)
            {
                // invalid argument
                throw new System.ArgumentException("wrong arguements");
            }
            else
            {
                string cmd = sarrayof_strings[0];
                string value = sarrayof_strings[1];
                string pathstr = sarrayof_strings[2];
                string[] delimiters2 = { "," };
                // Row and column are both parsed, even for NodeChanged. A missing comma or a
                // non-numeric part makes the indexing or int.Parse throw before any command runs.
                string[] rc = pathstr.Split( delimiters2, 3, System.StringSplitOptions.None );
                int r = int.Parse( rc[0] );
                int c = int.Parse( rc[1] );
                // Commands match by substring in this order. Any cmd containing CellValueChanging
                // or CellValueChanged edits a cell, and one containing NodeChanged passes only the
                // row. The cast throws if the owner is not a GBTreeList.
                if( cmd.Contains( "CellValueChanging" ) || cmd.Contains( "CellValueChanged" ) )
                {
                    ((GBTreeList)base.Owner).AutomationSetCellValue( r, c, value );
                }
                else if( cmd.Contains( "NodeChanged" ) )
                {
                    ((GBTreeList)base.Owner).AutomationSetNodeChangeType( r, value );
                }
                else
                {
                    throw new System.ArgumentException("invalid commad");
                }
            }
            
        }

        /// <summary>
        /// Returns 0 so clients treat the value as writable.
        /// </summary>
        int UIA.IValueProvider.IsReadOnly
        {
            get
            {
                return 0; // false;
            }
        }

        string UIA.IValueProvider.Value
        {
            get
            {
                throw new System.NotSupportedException();
            }
        }
    }
}
