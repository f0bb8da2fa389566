/*
 * Represents a recorded action that sets a text value. It matches another action only when
 * NewValue is exactly equal, compared ordinally. Since IsSameAction also compares types, a
 * UserActionTriad never matches a plain UserActionValue.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.CompilerServices;

namespace Autodesk.Inventor.UiaModel
{
    public class UserActionValue : UserActionBase
    {
        /// <summary>
        /// Defaults to empty rather than null, so an unset instance matches only actions whose
        /// value is also empty.
        /// </summary>
        public string NewValue { get; set; } = string.Empty;

        public UserActionValue()
        {
        }

        public UserActionValue(string newValue)
        {
            this.NewValue = newValue;
        }

        protected override bool _IsSameValue(UserActionBase obj)
        {
            var o = obj as UserActionValue;
            return o != null && String.Equals(this.NewValue, o.NewValue);
        }
    }

    public class UserActionTriad : UserActionValue
    {
        public UserActionTriad(string newValue) : base(newValue)
        {
        }
    }
}
