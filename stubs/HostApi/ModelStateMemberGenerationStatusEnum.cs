// Stand-in for the CAD host's API: the model state member generation status values that the callers name.
namespace Inventor
{
    public enum ModelStateMemberGenerationStatusEnum
    {
        kAlwaysGenerateOnSaveModelStateMemberGenerationStatus,
        kSelectivelyGenerateModelStateMemberGenerationStatus,
    }
}
