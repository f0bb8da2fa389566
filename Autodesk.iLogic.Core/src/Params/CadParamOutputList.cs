namespace iLogic
{
    using System.Collections.Generic;
    using System.Linq;
    using Inventor;

    /// <summary>
    /// The order in which captured parameters are written: a parameter driven by another one that is not written yet
    /// waits, so drivers come first; the held ones are written at the block's end.
    /// </summary>
    public class CadParamOutputList
    {
        private readonly List<Parameter> m_held = new List<Parameter>();
        private readonly HashSet<Parameter> m_written = new HashSet<Parameter>();

        /// <summary>True: write the parameter now; false: it is held for GetOutputList. force writes it now in any case.</summary>
        public bool ReadyForOutput(Parameter param, bool force)
        {
            bool waits = !force && param.DrivenBy != null && param.DrivenBy.Cast<object>().OfType<Parameter>().Any(d => !m_written.Contains(d));
            if (waits)
            {
                m_held.Add(param);
                return false;
            }
            m_written.Add(param);
            return true;
        }

        /// <summary>The held parameters, in order, once; the list is then empty.</summary>
        public IEnumerable<Parameter> GetOutputList()
        {
            var output = m_held.Where(p => !m_written.Contains(p)).ToList();
            m_held.Clear();
            foreach (Parameter param in output)
                m_written.Add(param);
            return output;
        }
    }
}
