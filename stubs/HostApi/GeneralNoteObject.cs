// Stand-in for the CAD host's API: a general note of a sheet, kept in the drawing's XML as
// <GeneralNote font="..">formatted text</GeneralNote> (its markup, such as <Br/>, as elements).
namespace Inventor
{
    using System.Xml.Linq;

    public partial class GeneralNoteObject : GeneralNote, DrawingNote
    {
        public GeneralNoteObject(string formattedText, string font = "Tahoma")
        {
            FormattedText = formattedText;
            TextStyle = new TextStyleObject(font);
        }

        public string FormattedText { get; set; }
        public TextStyleObject TextStyle { get; }

        internal static GeneralNoteObject FromXml(XElement note) =>
            new GeneralNoteObject(string.Concat(note.Nodes()), (string)note.Attribute("font") ?? "Tahoma");

        internal XElement ToXml() =>
            new XElement("GeneralNote", new XAttribute("font", TextStyle.Font), XElement.Parse("<t>" + FormattedText + "</t>", LoadOptions.PreserveWhitespace).Nodes());
    }
}
