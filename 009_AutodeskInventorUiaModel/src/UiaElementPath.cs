/*
 * Describes how to locate a UI element: PathIdentifiers is a list of typed identifier/value pairs,
 * and UiaElementPath pairs such a list with a selected item.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;

namespace Autodesk.Inventor.UiaModel
{
    public class PathIdentifier
    {
        public PathIdentifier()
        {
        }

        public PathIdentifier(UiaElementPathIdentifierType type, string value)
        {
            Type = type;
            Value = value;
        }

        public UiaElementPathIdentifierType Type { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Hidden from serialization, so only Type and Value are written.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IdentifierUsability Usability { get; set; }
    }

    public class PathIdentifiers : List<PathIdentifier>
    {
        /// <summary>
        /// Each entry becomes Type=Value followed by a backslash. With types A and B and values x
        /// and y the result is A=x\B=y\ including the trailing backslash, and an empty list gives
        /// an empty string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            ForEach(identifier =>
            {
                builder.AppendFormat("{0}={1}\\", identifier.Type, identifier.Value);
            });

            return builder.ToString();
        }
    }

    public class UiaElementPath
    {
        public UiaElementPath()
        {
        }

        public object SelectedItem { get; set; }

        public PathIdentifiers Identifiers { get; } = new PathIdentifiers();
    }
}
