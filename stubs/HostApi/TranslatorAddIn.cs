// Stand-in for the CAD host's API: an add-in that writes a document in another format.
namespace Inventor
{
    public interface TranslatorAddIn : ApplicationAddIn
    {
        bool get_HasSaveCopyAsOptions(object SourceObject, TranslationContext Context, NameValueMap Options);
        void SaveCopyAs(object SourceObject, TranslationContext Context, NameValueMap Options, DataMedium TargetData);
    }
}
