using System.Windows.Forms;
using UIA = interop.UIAutomationCore;

namespace Autodesk.LorsaLio
{
    /// <summary>
    /// A button: UIA's invoke pattern clicks it.
    /// </summary>
    public class ButtonAccessible : UiaAccessibleObjectBase, UIA.IInvokeProvider
    {
        private const int InvokePatternId = 10000;

        public ButtonAccessible(Control owner, UiaAccessibleObjectBase parent)
            : base(owner, parent)
        {
        }

        public override object GetPattern(int patternId)
        {
            return patternId == InvokePatternId ? this : base.GetPattern(patternId);
        }

        public virtual void Invoke()
        {
            if (Owner is IButtonControl button)
            {
                button.PerformClick();
            }
        }
    }
}
