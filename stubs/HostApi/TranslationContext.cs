// Stand-in for the CAD host's API: what a translation is for.
namespace Inventor
{
    public interface TranslationContext
    {
        IOMechanismEnum Type { get; set; }
    }
}
