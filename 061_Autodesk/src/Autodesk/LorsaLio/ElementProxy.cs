/*
 * Exposes a UiaAccessibleObjectBase tree to UI Automation as a fragment provider. StaticWrap gives
 * each accessible object one proxy at a time and caches it in the object's weak reference.
 * Property requests are switched on UIA property id and forwarded to the object's getters, and
 * navigation walks the object's Parent and Children lists. Point and focus queries call the
 * object's hit-test and focus search and wrap the node they return. Bounds, focus and the host
 * provider come from the object's owning Control.
 */
using System;
using UIA = interop.UIAutomationCore;

namespace Autodesk.LorsaLio
{
    public sealed class ElementProxy : UIA.IRawElementProviderSimple,
                        UIA.IRawElementProviderFragment,
                        UIA.IRawElementProviderFragmentRoot
    {
        internal UiaAccessibleObjectBase UiaAccessibleObject { get; set; }

        public ElementProxy(UiaAccessibleObjectBase accessibleObject)
        {
            UiaAccessibleObject = accessibleObject;
        }

        /// <summary>
        /// Returns the proxy still held by the object's weak reference, so repeated wraps of one
        /// node yield the same proxy. Otherwise it makes a new proxy and stores it. Because the
        /// reference is weak, the node does not keep its proxy from being collected.
        /// </summary>
        public static ElementProxy StaticWrap(UiaAccessibleObjectBase accessibleObject)
        {
            ElementProxy ep = null;
            if (accessibleObject == null)
            {
                throw new ArgumentNullException("accessibleObject");
            }

            if (accessibleObject.ElementProxyWeakReference != null)
            {
                ep = accessibleObject.ElementProxyWeakReference.Target as ElementProxy;
            }

            if (ep == null)
            {
                ep = new ElementProxy(accessibleObject);
                accessibleObject.ElementProxyWeakReference = new WeakReference(ep);
            }

            return ep;
        }

        #region IRawElementProviderSimple Members
        /// <summary>
        /// Pattern support is left entirely to the node's GetPattern; the base class returns null,
        /// meaning no patterns.
        /// </summary>
        object UIA.IRawElementProviderSimple.GetPatternProvider(
            int patternId)
        {
            return UiaAccessibleObject.GetPattern(patternId);
        }

        /// <summary>
        /// Getter results are returned boxed, bools included. Any id not listed returns null, which
        /// UIA takes as no value from this provider for that property.
        /// </summary>
        object UIA.IRawElementProviderSimple.GetPropertyValue(
            int propertyId)
        {
            switch (propertyId)
            {
                case 30011:    // automation id
                    return UiaAccessibleObject.AutomationId;  
                case 30012:       // Win32 Classname
                    return UiaAccessibleObject.ClassName;
                case 30005:            // UIA Name
                    return UiaAccessibleObject.Name;
                case 30003:
                    return UiaAccessibleObject.ControlType;
                case 30008: // Whether the element has keyboard focus
                    return UiaAccessibleObject.HasKeyboardFocus;
                case 30010:       // Whether the element is enabled
                    return UiaAccessibleObject.IsEnabled;
                case 30024:
                    // We will return a string of "WinForm", WPF will return "WPF", QT will return "Qt", and native Cpp control will return "Win32"
                    return UiaAccessibleObject.FrameworkId;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Declares a server-side provider whose calls UIA makes under COM threading rules.
        /// </summary>
        UIA.ProviderOptions UIA.IRawElementProviderSimple.ProviderOptions
        {
            get
            {
                return (UIA.ProviderOptions.ProviderOptions_UseComThreading |
                    UIA.ProviderOptions.ProviderOptions_ServerSideProvider);
            }
        }

        /// <summary>
        /// A node with an owning Control uses the host provider of that control's window, which
        /// supplies window-level properties; a node without an owner returns this proxy itself.
        /// </summary>
        UIA.IRawElementProviderSimple UIA.IRawElementProviderSimple.HostRawElementProvider
        {
            get
            {
                if (UiaAccessibleObject.Owner != null)                
                    return UiaCoreProviderApi.UiaHostProviderFromHwnd(UiaAccessibleObject.Owner.Handle);
                else
                    return this;
            }
        }

        #endregion

        #region IRawElementProviderFragment interface
        /// <summary>
        /// Unsupported directions and missing neighbours fall through to the null at the end.
        /// </summary>
        public UIA.IRawElementProviderFragment Navigate(UIA.NavigateDirection direction)
        {
            switch (direction)
            {
                case UIA.NavigateDirection.NavigateDirection_Parent:
                    if (UiaAccessibleObject.Parent != null)
                    {
                        return ElementProxy.StaticWrap(UiaAccessibleObject.Parent);
                    }
                    break;
                case UIA.NavigateDirection.NavigateDirection_NextSibling:
                    if (UiaAccessibleObject.Parent != null)
                    {
                        // Sibling steps look up this node's index in the parent's list. Example:
                        // with 3 children, index 2 has no next sibling (2 < 2 fails) and index 0
                        // has no previous one (0 < 0 fails). A node no longer in the list gets -1
                        // and finds neither.
                        int currIndex = UiaAccessibleObject.Parent.Children.IndexOf(UiaAccessibleObject);
                        if (-1 < currIndex && currIndex < UiaAccessibleObject.Parent.Children.Count - 1)
                        {
                            return ElementProxy.StaticWrap(UiaAccessibleObject.Parent.Children[(currIndex + 1)]);
                        }
                    }
                    break;
                case UIA.NavigateDirection.NavigateDirection_PreviousSibling:
                    if (UiaAccessibleObject.Parent != null)
                    {
                        int currIndex = UiaAccessibleObject.Parent.Children.IndexOf(UiaAccessibleObject);
                        if (0 < currIndex && currIndex < UiaAccessibleObject.Parent.Children.Count)
                        {
                            return ElementProxy.StaticWrap(UiaAccessibleObject.Parent.Children[currIndex - 1]);
                        }
                    }
                    break;
                case UIA.NavigateDirection.NavigateDirection_FirstChild:
                    // First and last child are taken from the list whenever it exists;
                    // _DeepClearChildren sets it back to null when a subtree is cleared.
                    if (UiaAccessibleObject.Children != null)
                    {
                        return ElementProxy.StaticWrap(UiaAccessibleObject.Children[0]);
                    }
                    break;
                case UIA.NavigateDirection.NavigateDirection_LastChild:
                    if (UiaAccessibleObject.Children != null)
                    {
                        return ElementProxy.StaticWrap(UiaAccessibleObject.Children[(UiaAccessibleObject.Children.Count - 1)]);
                    }
                    break;
            }

            return null;
        }

        public Array GetRuntimeId()
        {
            // A null runtime id leaves UIA to derive identity from the host window provider; that
            // holds only for the window-hosted root, so every other node appends its own id.
            if (UiaAccessibleObject.Parent == null && UiaAccessibleObject.Owner != null)
            {
                return null;
            }
            // The leading 3 equals UiaCoreProviderApi.AppendRuntimeId. The second part is
            // RuntimeHelpers.GetHashCode, an identity hash that ignores any Equals/GetHashCode
            // override, so it stays fixed for the node's lifetime.
            return new int[] { 3, System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(UiaAccessibleObject) };
        }

        /// <summary>
        /// Screen rectangle from the node's GetRect; owner-less nodes report the empty rectangle at
        /// -1,-1.
        /// </summary>
        public UIA.UiaRect get_BoundingRectangle()
        {
            return UiaAccessibleObject.GetRect();
        }

        public Array GetEmbeddedFragmentRoots()
        {
            return null;
        }

        /// <summary>
        /// Focuses the owning control, so every node sharing one owner moves focus to the same
        /// control; nodes without an owner do nothing.
        /// </summary>
        public void SetFocus()
        {
            if (UiaAccessibleObject.Owner != null)
            {
                UiaAccessibleObject.Owner.Focus();
            }
        }

        public UIA.IRawElementProviderFragmentRoot FragmentRoot
        {
            get
            {
                throw new NotSupportedException();
            }
        }
        #endregion

        #region IRawElementProviderFragmentRoot Members

        /// <summary>
        /// Delegates to the node's depth-first hit test and wraps the deepest matching node, or
        /// returns null when the point lies outside this subtree.
        /// </summary>
        public UIA.IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
        {
            if (UiaAccessibleObject != null)
            {
                UiaAccessibleObjectBase accObj = UiaAccessibleObject.AccessibleObjectFromPoint(x, y);
                if (accObj != null)
                {
                    return ElementProxy.StaticWrap(accObj);
                }
            }
            return null;
        }

        /// <summary>
        /// Wraps the first focused node found in this node's subtree, or returns null when none has
        /// focus.
        /// </summary>
        public UIA.IRawElementProviderFragment GetFocus()
        {
            if (UiaAccessibleObject != null)
            {
                UiaAccessibleObjectBase accObj = UiaAccessibleObject.AccessibleObjectFromFocus();
                if (accObj != null)
                {
                    return ElementProxy.StaticWrap(accObj);
                }
            }
            return null;
        }

        #endregion
    }
}
