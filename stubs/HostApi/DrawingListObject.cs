// Stand-in for the CAD host's API: the list behind a drawing's collections (resource definitions, text boxes, images).
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public class DrawingListObject<T> : BorderDefinitions, TitleBlockDefinitions, SketchedSymbolDefinitions, TextBoxes, SketchImages
    {
        internal readonly List<T> Items = new List<T>();

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }
}
