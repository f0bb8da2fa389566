// Stand-in for the CAD host's API: a translator add in object, with the members that the callers read.
namespace Inventor
{
    public interface TranslatorAddIn
    {
        void SaveCopyAs(object SourceObject, TranslationContext Context, NameValueMap Options, DataMedium TargetData);
    }
}
