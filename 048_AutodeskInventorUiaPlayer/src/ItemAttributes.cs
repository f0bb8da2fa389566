/*
 * Serves as an empty attribute record; both constructors keep nothing, including the object passed
 * in.
 */
using System.Xml.Serialization;
using Autodesk.UIModel;
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer
{
    public class ItemAttributes
    {
        public ItemAttributes()
        {
        }

        public ItemAttributes(object obj)
        {
        }
    }
}
