// Stand-in for the CAD host's API: the table of a document's model states: a row a state (its member name is the
// state's name), in the states' order; the stand-in keeps no per-state values, so the table has no columns.
namespace Inventor
{
    using System.Collections;
    using System.Linq;

    public class ModelStateTableObject : ModelStateTable, ModelStateTableRows
    {
        private readonly ModelStatesObject m_states;

        internal ModelStateTableObject(ModelStatesObject states)
        {
            m_states = states;
        }

        public ModelStateTableRows TableRows => this;
        public ModelStateTableColumns TableColumns => EmptyCollection.Instance;
        public int Count => m_states.Count;

        public ModelStateTableRow this[int Index] => new ModelStateTableRowObject(m_states[Index].Name, Index);

        public IEnumerator GetEnumerator() =>
            m_states.Cast<ModelState>().Select((s, i) => (ModelStateTableRow)new ModelStateTableRowObject(s.Name, i + 1)).GetEnumerator();
    }
}
