using System;
using System.ComponentModel;

namespace Selmevex.Core.Framework.Utility
{
    /// <summary>
    /// A named value of a document's properties; a required one must be filled, DataType is the type its text
    /// stands for.
    /// </summary>
    public class NameValuePair : INotifyPropertyChanged
    {
        private string m_name;
        private string m_value;

        public NameValuePair(bool isRequired, Type dataType)
        {
            IsRequired = isRequired;
            DataType = dataType;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsRequired { get; }
        public Type DataType { get; }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name))); }
        }

        public string Value
        {
            get { return m_value; }
            set { m_value = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value))); }
        }
    }
}
