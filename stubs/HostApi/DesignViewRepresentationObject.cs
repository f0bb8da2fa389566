// Stand-in for the CAD host's API: a design-view representation of a part or assembly, a name in its list; activating
// it makes it the list's active one, deleting it takes it out (not the active one).
namespace Inventor
{
    using System;

    public class DesignViewRepresentationObject : DesignViewRepresentation
    {
        private readonly DesignViewRepresentationsObject m_list;

        internal DesignViewRepresentationObject(DesignViewRepresentationsObject list, string name)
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
