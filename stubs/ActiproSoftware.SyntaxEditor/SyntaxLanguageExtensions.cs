// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): the editor's services that a language registers.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    using ActiproSoftware.Text;

    public static class SyntaxLanguageExtensions
    {
        public static void RegisterTextViewLineNumberProvider(this ISyntaxLanguage language, ITextViewLineNumberProvider provider) =>
            language.RegisterService<ITextViewLineNumberProvider>(provider);
    }
}
