// Stand-in for the CAD host's API: the button sets of a prompt that the callers name (the values of the host's prompter).
namespace Inventor
{
    public enum PromptMessageButtonTypeEnum
    {
        kOkCancelButton = 1,
    }
}
