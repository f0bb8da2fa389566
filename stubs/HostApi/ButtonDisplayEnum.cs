// Stand-in for the CAD host's API: how a button shows its text beside its icon.
namespace Inventor
{
    public enum ButtonDisplayEnum
    {
        kAlwaysDisplayText = 1,
        kNoTextWithIcon = 2,
        kDisplayTextInLearningMode = 3,
        kDisplayTextInToolbar = 4,
    }
}
