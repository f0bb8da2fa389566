// Stand-in for the CAD host's API: the kinds of prompt that the callers name.
namespace Inventor
{
    public enum PromptMessageTypeEnum
    {
        kWarningMessage = 1,
    }
}
