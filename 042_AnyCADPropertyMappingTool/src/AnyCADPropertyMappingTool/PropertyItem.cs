/*
 * One row of the mapping: an Inventor property key, its localized display text, and the AnyCAD
 * source names mapped to it. The Add, Remove, Clear and Fill methods call Update after changing
 * the list. Update rebuilds AnyCADPropertyText as the separator-joined names and raises
 * PropertyChanged for it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;

namespace AnyCADPropertyMappingTool
{
    public class PropertyItem : ICloneable, INotifyPropertyChanged
    {
        public bool IsEditable
        {
            get
            {
                return IsInventorEditableProperty(InventorProperty);
            }
        }

        static List<string> GetInventorUnEditableProperty()
        {
            // The setting is read again on every IsEditable call, and it must be present because
            // its value is split directly on ';'.
            string propertyString = ConfigurationManager.AppSettings["InventorUnEditableProperty"];
            List<string> property = new List<string>();
            property.AddRange(propertyString.Split(';'));
            return property;
        }

        public static bool IsInventorEditableProperty(string property)
        {
            // The key must match an entry in the configured list exactly, including case, to count
            // as uneditable.
            return (!GetInventorUnEditableProperty().Contains(property)) ? true : false;
        }

        public string InventorProperty { get; set; }

        public string InventorPropertyString { get; set; }

        public ObservableCollection<string> AnyCADProperty { get; set; }

        private string anyCADPropertyText;
        public string AnyCADPropertyText
        {
            get
            {
                return anyCADPropertyText;
            }
            set
            {
                this.anyCADPropertyText = value;
                OnPropertyChanged("AnyCADPropertyText");
            }
        }

        public PropertyItem()
        {
            AnyCADProperty = new ObservableCollection<string>();
            anyCADPropertyText = string.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public object Clone()
        {
            // The clone gets its own collection, so changing its source names leaves the
            // original's list unchanged.
            PropertyItem clone = new PropertyItem();
            clone.InventorProperty = this.InventorProperty;
            clone.InventorPropertyString = this.InventorPropertyString;
            clone.AnyCADProperty = new ObservableCollection<string>();
            foreach (string data in this.AnyCADProperty)
            {
                clone.AnyCADProperty.Add(data);
            }
            clone.AnyCADPropertyText = this.AnyCADPropertyText;
            return clone;
        }

        public void AddAnyCADProperty(string property)
        {
            if (property == null)
                return;
            // Null, blank and already present names are ignored, and a duplicate returns without
            // calling Update. The duplicate check is exact, so "Name" and "name" can both be
            // added.
            if (property.Trim().Equals(String.Empty))
                return;
            if (AnyCADProperty.Contains(property))
            {
                return;
            }
            AnyCADProperty.Add(property);
            Update();
        }

        public void RemoveAnyCADProperty(string property)
        {
            if (property == null)
                return;
            if (property.Trim().Equals(String.Empty))
                return;
            // Update runs even when the name was not in the list.
            if (AnyCADProperty.Contains(property))
            {
                AnyCADProperty.Remove(property);
            }
            Update();
        }

        public void ClearAnyCADProperty()
        {
            AnyCADProperty.Clear();
            Update();
        }

        public void FillAnyCADProperty(List<string> propertyList)
        {
            ClearAnyCADProperty();
            foreach (string data in propertyList)
            {
                // Each entry is trimmed before it is added, so " A" and "A" count as the same
                // name.
                AddAnyCADProperty(data.Trim());
            }
           Update();
        }

        public void Update()
        {
            string output = String.Empty;
            // Entries are joined with SeparatorString, so [A, B] gives A, separator, B. A blank
            // entry adds nothing, but if the last entry is blank, the separator written after the
            // entry before it stays at the end.
            for(int i=0; i<AnyCADProperty.Count; i++)
            {
                string data=AnyCADProperty[i];
                if (data.Trim().Equals(String.Empty))
                    continue;

                output += data;

                if (i != AnyCADProperty.Count - 1)
                    output += Properties.Resources.SeparatorString;
            }
            AnyCADPropertyText = output;
        }
    }
}
