// Stand-in for the Actipro syntax editor (ActiproSoftware.SyntaxEditor, WPF): styles by classification type, in the order registered; a type without a style gets an empty one.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting.Implementation
{
    using System.Collections.Generic;
    using System.Linq;
    using ActiproSoftware.Text;

    public class HighlightingStyleRegistry : IHighlightingStyleRegistry
    {
        private readonly List<KeyValuePair<IClassificationType, IHighlightingStyle>> m_styles = new List<KeyValuePair<IClassificationType, IHighlightingStyle>>();

        public string Description { get; set; }

        public IEnumerable<IClassificationType> ClassificationTypes => m_styles.Select(s => s.Key).ToList();

        public IHighlightingStyle this[IClassificationType classificationType]
        {
            get
            {
                int index = m_styles.FindIndex(s => s.Key.Key == classificationType.Key);
                if (index < 0)
                {
                    Register(classificationType, new HighlightingStyle(null));
                    index = m_styles.Count - 1;
                }
                return m_styles[index].Value;
            }
        }

        public void Register(IClassificationType classificationType, IHighlightingStyle style) => Register(classificationType, style, false);

        public void Register(IClassificationType classificationType, IHighlightingStyle style, bool overwriteExisting)
        {
            int index = m_styles.FindIndex(s => s.Key.Key == classificationType.Key);
            if (index < 0)
            {
                m_styles.Add(new KeyValuePair<IClassificationType, IHighlightingStyle>(classificationType, style));
            }
            else if (overwriteExisting)
            {
                m_styles[index] = new KeyValuePair<IClassificationType, IHighlightingStyle>(classificationType, style);
            }
        }
    }
}
