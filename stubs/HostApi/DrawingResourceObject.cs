// Stand-in for the CAD host's API: a drawing resource (border, title block or sketched symbol definition) that is
// copied into another drawing by name, replacing a same-named one only when asked to.
namespace Inventor
{
    using System;
    using System.Xml.Linq;

    public partial class DrawingResourceObject : BorderDefinition, TitleBlockDefinition, SketchedSymbolDefinition
    {
        internal DrawingResourceObject(string kind, string name, bool isDefault, DrawingSketchObject sketch)
        {
            Kind = kind;
            Name = name;
            IsDefault = isDefault;
            Sketch = sketch;
        }

        // "Border", "TitleBlock" or "SketchedSymbol": the element name in the drawing's XML.
        internal string Kind { get; }
        public string Name { get; }
        public bool IsDefault { get; }
        public DrawingSketch Sketch { get; private set; }

        BorderDefinition BorderDefinition.CopyTo(_DrawingDocument TargetDocument, bool ReplaceExisting) => CopyTo(TargetDocument, ReplaceExisting);
        TitleBlockDefinition TitleBlockDefinition.CopyTo(_DrawingDocument TargetDocument, bool ReplaceExisting) => CopyTo(TargetDocument, ReplaceExisting);
        SketchedSymbolDefinition SketchedSymbolDefinition.CopyTo(_DrawingDocument TargetDocument, bool ReplaceExisting) => CopyTo(TargetDocument, ReplaceExisting);

        /// <summary>
        /// The copy carries only the sketch's text boxes and images, whereas the host's CopyTo
        /// copies the whole definition, sketch geometry included.
        /// </summary>
        private DrawingResourceObject CopyTo(_DrawingDocument TargetDocument, bool ReplaceExisting)
        {
            var target = (DrawingDocumentObject)TargetDocument;
            var list = target.ListOf(Kind);
            DrawingResourceObject existing = list.Find(r => r.Name == Name);
            DrawingSketchObject sketch = DrawingSketchObject.FromXml(new XElement(Kind, ((DrawingSketchObject)Sketch).ToXml()));
            if (existing == null)
            {
                existing = new DrawingResourceObject(Kind, Name, false, sketch);
                list.Add(existing);
            }
            else if (ReplaceExisting)
            {
                existing.Sketch = sketch;
            }
            else
            {
                throw new InvalidOperationException(target.DisplayName + " already has a " + Kind + " named " + Name + ".");
            }
            return existing;
        }

        internal static DrawingResourceObject FromXml(XElement resource) =>
            new DrawingResourceObject(resource.Name.LocalName, (string)resource.Attribute("name"), (bool?)resource.Attribute("default") ?? false, DrawingSketchObject.FromXml(resource));

        internal XElement ToXml() =>
            new XElement(Kind, new XAttribute("name", Name), IsDefault ? new XAttribute("default", true) : null, ((DrawingSketchObject)Sketch).ToXml());
    }
}
