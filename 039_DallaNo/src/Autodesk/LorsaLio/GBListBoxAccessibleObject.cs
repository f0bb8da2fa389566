/*
 * Exposes a list box to UI Automation with a write-only Value pattern that passes text commands on
 * to the owning control.
 */
using System.Windows.Forms;
using DallaNo;
using UIA = interop.UIAutomationCore;
using Autodesk.InventorBuilder;
namespace Autodesk.LorsaLio
{
    public class GBListBoxAccessibleObject : UiaAccessibleObjectBase, UIA.IValueProvider
    {
        // UI Automation identifier of the Value pattern
        private const int ValuePatternId = 10002;

        /// <summary>
        /// Create a new instance of <c>GBListBoxAccessibleObject</c>
        /// </summary>
        /// <param name="owner">The Windows Forms control that is associated
        /// with this <c>AccessibleObject</c></param>
        public GBListBoxAccessibleObject(Control owner)
            : base(owner)
        { }

        /// <summary>
        /// Answers the Value pattern id with this object, so automation clients reach the
        /// IValueProvider members below; any other pattern goes to the base lookup.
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
            // Input must contain exactly one colon, and only the text after it is used: "a:b"
            // splits into two parts and passes "b", while "a" is never read.
            string[] delimiters = { ":" };
            string[] sarrayof_strings = val.Split(delimiters, 100, System.StringSplitOptions.None);

            GBTreeListCustomizationListBox paraLB = base.Owner as GBTreeListCustomizationListBox;
            // When the owner is not a GBTreeListCustomizationListBox, the input is neither checked
            // nor acted on and the call returns quietly.
            if (paraLB != null)
            {
                if (sarrayof_strings.Length !=2)
                {
                    // invalid argument
                    throw new System.ArgumentException("wrong arguements");
                }
                paraLB.AutomationDoShowItem(sarrayof_strings[1]);
            }
        }

        int UIA.IValueProvider.IsReadOnly
        {
            get
            {
                return 0; // false;
            }
        }

        /// <summary>
        /// An unnamed owner gets its runtime type's full name plus "AutomationId", so the id is
        /// never empty.
        /// </summary>
        protected override string GetAutomationIdCore()
        {
            if( string.IsNullOrEmpty( base.Owner.Name ) )
            {
                return base.Owner.GetType().ToString() + "AutomationId";
            }
            return base.AutomationId;
        }
        /// <summary>
        /// Reading the value always throws; only writes through SetValue are supported.
        /// </summary>
        string UIA.IValueProvider.Value
        {
            get
            {
                throw new System.NotSupportedException();
            }
        }
    }

}
