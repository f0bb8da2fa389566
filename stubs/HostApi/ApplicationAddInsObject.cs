// Stand-in for the CAD host's API: the add-ins that the host program activated; an unknown class id finds none (null),
// as its callers check.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class ApplicationAddInsObject : ApplicationAddIns
    {
        public List<ApplicationAddIn> Items { get; } = new List<ApplicationAddIn>();

        public int Count => Items.Count;

        public IEnumerator GetEnumerator() => Items.GetEnumerator();

        public ApplicationAddIn get_ItemById(string ClientId) =>
            Items.FirstOrDefault(a => string.Equals(a.ClassIdString, ClientId, StringComparison.OrdinalIgnoreCase));

        /// <summary>The indexed property by the name that late-bound rule code calls.</summary>
        public ApplicationAddIn ItemById(string ClientId) => get_ItemById(ClientId);
    }
}
