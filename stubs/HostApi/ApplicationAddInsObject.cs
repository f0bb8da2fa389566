// Stand-in for the CAD host's API: the add-ins that the application knows by class id; the stand-in knows none, so
// a lookup by id finds nothing (null).
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class ApplicationAddInsObject : ApplicationAddIns
    {
        private readonly List<ApplicationAddIn> m_addIns = new List<ApplicationAddIn>();

        public int Count => m_addIns.Count;

        public ApplicationAddIn get_ItemById(string ClientId) =>
            m_addIns.FirstOrDefault(a => string.Equals(a.ClassIdString, ClientId, StringComparison.OrdinalIgnoreCase));

        public IEnumerator GetEnumerator() => m_addIns.GetEnumerator();
    }
}
