/*
 * Defines an attribute for classes and properties that marks whether a UIA element is hidden or
 * visible during serialization. It offers shared Hidden and Visible instances, and Default points
 * at Hidden.
 */
using System;

namespace LorsaLio.Uia
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public sealed class UiaElementSerializationVisibilityAttribute : Attribute
    {
        // This is the default visibility for this element
        public readonly static UiaElementSerializationVisibilityAttribute Hidden = new UiaElementSerializationVisibilityAttribute(UiaElementSerializationVisibility.Hidden);
        // Mark this element visible
        public readonly static UiaElementSerializationVisibilityAttribute Visible = new UiaElementSerializationVisibilityAttribute(UiaElementSerializationVisibility.Visible);
        /// <summary>
        /// Same instance as Hidden, so reference checks against either field agree.
        /// </summary>
        public readonly static UiaElementSerializationVisibilityAttribute Default = Hidden;

        private UiaElementSerializationVisibility _visibility;

        public UiaElementSerializationVisibilityAttribute(UiaElementSerializationVisibility visibility)
        {
            _visibility = visibility;
        }
        public UiaElementSerializationVisibility Visibility => _visibility;


        /// <summary>
        /// Equality is by visibility value, so a separately constructed attribute with Visible
        /// equals the shared Visible instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == this)
            {
                return true;
            }

            UiaElementSerializationVisibilityAttribute attr = obj as UiaElementSerializationVisibilityAttribute;
            return attr != null && attr.Visibility == _visibility;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Defers to the base Attribute behaviour and does not compare against Default.
        /// </summary>
        public override bool IsDefaultAttribute()
        {
            return base.IsDefaultAttribute();
        }
    }
}
