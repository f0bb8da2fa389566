// Stand-in for the CAD host's API: a resource's sketch as its text boxes and images, read from and written to XML.
namespace Inventor
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public partial class DrawingSketchObject : DrawingSketch
    {
        private readonly DrawingListObject<TextBoxObject> m_textBoxes = new DrawingListObject<TextBoxObject>();
        private readonly DrawingListObject<SketchImageObject> m_images = new DrawingListObject<SketchImageObject>();

        public TextBoxes TextBoxes => m_textBoxes;
        public SketchImages SketchImages => m_images;

        /// <summary>
        /// Only text boxes and images are read here; a host drawing sketch also holds sketch
        /// entities and constraints, which this stub leaves empty.
        /// </summary>
        internal static DrawingSketchObject FromXml(XElement resource)
        {
            var sketch = new DrawingSketchObject();
            sketch.m_textBoxes.Items.AddRange(resource.Elements("TextBox").Select(t => new TextBoxObject(t.Value)));
            sketch.m_images.Items.AddRange(resource.Elements("Image").Select(i => new SketchImageObject((string)i.Attribute("file"), (bool?)i.Attribute("linked") ?? false)));
            return sketch;
        }

        internal IEnumerable<XElement> ToXml() =>
            m_textBoxes.Items.Select(t => new XElement("TextBox", t.FormattedText)).Concat(
            m_images.Items.Select(i => new XElement("Image", new XAttribute("file", i.ReferencedFileDescriptor.FullFileName), new XAttribute("linked", i.LinkedToFile))));
    }
}
