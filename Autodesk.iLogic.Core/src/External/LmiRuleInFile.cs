namespace iLogic
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// An external rule: a rule file (.iLogicVb, .vb, .txt) in one of the options' rule folders; its text is read
    /// from the file and written back by SaveToFile. Options are not kept in the file.
    /// </summary>
    public class LmiRuleInFile : ILmiRule
    {
        private string m_text;

        public LmiRuleInFile(string fileName)
        {
            FileName = Path.GetFullPath(fileName);
        }

        public string FileName { get; }

        public string Name
        {
            get => Path.GetFileNameWithoutExtension(FileName);
            set => throw new InvalidOperationException("An external rule is renamed through its file.");
        }

        /// <summary>Empty: the rule is compiled from its text (no compiled library stands for it).</summary>
        public string AssemblyName => string.Empty;

        public string RuleText
        {
            get => m_text ?? (m_text = File.Exists(FileName) ? File.ReadAllText(FileName) : string.Empty);
            set => m_text = value;
        }

        public string RawRuleText
        {
            get => RuleText;
            set => RuleText = value;
        }

        public string CodeblocksData { get => string.Empty; set { } }
        public bool IsCodeblocks => false;
        public RuleOptions RuleOptions { get; set; } = new RuleOptions();

        public bool Suppressed
        {
            get => RuleOptions.IsSuppressed;
            set => RuleOptions.IsSuppressed = value;
        }

        public bool IsValid() => File.Exists(FileName);

        public void SaveToFile() => File.WriteAllText(FileName, RuleText, Encoding.UTF8);

        /// <summary>Reads the file again at the next use.</summary>
        public void Refresh() => m_text = null;

        public void ClearParamSets()
        {
        }
    }
}
