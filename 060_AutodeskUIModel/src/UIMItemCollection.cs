using Autodesk.UIModel.Util;
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.UIModel
{
    /// <summary>
    /// Item collection support fast get item by id. For more info about find item by id, please see <see cref="UIMComplexItem"/>
    /// </summary>
    public class UIMItemCollection : ObservableCollection<UIMItem>
    {
        /// <summary>
        /// Find item by Id.
        /// </summary>
        /// <param name="id">id of the item</param>
        /// <returns>the item assigned with the id</returns>
        public UIMItem this[string id]
        {
            // This is a linear scan using ordinal equality. If several items share an Id, the
            // first wins; it returns null when none matches.
            get { return this.FirstOrDefault(x => string.Equals(x.Id, id)); }
        }
    }
}
