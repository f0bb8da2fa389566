/*
 * Merges consecutive recorded actions on the same control into one group. CanGroup decides whether
 * two actions may merge. The constructor copies identity from the first action and adds both
 * actions through GroupIt, which strips each child's own source and id. FlatAll later writes the
 * group's identity back into every child. The group's own UISource is UiaGroup and is not
 * serialized; ItemUISource and ItemWindowAncestorName hold the children's shared values.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.CompilerServices;
using System.Linq;

namespace Autodesk.Inventor.UiaModel
{
    public class UserActionGroup : ScopedAction
    {
        public static bool CanGroup(UserActionBase first, UserActionBase second)
        {
            if (first.UISource == AutomationObjectSource.NavigationBar)
                return false;
            if (first.UISource == AutomationObjectSource.WinForm || first.Parent?.UISource == AutomationObjectSource.WinForm)
            {
                return false;
            }

            // Do not group UI actions in dialog without automation id
            if (first.UISource == AutomationObjectSource.Dialog && String.IsNullOrEmpty(first.AutomationId))
                return false;

            // Do not group simple mouse moves on list item controls
            if (first is UserActionToggle && first.ClassName.Equals("UIMListViewItemControl"))
                return false;

            // Do not group invoke events with different name
            if (first is UserActionInvoke && !string.Equals(first.Name, second.Name))
                return false;

            // Rejects the pair here when both ids are null or empty. When only one is empty, the
            // id comparison at the end rejects it, so grouping always needs equal non-empty ids.
            if (String.IsNullOrEmpty(first.AutomationId) && String.IsNullOrEmpty(second.AutomationId))
                return false;
            if (first.UISource == AutomationObjectSource.ComboBox)
            {
                return false;
            }
            // A group's own UISource is UiaGroup, so its ItemUISource is compared instead. An
            // action of source S can join a group built from actions of source S when the id and
            // name also match.
            AutomationObjectSource sourceOfSecond = second.UISource;
            UserActionGroup group = second as UserActionGroup;
            if (group != null)
            {
                // If the second is user action group, compare two component's source to get decision
                sourceOfSecond = group.ItemUISource;
            }

            return first.UISource == sourceOfSecond && string.Equals(first.AutomationId, second.AutomationId) && string.Equals(first.Name, second.Name);
        }

        /// <summary>
        /// Because TriggerSource is set explicitly, the UserActionBase getter returns it directly
        /// and skips _CoreValidate, provided the value differs from Undetermined.
        /// </summary>
        public UserActionGroup()
        {
            this.UISource = AutomationObjectSource.UiaGroup;
            this.IsEnabled = true;
            this.TriggerSource = ActionTrigger.User;
            this.AutomationId = "Group";
        }

        public UserActionGroup(UserActionBase first, UserActionBase second)
        {
            // This action group can be named from items UI source
            this.UISource = AutomationObjectSource.UiaGroup;
            this.IsEnabled = true;
            this.TriggerSource = ActionTrigger.User;

            // These values must be copied before GroupIt, because CanBeAdded compares each action
            // with ItemUISource and AutomationId, and GroupIt then clears the action's own
            // UISource and AutomationId. The return values are not checked, so a rejected second
            // action is simply left out.
            this.ItemUISource = first.UISource;
            this.AutomationId = first.AutomationId;
            this.Name = first.Name;
            this.ItemWindowAncestorName = first.WindowAncestorName;
            this.GroupIt(first);
            this.GroupIt(second);
        }

        public AutomationObjectSource ItemUISource { get; set; }

        public string ItemWindowAncestorName { get; set; }

        /// <summary>
        /// ItemUISource is written only when the group holds at least one action.
        /// </summary>
        public bool ShouldSerializeItemUISource()
        {
            return Actions.Count != 0;
        }

        public bool ShouldSerializeItemWindowAncestorName()
        {
            // && binds tighter than ||, so this is true for a non-empty group whose item source is
            // ProteinDialog, or whose item source is Qt with a window ancestor id other than
            // FWxMainFrameAccessible.
            if (ShouldSerializeItemUISource() && (ItemUISource == AutomationObjectSource.ProteinDialog || ItemUISource == AutomationObjectSource.Qt && WindowAncestorAutomationId != "FWxMainFrameAccessible" ))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returning false means IsSameAction never treats two groups as the same action, even when
        /// their ids and names match.
        /// </summary>
        protected override bool _IsSameValue(UserActionBase obj)
        {
            return false;
        }

        /// <summary>
        /// The group's own UiaGroup source is never written; MouseClick overrides this.
        /// </summary>
        protected override bool _ShouldSerializeUISource()
        {
            return false;
        }

        /// <summary>
        /// An action is accepted only if its source equals ItemUISource, and either its id equals a
        /// non-empty group id, or the group id is empty and the action's Name equals its
        /// AutomationId.
        /// </summary>
        bool CanBeAdded(UserActionBase action)
        {
            if (this.ItemUISource != action.UISource)
                return false;
            if (!String.IsNullOrEmpty(this.AutomationId) && String.Equals(this.AutomationId, action.AutomationId))
            {
                return true;
            }

            // Check for Browser bar items, with no automation id, but the name has the index information, defined as AutomationId while recording.
            if (String.IsNullOrEmpty(this.AutomationId) && string.Equals(action.Name, action.AutomationId))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Accepted actions lose their own UISource and AutomationId until FlatAll copies the
        /// group's values back. A rejected action is left unchanged and false is returned.
        /// </summary>
        public bool GroupIt(UserActionBase action)
        {
            if (CanBeAdded(action))
            {
                action.UISource = AutomationObjectSource.Undetermined;
                action.AutomationId = null;
                Actions.Add(action);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the group's item source, name, id and window ancestor name into every child.
        /// MouseActions overrides this and uses nextAction after calling it.
        /// </summary>
        public virtual void FlatAll(UserActionBase nextAction)
        {
            foreach (UserActionBase action in Actions)
            {
                action.UISource = this.ItemUISource;
                action.Name = this.Name;
                action.AutomationId = this.AutomationId;
                action.WindowAncestorName = this.ItemWindowAncestorName;
            }
        }
    }
}
