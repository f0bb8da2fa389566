// Stand-in for the CAD host's API: the answers of a prompt that the callers name (the values of the host's prompter).
namespace Inventor
{
    public enum PromptMessageOptionsEnum
    {
        kOptionCancel = 2,
    }
}
