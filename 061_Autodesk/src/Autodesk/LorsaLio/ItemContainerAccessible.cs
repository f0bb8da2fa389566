using System.Collections.Generic;
using System.Windows.Forms;
using UIA = interop.UIAutomationCore;

namespace Autodesk.LorsaLio
{
    /// <summary>
    /// An accessible whose items (the accessibles below it) a client finds by a property value:
    /// UIA's item container pattern.
    /// </summary>
    public class ItemContainerAccessible : UiaAccessibleObjectBase, UIA.IItemContainerProvider
    {
        private const int ItemContainerPatternId = 10019;

        public ItemContainerAccessible(Control owner, UiaAccessibleObjectBase parent)
            : base(owner, parent)
        {
        }

        public override object GetPattern(int patternId)
        {
            return patternId == ItemContainerPatternId ? this : base.GetPattern(patternId);
        }

        public UIA.IRawElementProviderSimple FindItemByProperty(UIA.IRawElementProviderSimple pStartAfter, int propertyId, object Value)
        {
            return SFindItemByProperty(this, pStartAfter, propertyId, Value);
        }

        /// <summary>
        /// The first accessible below the container, in depth-first order after pStartAfter (null: from
        /// the first), whose property equals the value; property 0 matches any item.
        /// </summary>
        public static UIA.IRawElementProviderSimple SFindItemByProperty(UiaAccessibleObjectBase container, UIA.IRawElementProviderSimple pStartAfter, int propertyId, object value)
        {
            bool started = pStartAfter == null;
            foreach (UiaAccessibleObjectBase item in _Descendants(container))
            {
                UIA.IRawElementProviderSimple provider = ElementProxy.StaticWrap(item);
                if (!started)
                {
                    started = provider == pStartAfter;
                }
                else if (propertyId == 0 || Equals(provider.GetPropertyValue(propertyId), value))
                {
                    return provider;
                }
            }
            return null;
        }

        private static IEnumerable<UiaAccessibleObjectBase> _Descendants(UiaAccessibleObjectBase accessible)
        {
            if (accessible.Children == null)
            {
                yield break;
            }
            foreach (UiaAccessibleObjectBase child in accessible.Children.ToArray())
            {
                yield return child;
                foreach (UiaAccessibleObjectBase grandChild in _Descendants(child))
                {
                    yield return grandChild;
                }
            }
        }
    }
}
