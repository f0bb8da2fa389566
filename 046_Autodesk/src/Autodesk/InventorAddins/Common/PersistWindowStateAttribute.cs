using System;
using System.Windows.Forms;

namespace Autodesk.InventorAddins.Common
{
    /// <summary>
    /// A classed marked with this attribute will have its window state persisted between sessions based on its assembly name and class name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PersistWindowStateAttribute : System.Attribute
    {
        public PersistWindowStateAttribute()
        {
            // RestoreOnLoad defaults to true and LocationOnly to false. AttributeUsage allows one
            // instance per class, and Inherited defaults to true, so subclasses also carry it.
            RestoreOnLoad = true;
        }
        /// <summary>
        /// If true, other properties of the form are ignored and only the form location is persisted.
        /// </summary>
        public bool LocationOnly { get; set; }
        
        /// <summary>
        /// Determines whether the properties should be restored when the dialog is first loaded.
        /// </summary>
        /// <remarks>
        /// Setting this to false persists the properties on load but are not restored.
        /// </remarks>
        public bool RestoreOnLoad { get; set; }
    }
}
