// Texts of a resource dictionary by key.
using System;
using System.Windows;

namespace Autodesk.Inventor.InvRibbonUIResources
{
    public class StringTable
    {
        private readonly Func<ResourceDictionary> m_dictionary;

        public StringTable(Func<ResourceDictionary> dictionary)
        {
            m_dictionary = dictionary;
        }

        public string this[string key] => m_dictionary()[key] as string;
    }
}
