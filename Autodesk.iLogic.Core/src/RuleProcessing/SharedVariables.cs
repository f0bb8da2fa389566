namespace Autodesk.iLogic.Core.ForRuleCode
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// SharedVariable in rule code: values that one rule leaves for others, kept until removed (or iLogic's
    /// memory is freed).
    /// </summary>
    public class SharedVariables
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string name]
        {
            get => m_values.TryGetValue(name, out var value) ? value : throw new ArgumentException("SharedVariable: no variable named \"" + name + "\".");
            set => m_values[name] = value;
        }

        public bool Exists(string name) => m_values.ContainsKey(name);
        public void Remove(string name) => m_values.Remove(name);
        public void RemoveAll() => m_values.Clear();
    }
}
