using System.Windows.Forms;
using UIA = interop.UIAutomationCore;

namespace Autodesk.LorsaLio
{
    /// <summary>
    /// An item of a SelectionAccessible: UIA's selection item pattern. A subclass selects its control.
    /// </summary>
    public class SelectionItemAccessible : UiaAccessibleObjectBase, UIA.ISelectionItemProvider
    {
        private const int SelectionItemPatternId = 10010;

        public SelectionItemAccessible(Control owner, UiaAccessibleObjectBase parent)
            : base(owner, parent)
        {
        }

        public override object GetPattern(int patternId)
        {
            return patternId == SelectionItemPatternId ? this : base.GetPattern(patternId);
        }

        public virtual void Select()
        {
            (Parent as SelectionAccessible)?.OnSelectionChanged(this);
        }

        public virtual void AddToSelection()
        {
            Select();
        }

        public virtual void RemoveFromSelection()
        {
        }

        public virtual int IsSelected
        {
            get { return Parent is SelectionAccessible container && container.SelectedItems.Contains(this) ? 1 : 0; }
        }

        public UIA.IRawElementProviderSimple SelectionContainer
        {
            get { return Parent == null ? null : ElementProxy.StaticWrap(Parent); }
        }
    }
}
