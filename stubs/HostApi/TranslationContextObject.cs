// Stand-in for the CAD host's API: a translation's context, in memory.
namespace Inventor
{
    public class TranslationContextObject : TranslationContext
    {
        public IOMechanismEnum Type { get; set; }
    }
}
