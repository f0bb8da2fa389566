// Stand-in for the CAD host's API: the definition of the browser node of a document or occurrence, labelled with its
// name.
namespace Inventor
{
    public class NativeBrowserNodeDefinitionObject : NativeBrowserNodeDefinition
    {
        internal NativeBrowserNodeDefinitionObject(object native)
        {
            NativeObject = native;
        }

        public object NativeObject { get; }
        public ObjectTypeEnum Type => ObjectTypeEnum.kNativeBrowserNodeDefinitionObject;
        // The stand-in draws no icons.
        public stdole.IPictureDisp Icon => null;
        public stdole.IPictureDisp ExpandedIcon => null;
        public string Label => NativeObject is ComponentOccurrence occurrence ? occurrence.Name : ((Document)NativeObject).DisplayName;
    }
}
