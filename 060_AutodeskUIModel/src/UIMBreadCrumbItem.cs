/*
 * A single breadcrumb entry owned by a UIMBreadCrumb, holding a tag, an editable flag and the
 * in-place editing state. Active state lives in the owner's ActiveItem, so IsActive reads and
 * writes through the owner. Both IsActive and IsLastVisibleItem are computed on read, so the owner
 * calls fire_IsActiveChanged and fire_IsLastVisibleItemChanged to refresh them. Renaming goes
 * through CommitName, which raises PreviewItemNameChange so handlers can replace or refuse the new
 * text before it is stored.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.UIModel
{
    [Class(Name = "UIMBreadCrumbItem")]
    public class UIMBreadCrumbItem : UIMItem
    {
        #region Variables
        private object _Tag = null;
        private bool _IsEditing = false;
        private bool _Editable = true;
        #endregion

        /// <summary>
        /// Specifies how this item's AutomationProperties_AutomationId (required for UI automation) is built via string.Format.
        /// 
        /// Modify in order to support insertion of parent ids.
        /// </summary>
        public string AutomationIdFormat { get; set; } = "BreadCrumb_{0}";

        #region Constructor
        /// <summary>
        /// The owner is kept as Parent; CreateItem builds items this way and adds them to its list.
        /// </summary>
        internal UIMBreadCrumbItem(UIMBreadCrumb owner)
        {
            Parent = owner;
        }
        #endregion

        #region Events
        public event EventHandler<UIMNotifyEventArgs> PreviewItemNameChange;
        #endregion

        #region Helper proeprty
        private UIMBreadCrumb _Owner
        {
            get
            {
                return (UIMBreadCrumb)Parent;
            }
        }
        #endregion

        public object Tag
        {
            get
            {
                return _Tag;
            }
            set
            {
                if (_Tag != value)
                {
                    _Tag = value;
                    _NotifyPropertyChanged("Tag");
                }
            }
        }

        public bool IsEditing
        {
            get
            {
                return _IsEditing;
            }
            set
            {
                // When Editable is false every assignment is ignored, including one to false;
                // otherwise editing can start only while the item is active and can always stop.
                if (!Editable)
                {
                    return;
                }
                if (value != _IsEditing)
                {
                    if (IsActive && value)
                    {
                        _IsEditing = value;
                        _NotifyPropertyChanged("IsEditing");
                    }
                    else if (!value)
                    {
                        _IsEditing = value;
                        _NotifyPropertyChanged("IsEditing");
                    }
                }
            }
        }

        public bool Editable
        {
            get
            {
                return _Editable;
            }
            set
            {
                if (_Editable != value)
                {
                    _Editable = value;
                    _NotifyPropertyChanged("Editable");
                }
            }
        }

        public bool IsActive
        {
            get
            {
                return _Owner != null && _Owner.ActiveItem == this;
            }
            set
            {
                // Parsed as (ActiveItem == this) != value, so only a request that differs from the
                // current state passes; setting false on the active item does nothing.
                if (_Owner.ActiveItem == this != value)
                {
                    if (value == true)
                    {
                        _Owner.ActiveItem = this;
                        // The item is shown after it is made active, so the owner's visibility
                        // handler sees it already active.
                        if (this.Visibility != Visibility.Visible)
                        {
                            this.Visibility = Visibility.Visible;
                        }
                    }
                }
            }
        }

        public override string ADPHighlightNewId
        {
            get
            {
                // Example: an active, editable item with Id "Docs" gives "Docs_Rename"; otherwise
                // the plain Id is returned.
                if (IsActive && Editable) return Id + "_Rename";
                else return Id;
            }
        }

        internal void fire_IsActiveChanged()
        {
            _NotifyPropertyChanged("IsActive");
        }

        public bool IsLastVisibleItem
        {
            get
            {
                // Checked against the owner's list on every read, so bindings update only when the
                // owner calls fire_IsLastVisibleItemChanged.
                return _Owner.Items.LastOrDefault(x => x.Visibility == Visibility.Visible) == this;
            }
        }

        internal void fire_IsLastVisibleItemChanged()
        {
            _NotifyPropertyChanged("IsLastVisibleItem");
        }

        /// <summary>
        /// Attempts to commit this item's name into the event. Call on several Lost 
        /// Focus's to ensure all cases are handled.
        /// </summary>
        internal void CommitName(TextBox sender)
        {
            if (IsEditing)
            {
                // Example: "  Docs " trims to "Docs"; if that equals Text, editing ends with no
                // event.
                string newName = sender.Text.Trim();
                if (newName == Text)
                {
                    IsEditing = false;
                    return;
                }

                UIMNotifyEventOutput<string> output = new UIMNotifyEventOutput<string>();
                output.Value = newName;

                PreviewItemNameChange?.Invoke(this, new UIMNotifyEventArgs(EUIMNotifyCode.PreviewContextNameChange, null, this, null, output));
                // Handlers may rewrite output.Value; a null or empty result, such as a blank
                // entry, keeps the old Text while editing still ends.
                if (output.Value != null && output.Value.Length > 0)
                {
                    Text = output.Value;
                }
                IsEditing = false;                
            }
            
            //Still need to take care of this case even if edit is not commited as the Textbox is not kept in synch
            sender.Text = Text;
        }
    }
}
