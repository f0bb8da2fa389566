/*
 * A ResourceManager whose lookups read only the dictionary given to its constructor, so tests can
 * hand commands fixed texts and icons; every overload ignores the culture.
 */
namespace Commands.Tests
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Resources;

    /// <summary>The texts and icons of the test commands, as an add-in's resources hold them.</summary>
    internal class TestResources : ResourceManager
    {
        private readonly Dictionary<string, object> m_values;

        public TestResources(Dictionary<string, object> values)
        {
            m_values = values;
        }

        public override string GetString(string name) => GetString(name, null);

        public override object GetObject(string name) => GetObject(name, null);

        /// <summary>
        /// A missing name gives null, and so does a value that is not a string, because of the as
        /// cast.
        /// </summary>
        public override string GetString(string name, CultureInfo culture) => m_values.TryGetValue(name, out object value) ? value as string : null;

        public override object GetObject(string name, CultureInfo culture) => m_values.TryGetValue(name, out object value) ? value : null;
    }
}
