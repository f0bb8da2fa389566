using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.AutodeskInventor.StyleManager
{
    /// <summary>
    /// One style of a collection: a &lt;Style Name="..."&gt; element whose attributes are its
    /// values and whose &lt;Substyle Collection="..." Name="..."/&gt; children name the styles it
    /// uses.
    /// </summary>
    public class Style
    {
        public enum MatchStatusEnum
        {
            /// <summary>The other library holds a style of this name with the same definition.</summary>
            kMatch,
            /// <summary>The other library holds a style of this name with another definition.</summary>
            kSourceHasNoMatch,
            /// <summary>The other library holds no style of this name.</summary>
            kDestinationHasNoMatch
        }

        internal Style(StyleCollection styleCollection, XElement element)
        {
            StyleCollection = styleCollection;
            Element = element;
        }

        internal XElement Element { get; set; }

        public StyleCollection StyleCollection { get; }

        /// <summary>Set by StyleLibrary.DetermineDifferences against the other library.</summary>
        public MatchStatusEnum MatchStatus { get; set; }

        public StyleName get_Name(int index) => new StyleName((string)Element.Attribute("Name"));

        /// <summary>The same name for late-bound readers.</summary>
        public StyleName Name => get_Name(0);

        /// <summary>The styles of the same library that this style uses; names it holds no style of are skipped.</summary>
        public IEnumerable<Style> Substyles =>
            Element.Elements("Substyle")
                .Select(s => StyleCollection.Library.FindStyle((string)s.Attribute("Collection"), (string)s.Attribute("Name")))
                .Where(s => s != null)
                .ToList();

        /// <summary>The values and substyle names in a fixed order, so two styles compare by content.</summary>
        internal string Definition =>
            string.Join(";", Element.Attributes().OrderBy(a => a.Name.LocalName).Select(a => a.Name.LocalName + "=" + a.Value))
            + "|" + string.Join(";", Element.Elements("Substyle").Select(s => (string)s.Attribute("Collection") + "/" + (string)s.Attribute("Name")));

        public override string ToString() => get_Name(0).Text;
    }
}
