using Autodesk.AutodeskInventor.StyleManager;

namespace StyleControlLibrary
{
    /// <summary>
    /// The data behind one row of a style list: the style and the action chosen for it (a value of
    /// the list owner's own action enum).
    /// </summary>
    public class StyleListData
    {
        public StyleListData(ref Style style, object listAction)
        {
            Style = style;
            ListAction = listAction;
        }

        public Style Style { get; set; }

        public object ListAction { get; set; }
    }
}
