// Stand-in for the CAD host's API: the design-view representations of a document, by name (an unknown name throws),
// made with "Default" active; a new one needs a name that is not taken (none given: the next free "View<n>").
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class DesignViewRepresentationsObject : DesignViewRepresentations
    {
        internal readonly List<DesignViewRepresentationObject> Items = new List<DesignViewRepresentationObject>();

        internal DesignViewRepresentationsObject(RepresentationsManager manager)
        {
            Manager = manager;
            Active = new DesignViewRepresentationObject(this, "Default");
            Items.Add(Active);
        }

        internal RepresentationsManager Manager { get; }
        internal DesignViewRepresentationObject Active { get; set; }
        public int Count => Items.Count;

        public DesignViewRepresentation this[string Name] =>
            Items.FirstOrDefault(r => r.Name == Name) ?? throw new ArgumentException("No representation named " + Name + ".");

        public DesignViewRepresentation Add(string Name = "", bool Private = false)
        {
            if (string.IsNullOrEmpty(Name))
            {
                int n = Items.Count;
                do { Name = "View" + n++; } while (Items.Any(r => r.Name == Name));
            }
            else if (Items.Any(r => r.Name == Name))
            {
                throw new ArgumentException(Name + " is already a representation.");
            }
            var representation = new DesignViewRepresentationObject(this, Name);
            Items.Add(representation);
            return representation;
        }

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }
}
