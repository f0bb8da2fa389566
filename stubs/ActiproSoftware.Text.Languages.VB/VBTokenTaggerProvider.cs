// Stand-in for the Actipro syntax editor's .NET/VB language add-on: the language service that classifies VB tokens with the given classification types.
namespace ActiproSoftware.Text.Lexing.Implementation
{
    using ActiproSoftware.Text.Languages.DotNet.Implementation;
    using ActiproSoftware.Text.Languages.VB.Implementation;

    public class VBTokenTaggerProvider
    {
        public VBTokenTaggerProvider(DotNetClassificationTypeProvider classificationTypeProvider)
        {
            ClassificationTypeProvider = classificationTypeProvider;
        }

        public DotNetClassificationTypeProvider ClassificationTypeProvider { get; }

        public VBTokenTagger GetTagger() => new VBTokenTagger();
    }
}
