// Stand-in for the CAD host's API: an occurrence's reference is never suppressed and places the primary model state.
namespace Inventor
{
    public partial class DocumentDescriptorObject
    {
        public bool ReferenceSuppressed => false;
        public ModelStateTypeEnum ReferencedModelState => ModelStateTypeEnum.kPrimaryModelStateType;
    }
}
