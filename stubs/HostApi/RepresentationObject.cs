// Stand-in for the CAD host's API: a positional or design-view representation of an assembly or part, a name in
// its list; activating it makes it the list's active one, deleting it takes it out (not the active one).
namespace Inventor
{
    using System;

    public class RepresentationObject : PositionalRepresentation, DesignViewRepresentation
    {
        private readonly RepresentationListObject m_list;

        internal RepresentationObject(RepresentationListObject list, string name)
        {
            m_list = list;
            Name = name;
        }

        public string Name { get; set; }
        public object Parent => m_list.Manager;

        public void Activate() => m_list.Active = this;

        public void Delete()
        {
            if (m_list.Active == this)
            {
                throw new InvalidOperationException("The active representation " + Name + " cannot be deleted.");
            }
            m_list.Items.Remove(this);
        }
    }
}
