// Stand-in for the CAD host's API: the positional or design-view representations of a document, by name (an
// unknown name throws), made with the first one active; a new one needs a name that is not taken.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class RepresentationListObject : PositionalRepresentations, DesignViewRepresentations
    {
        internal readonly List<RepresentationObject> Items = new List<RepresentationObject>();

        internal RepresentationListObject(RepresentationsManager manager, string firstName)
        {
            Manager = manager;
            Active = new RepresentationObject(this, firstName);
            Items.Add(Active);
        }

        internal RepresentationsManager Manager { get; }
        internal RepresentationObject Active { get; set; }
        public int Count => Items.Count;

        public RepresentationObject this[string Name] =>
            Items.FirstOrDefault(r => r.Name == Name) ?? throw new ArgumentException("No representation named " + Name + ".");

        public RepresentationObject Add(string Name = "")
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
            var representation = new RepresentationObject(this, Name);
            Items.Add(representation);
            return representation;
        }

        PositionalRepresentation PositionalRepresentations.Add(string Name) => Add(Name);
        DesignViewRepresentation DesignViewRepresentations.Add(string Name, bool Private) => Add(Name);
        PositionalRepresentation PositionalRepresentations.this[string Name] => this[Name];
        DesignViewRepresentation DesignViewRepresentations.this[string Name] => this[Name];

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }
}
