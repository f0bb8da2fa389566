// Stand-in for the CAD host's API: the kinds of model state.
namespace Inventor
{
    public enum ModelStateTypeEnum
    {
        kPrimaryModelStateType = 0,
        kTabularModelStateType = 1,
        kModelStateTypeSubstitute = 2,
        kSubstituteModelStateType = 2,
        kSubstituteModelState = 2,
        kCustomModelStateType = kTabularModelStateType,
    }
}
