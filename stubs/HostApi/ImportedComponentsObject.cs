// Stand-in for the CAD host's API: nothing is imported from other formats here.
namespace Inventor
{
    using System;
    using System.Collections;

    public class ImportedComponentsObject : ImportedComponents
    {
        public int Count => 0;

        public ImportedComponent this[object Index] => throw new ArgumentException("No imported component " + Index);

        public IEnumerator GetEnumerator() => new object[0].GetEnumerator();
    }
}
