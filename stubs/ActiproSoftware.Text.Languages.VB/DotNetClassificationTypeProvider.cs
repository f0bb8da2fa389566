// Stand-in for the Actipro syntax editor's .NET/VB language add-on: the classification types of .NET code, registered with a style registry (the ambient one unless given).
namespace ActiproSoftware.Text.Languages.DotNet.Implementation
{
    using System.Collections.Generic;
    using ActiproSoftware.Text.Implementation;
    using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting;
    using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting.Implementation;

    public class DotNetClassificationTypeProvider
    {
        private static readonly string[] s_keys = { "Comment", "Identifier", "Keyword", "Number", "Operator", "String", "PreprocessorKeyword" };

        public DotNetClassificationTypeProvider()
            : this(AmbientHighlightingStyleRegistry.Instance)
        {
        }

        public DotNetClassificationTypeProvider(IHighlightingStyleRegistry registry)
        {
            Registry = registry;
        }

        public IHighlightingStyleRegistry Registry { get; }

        public IEnumerable<IClassificationType> RegisterAll()
        {
            var types = new List<IClassificationType>();
            foreach (string key in s_keys)
            {
                var type = new ClassificationType(key, key);
                // Each type gets a style with no color in this stub, whereas Actipro's provider
                // registers its default .NET highlighting colors.
                Registry.Register(type, new HighlightingStyle(null));
                types.Add(type);
            }
            return types;
        }
    }
}
