// Stand-in for the CAD host's API: an assembly's positional representations: the primary one (the master) from the
// start; activating one tells the application's representation handlers.
namespace Inventor
{
    public partial class RepresentationsManagerObject : RepresentationsManager
    {
        internal RepresentationsManagerObject(ComponentDefinitionObject definition)
        {
            Definition = definition;
            PositionalRepresentations = new PositionalRepresentationsObject(this);
            ActivePositionalRepresentation = PositionalRepresentations[LanguageToolsObject.PrimaryModelStateName];
        }

        internal ComponentDefinitionObject Definition { get; }
        public PositionalRepresentations PositionalRepresentations { get; }
        public PositionalRepresentation ActivePositionalRepresentation { get; internal set; }
    }
}
