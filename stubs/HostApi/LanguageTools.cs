// Stand-in for the CAD host's API: language-dependent names (the primary model state's).
namespace Inventor
{
    public interface LanguageTools
    {
        string CurrentPrimaryModelStateString { get; }
        bool IsValidPrimaryModelState(string Name);
    }
}
