using System;
using System.ComponentModel;
using System.Windows.Media;
using Autodesk.UIModel.Util;

namespace Autodesk.UIModel
{
    [Class(Name = "UIMSelectorItem")]
    public class UIMSelectorItem:UIMItem
    {
        private string _filePath;
        private ImageSource _previewImageSource;

        public UIMSelectorItem()
        {
        
            // Visibility changes are forwarded to the parent selector.
            this.PropertyChanged += UIMSelectorItem_PropertyChanged;
        }

        void UIMSelectorItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (String.Compare(e.PropertyName, VisibilityPropertyName) == 0)
            {   
                if (_Owner != null)
                    _Owner.ItemVisibilityChanged(this);
            }
        }

        public UInt64 UserData { get; set; }

        private UIMSelector _Owner
        {
            // The cast throws if Parent is not a UIMSelector; a null Parent gives null.
            get { return (UIMSelector)Parent; }
        }

        public Boolean IsSelected
        {
            // Requires a parent selector.
            get  { return _Owner.SelectedItem == this; }
            set
            {
                // RegisterClick fires only on a real change. SelectedItem is assigned when
                // selecting an item that is not yet selected, or on every set when
                // AllowReselection is true, even a set to false.
                Boolean wasSelected = _Owner.SelectedItem == this;
                
                // If the State of this.IsSelected change by UI, it does not fire Click event.
                // So, here should fire Click event, for external automation
                if (wasSelected != value)
                    RegisterClick(false);

                // UIMSelector.Selection has two types:
                //      > single selection: one and only one item is selected at a time,
                //      > multiple selection: multiple item(s) can be selected at a time.
                // UIMSelector could uncheck item or exchange selected item when "SelectionType"
                // is single selection.
                if ((Parent as UIMSelector)?.AllowReselection==true || (!wasSelected && value))
                    _Owner.SelectedItem = this;
            }
        }
        
        /// <summary>
        /// Called so that bindings re-read the computed IsSelected.
        /// </summary>
        internal void fire_IsSelectedChanged()
        {
            _NotifyPropertyChanged("IsSelected");
        }

        public override UIMItem CopyConstructor()
        {
            UIMSelectorItem newItem = new UIMSelectorItem();
            return newItem;
        }

        /// <summary>
        /// Only base values are copied. FilePath, the preview and UserData are not copied here.
        /// </summary>
        public override void CopyValues(ref UIMItem newItem)
        {
            base.CopyValues(ref newItem);
        }
        
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                if (value == _filePath)
                    return;

                _filePath = value;


                // The preview is rebuilt on each path change. With no parent selector or no
                // factory, it becomes null.
                PreivewImageSource = (Parent as UIMSelector)?.PreviewImageFactory?.CreateFilePreviewImage(_filePath);

                _NotifyPropertyChanged("FilePath");
            }
        }

        public ImageSource PreivewImageSource
        {
            get { return _previewImageSource; }
            set
            {
                if (value == _previewImageSource)
                    return;

                _previewImageSource = value;

                _NotifyPropertyChanged("PreivewImageSource");
            }
        }


        /// <summary>
        /// A non-null image bypasses the FilePath setter, so FilePath raises no change
        /// notification. A null image goes through the setter, which leaves the preview unchanged
        /// when the path is the same.
        /// </summary>
        public void SetFilePathAndPreviewImage(string filePath, ImageSource previewImage)
        {
            if (null != previewImage)
            {
                // setting the properties is here we avoid creating the image, its being passed as parameter
                _filePath = filePath;
                PreivewImageSource = previewImage;
            }
            else
            {
                FilePath = filePath;
            }
        }    
    }
}
