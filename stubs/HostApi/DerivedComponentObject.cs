// Stand-in for the CAD host's API: a part or assembly derived into a part: its source document and the derive options.
namespace Inventor
{
    public partial class DerivedComponentObject : DerivedPartUniformScaleDef, DerivedAssemblyDefinition, DerivedPartComponent, DerivedAssemblyComponent
    {
        internal DerivedComponentObject(string fullDocumentName)
        {
            FullDocumentName = fullDocumentName;
        }

        public string FullDocumentName { get; }
        public string ActiveDesignViewRepresentation { get; set; } = "";
        public string ActivePositionalRepresentation { get; set; } = "";
        public bool ReducedMemoryMode { get; set; }
    }
}
