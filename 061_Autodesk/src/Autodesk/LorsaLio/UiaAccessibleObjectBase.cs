/*
 * Models one node of an accessibility tree built on WinForms controls, as the data source behind
 * ElementProxy. A node may wrap an owning Control, from which it derives name, class, control
 * type, enabled and focus state, and a screen rectangle. At construction it may also register
 * itself in a parent's Children list. Automation ids are built from the control's type and name
 * and prefixed with the parent's id, and point and focus lookups search children depth first
 * before testing the node itself. When the owner is disposed, the node unhooks from its parent and
 * recursively detaches and clears its subtree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using UIA = interop.UIAutomationCore;

namespace Autodesk.LorsaLio
{
    public class UiaAccessibleObjectBase
    {
        /// <summary>
        /// Captured from the owner in Initialize and later passed to UiaObjectAccessor.Detach when
        /// the subtree is cleared.
        /// </summary>
        internal IntPtr OwnerHandle { get; set; } = IntPtr.Zero;

        public UiaAccessibleObjectBase(Control ownerControl)
        {
            Initialize(ownerControl, null);
        }

        public UiaAccessibleObjectBase(Control ownerControl, UiaAccessibleObjectBase parent)
        {
            Initialize(ownerControl, parent);
        }

        /// <summary>
        /// Reading owner.Handle creates the control's window handle if it does not exist yet. The
        /// Disposed hook ties the node's place in the tree to the control's lifetime. Adding to the
        /// parent here, before any id is built, is what lets GetControlId find this node's index.
        /// </summary>
        private void Initialize(Control owner, UiaAccessibleObjectBase parent = null)
        {
            if (owner != null)
            {
                Owner = owner;
                OwnerHandle = owner.Handle;
                owner.Disposed += RemoveAccessible;
            }

            if (parent != null)
            {
                Parent = parent;
                Parent.AddChild(this);
            }
        }

        public Control Owner { get; private set; }

        public UiaAccessibleObjectBase Parent { get; private set; }

        public List<UiaAccessibleObjectBase> Children { get; private set; }

        /// <summary>
        /// Set-once: assignments are ignored after a non-null value is stored, though null may
        /// still be assigned while it is empty.
        /// </summary>
        public virtual object VirtualItem
        {
            get
            {
                return _virtualItem;
            }

            set
            {
                if (_virtualItem == null)
                {
                    _virtualItem = value;
                }
            }
        }

        /// <summary>
        /// 0 both for a node that never had children and for one whose list was cleared to null.
        /// </summary>
        public int ChildrenCount
        {
            get
            {
                return ((Children == null) ? 0 : Children.Count);
            }
        }

        private object _virtualItem = null;

        private string _automationId;

        /// <summary>
        /// Used by ElementProxy.StaticWrap; a reference whose target is not an ElementProxy,
        /// including one already collected, is ignored.
        /// </summary>
        internal WeakReference ElementProxyWeakReference
        {
            get
            {
                return _elementProxyWeakReference;
            }

            set
            {
                if (value.Target is ElementProxy)
                {
                    _elementProxyWeakReference = value;
                }
            }
        }

        private WeakReference _elementProxyWeakReference = null;

        #region UIA Properties

        /// <summary>
        /// Cached once computed, so later changes to the control's name or its index are not
        /// reflected; an empty result is recomputed on every read.
        /// </summary>
        public string AutomationId
        {
            get
            {
                if (string.IsNullOrEmpty(_automationId))
                {
                    _automationId = GetAutomationIdCore();
                }
                return _automationId;
            }
        }

        public string ClassName
        {
            get
            {
                return GetClassNameCore();
            }
        }

        public string Name
        {
            get
            {
                return GetNameCore();
            }
        }

        public object ControlType
        {
            get
            {
                return GetControlTypeCore();
            }
        }

        public bool HasKeyboardFocus
        {
            get
            {
                // Control.Focused is true only for the control itself, not when one of its child
                // controls has focus.
                return (Owner == null) ? false : Owner.Focused;
            }
        }

        public bool IsEnabled
        {
            get { return IsEnableCore(); }
        }

        public string FrameworkId
        {
            // We will return a string of "WinForm", WPF will return "WPF", QT will return "Qt", and native Cpp control will return "Win32"
            get { return "WinForm"; }
        }

        #endregion

        /// <summary>
        /// Override to return a pattern provider object for patternId; the base supports none.
        /// </summary>
        public virtual object GetPattern(int patternId)
        {
            return null;
        }

        /// <summary>
        /// Returns screen coordinates. Location is relative to the parent's client area, so it is
        /// converted with Parent.PointToScreen; a control without a parent, such as a top-level
        /// form, already has a screen Location. Without an owner the rectangle is left -1, top -1
        /// with zero size.
        /// </summary>
        public virtual UIA.UiaRect GetRect()
        {
            if (Owner == null)
            {
                return new UIA.UiaRect() { left = -1, top = -1, width = 0, height = 0 };
            }

            Point ptStart = Owner.Location;
            if (Owner.Parent != null)
            {
                ptStart = Owner.Parent.PointToScreen(ptStart);
            }

            return new UIA.UiaRect()
            {
                left = ptStart.X,
                top = ptStart.Y,
                width = Owner.Width,
                height = Owner.Height
            };
        }

        /// <summary>
        /// Creates the list on first use and appends without checking for duplicates.
        /// </summary>
        public void AddChild(UiaAccessibleObjectBase child)
        {
            if (Children == null)
            {
                Children = new System.Collections.Generic.List<UiaAccessibleObjectBase>();
            }
            Children.Add(child);
        }

        protected virtual bool IsEnableCore()
        {
            // Owner-less nodes report enabled.
            return (Owner == null) ? true : Owner.Enabled;
        }

        /// <summary>
        /// Example: a Form named MainForm gives Form_MainForm, and its unnamed Button child at
        /// index 2 gives Form_MainForm.Button_2.
        /// </summary>
        protected virtual string GetAutomationIdCore()
        {
            // We'd rather not to use AccessibleName since this property is writable, it's easier to generate AutomationIdCore by the control id. 
            // Users could always set AccessibleName by their selves if they like.
            string id = GetControlId();
            if (Parent != null)
            {
                id = string.Format("{0}.{1}", Parent.AutomationId, id);
            }
            return id;
        }

        /// <summary>
        /// An explicit AccessibleRole on the control wins; only Default falls back to the role of
        /// its AccessibilityObject. The result is converted by AccessibleRoleControlTypeMap.
        /// </summary>
        protected virtual int GetControlTypeCore()
        {
            AccessibleRole role = AccessibleRole.Default;

            if (Owner != null)
            {
                role = Owner.AccessibleRole;

                if (role == AccessibleRole.Default && Owner.AccessibilityObject != null)
                {
                    role = Owner.AccessibilityObject.Role;
                }
            }

            return AccessibleRoleControlTypeMap.GetControlType(role);
        }

        protected virtual string GetClassNameCore()
        {
            // Return the type name as class name for now.
            if (Owner != null)
            {
                // Namespace-qualified type name, for example System.Windows.Forms.Button.
                return Owner.GetType().ToString();
            }
            return string.Empty;
        }

        protected virtual string GetNameCore()
        {
            // If no AccessibleName property, then use Name property.
            if (Owner != null)
            {
                // Only a null AccessibleName falls back; an empty string is returned as is.
                return Owner.AccessibleName ?? Owner.Name;
            }
            return string.Empty;
        }

        /// <summary>
        /// An unnamed control under a parent uses its index among the parent's children, e.g.
        /// Button_2. A name starting with the type name is kept as is (ButtonOk); any other name is
        /// prefixed (Button_buttonOk, since StartsWith is case-sensitive). No owner gives an empty
        /// string.
        /// </summary>
        protected virtual string GetControlId()
        {
            string strRet = string.Empty;

            if (Owner != null)
            {
                string typeName = Owner.GetType().Name;
                string name = Owner.Name;
                if (string.IsNullOrEmpty(name) && Parent != null && Parent.ChildrenCount != 0)
                {
                    int ndx = Parent.Children.IndexOf(this);
                    strRet = string.Format("{0}_{1}", typeName, ndx);
                }
                else
                {
                    if (name.StartsWith(typeName))
                    {
                        strRet = name;
                    }
                    else
                    {
                        strRet = string.Format("{0}_{1}", typeName, name);
                    }
                }
            }

            return strRet;
        }

        /// <summary>
        /// Runs on the owner's Disposed event. It unlinks the node from its parent so navigation
        /// and hit tests no longer reach it, then clears its subtree.
        /// </summary>
        protected virtual void RemoveAccessible(object sender, EventArgs e)
        {
            if (Parent != null && Parent.Children != null)
            {
                Parent.Children.Remove(this);
            }

            // deep inside
            _DeepClearChildren(this);
        }

        /// <summary>
        /// Children are tested before the node itself, so the deepest node containing the point
        /// wins, and earlier children win where siblings overlap. Edges are inclusive: left 10 and
        /// width 20 match x from 10 to 30.
        /// </summary>
        protected internal virtual UiaAccessibleObjectBase AccessibleObjectFromPoint(double x, double y)
        {
            if (Children != null)
            {
                foreach (UiaAccessibleObjectBase child in Children)
                {
                    UiaAccessibleObjectBase obj = child.AccessibleObjectFromPoint(x, y);
                    if (obj != null)
                    {
                        return obj;
                    }
                }
            }

            UIA.UiaRect rc = GetRect();
            return ((rc.left <= x && x <= rc.left + rc.width) && (rc.top <= y && y <= rc.top + rc.height)) ? this : null;
        }

        /// <summary>
        /// Same depth-first order as the point search; falls back to this node when its own owner
        /// is focused.
        /// </summary>
        protected internal virtual UiaAccessibleObjectBase AccessibleObjectFromFocus()
        {
            if (Children != null)
            {
                foreach (UiaAccessibleObjectBase child in Children)
                {
                    UiaAccessibleObjectBase obj = child.AccessibleObjectFromFocus();
                    if (obj != null)
                    {
                        return obj;
                    }
                }
            }

            return (HasKeyboardFocus) ? this : null;
        }

        /// <summary>
        /// Detaches each owned node's stored handle and recurses into children before clearing. It
        /// then sets Children to null, so ChildrenCount returns 0 and navigation finds no children.
        /// </summary>
        private void _DeepClearChildren(UiaAccessibleObjectBase accessible)
        {
            if (accessible == null)
            {
                return;
            }

            if (accessible.Owner != null)
            {
                UiaObjectAccessor.Detach(accessible.OwnerHandle);
            }

            if (accessible.Children != null)
            {
                foreach (var child in accessible.Children)
                {
                    _DeepClearChildren(child);
                }

                accessible.Children.Clear();
                accessible.Children = null;
            }
        }

        protected internal UIA.IRawElementProviderSimple ProviderFromAccessibleObject(UiaAccessibleObjectBase accessibleObjectBase)
        {
            return ElementProxy.StaticWrap(accessibleObjectBase);
        }

        /// <summary>
        /// Skips the native call entirely when no client listens; the provider passed is this
        /// node's proxy from StaticWrap.
        /// </summary>
        public void RaiseAutomationEvent(int eventId)
        {
            if (UiaCoreProviderApi.UiaClientsAreListening())
            {
                UiaCoreProviderApi.UiaRaiseAutomationEvent(ProviderFromAccessibleObject(this), eventId);
            }
        }


        /// <summary>
        /// Same listener check as above, so property changes raised while no client listens are
        /// dropped.
        /// </summary>
        public void RaiseAutomationPropertyChangedEvent(int property, object oldValue, object newValue)
        {
            if (UiaCoreProviderApi.UiaClientsAreListening())
            {
                UiaCoreProviderApi.UiaRaiseAutomationPropertyChangedEvent(ProviderFromAccessibleObject(this), property, oldValue, newValue);
            }
        }

        /// <summary>
        /// The handler of a check box's check-state change: tells listening clients the new toggle
        /// state (unchecked, checked and indeterminate are off, on and indeterminate).
        /// </summary>
        protected void OnUiaToggleEvent(object sender, EventArgs e)
        {
            // Senders that are not a CheckBox are ignored.
            if (sender is CheckBox checkBox)
            {
                RaiseAutomationPropertyChangedEvent(NativeMethods.UIA_PropertyIds.UIA_ToggleToggleStatePropertyId, null, (UIA.ToggleState)checkBox.CheckState);
            }
        }
    }
}
