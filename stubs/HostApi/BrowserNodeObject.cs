// Stand-in for the CAD host's API: a browser node that stands for a host object (a document or a component); its
// children are the components of an assembly.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class BrowserNodeObject : BrowserNode, NativeBrowserNodeDefinition, BrowserNodesEnumerator
    {
        internal BrowserNodeObject(object nativeObject, object parent)
        {
            NativeObject = nativeObject;
            Parent = parent;
        }

        public object Parent { get; }
        public bool Expanded { get; set; }
        public bool Visible { get; set; } = true;
        public object NativeObject { get; }
        public BrowserNodeDefinition BrowserNodeDefinition => this;
        public BrowserNodesEnumerator BrowserNodes => this;
        public BrowserFoldersEnumerator BrowserFolders => null;
        public string Label => (NativeObject as Document)?.DisplayName ?? (NativeObject as ComponentOccurrence)?.Name ?? "";
        public ObjectTypeEnum Type => ObjectTypeEnum.kNativeBrowserNodeDefinitionObject;
        // The stand-in draws no icons.
        public stdole.IPictureDisp Icon => null;
        public stdole.IPictureDisp ExpandedIcon => null;

        private List<BrowserNodeObject> Children =>
            ((NativeObject as AssemblyDocument)?.ComponentDefinition.Occurrences.Cast<ComponentOccurrence>() ?? Enumerable.Empty<ComponentOccurrence>())
            .Select(o => new BrowserNodeObject(o, this)).ToList();

        int BrowserNodesEnumerator.Count => Children.Count;
        IEnumerator IEnumerable.GetEnumerator() => Children.GetEnumerator();
        BrowserNode BrowserNodesEnumerator.this[int Index] => Children[Index - 1];

        // The stand-in's nodes stand for their objects and are not deleted.
        public void Delete()
        {
        }

        internal BrowserNodeObject Find(object nativeObject) =>
            Equals(NativeObject, nativeObject) ? this : Children.Select(c => c.Find(nativeObject)).FirstOrDefault(n => n != null);
    }
}
