// Stand-in for the CAD host's API: a translation context object, with the members that the callers read.
namespace Inventor
{
    public interface TranslationContext
    {
        IOMechanismEnum Type { get; set; }
    }
}
