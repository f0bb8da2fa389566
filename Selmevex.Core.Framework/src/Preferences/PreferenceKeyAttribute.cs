using System;

namespace Selmevex.Core.Framework.Preferences
{
    /// <summary>
    /// The named option that a preference property stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PreferenceKeyAttribute : Attribute
    {
        public PreferenceKeyAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
