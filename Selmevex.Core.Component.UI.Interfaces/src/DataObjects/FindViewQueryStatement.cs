using System.Collections.ObjectModel;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// A line of a find query: an attribute and the value it must have; EnumeratedValues are the values the
    /// attribute takes in the document, filled when asked for.
    /// </summary>
    public class FindViewQueryStatement : ObservableObject
    {
        private string m_attributeName;
        private string m_value;

        public string AttributeName
        {
            get { return m_attributeName; }
            set { Set(ref m_attributeName, value); }
        }

        public string Value
        {
            get { return m_value; }
            set { Set(ref m_value, value); }
        }

        public ObservableCollection<string> EnumeratedValues { get; } = new ObservableCollection<string>();

        public FindViewQueryStatement Copy()
        {
            return new FindViewQueryStatement { AttributeName = AttributeName, Value = Value };
        }
    }
}
