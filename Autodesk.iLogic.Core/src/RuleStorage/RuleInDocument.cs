/*
 * Reads and writes a document rule's data as named attributes in the rule's own attribute set.
 * Getters fall back to a default when an attribute is absent (an empty string, 0, -1 or null), and
 * setters go through SetValue, which adds an attribute on first write and overwrites it
 * afterwards. Parameter and referenced-assembly lists are kept as byte arrays of serialized string
 * lists. A rule's identity is its Document plus its attribute set's name, which IsValid and
 * RefersToTheSameRule compare.
 */
namespace iLogic.RuleStorage
{
    using System.Collections.Generic;
    using System.Linq;
    using Inventor;

    /// <summary>
    /// A rule kept in a document: one attribute set of its own (name, text, options, version, the parameters it
    /// uses, its referenced assemblies), listed in order by the document's rule list (DocumentRuleList).
    /// </summary>
    public class RuleInDocument : RuleBase, ILmiRule
    {
        /// <summary>
        /// These strings are the attribute names already saved in documents; renaming one makes its
        /// getter miss the existing data and return its default.
        /// </summary>
        internal const string NameAttribute = "Name";
        private const string TextAttribute = "Text";
        private const string FlagsAttribute = "Flags";
        private const string VersionAttribute = "Version";
        private const string ExecTextAttribute = "ExecText";
        private const string CodeblocksAttribute = "CodeblocksData";
        private const string ParamsAttribute = "Parameters";
        private const string ParamKeysAttribute = "ParameterKeys";
        private const string RefAssemsAttribute = "RefAssems";
        public const int CurrentVersion = 20240101;

        internal RuleInDocument(Document document, AttributeSet attributeSet)
        {
            Document = document;
            AttributeSet = attributeSet;
        }

        public Document Document { get; }
        public AttributeSet AttributeSet { get; }

        public override string Name
        {
            get => GetString(NameAttribute);
            set => SetValue(NameAttribute, ValueTypeEnum.kStringType, value);
        }

        public override string RuleText
        {
            get => GetString(TextAttribute);
            // Null is stored as an empty string, so the stored text never reads back as null.
            set => SetValue(TextAttribute, ValueTypeEnum.kStringType, value ?? string.Empty);
        }

        public string RawRuleText
        {
            get => RuleText;
            set => RuleText = value;
        }

        public string RuleExecText
        {
            get => GetString(ExecTextAttribute);
            set => SetValue(ExecTextAttribute, ValueTypeEnum.kStringType, value ?? string.Empty);
        }

        public string CodeblocksData
        {
            get => GetString(CodeblocksAttribute);
            set => SetValue(CodeblocksAttribute, ValueTypeEnum.kStringType, value ?? string.Empty);
        }

        /// <summary>
        /// Codeblocks mode is marked only by non-empty CodeblocksData; setting it to null or ""
        /// turns the mode off.
        /// </summary>
        public bool IsCodeblocks => CodeblocksData.Length > 0;

        /// <summary>
        /// A rule saved without a Version attribute reads as version 0.
        /// </summary>
        public int Version => AttributeSet.get_NameIsUsed(VersionAttribute) ? System.Convert.ToInt32(AttributeSet.get_Item(VersionAttribute).Value) : 0;

        public void SetVersion(int version) => SetValue(VersionAttribute, ValueTypeEnum.kIntegerType, version);

        public RuleOptions RuleOptions
        {
            // Each read returns a new RuleOptions, so changing its flags in place writes nothing
            // back; the object must be assigned to RuleOptions again, as Suppressed does.
            get => new RuleOptions { Flags = AttributeSet.get_NameIsUsed(FlagsAttribute) ? System.Convert.ToInt32(AttributeSet.get_Item(FlagsAttribute).Value) : 0 };
            set => SetValue(FlagsAttribute, ValueTypeEnum.kIntegerType, value.Flags);
        }

        public bool Suppressed
        {
            get => RuleOptions.IsSuppressed;
            set
            {
                // Read, change, write back, so that the other flag bits are kept and only the
                // suppressed bit changes.
                var options = RuleOptions;
                options.IsSuppressed = value;
                RuleOptions = options;
            }
        }

        /// <summary>The rule still stands in its document's list.</summary>
        public bool IsValid() => new DocumentRuleList(Document).Contains(AttributeSet.Name);

        /// <summary>
        /// The rule's Name is not compared, so a renamed rule still matches as long as its document
        /// object and attribute set name are the same.
        /// </summary>
        public bool RefersToTheSameRule(RuleInDocument other) =>
            other != null && other.Document == Document && other.AttributeSet.Name == AttributeSet.Name;

        public void Refresh()
        {
        }

        /// <summary>The parameters that the rule uses (written when it is compiled): which trigger it.</summary>
        public int SetParamList(List<CadParamWithName> paramsIdent)
        {
            // Each entry is "I" or "O" for input or output, then the document path, "|" and the
            // parameter name; for example, an output x with an empty path becomes "O|x".
            var entries = paramsIdent.Select(p => (p.IsOutput ? "O" : "I") + p.DocumentPath + "|" + p.Name).ToList();
            SetValue(ParamsAttribute, ValueTypeEnum.kByteArrayType, NoNameBinarySerializerUtil.StringListToByteArray(entries));
            return 0;
        }

        /// <summary>Fills the list with the rule's parameters that are found; 0, or -1 when the rule has no list.</summary>
        public int GetParamList(ref List<CadParamWithName> paramsIdent, InventorServerObject app)
        {
            if (!AttributeSet.get_NameIsUsed(ParamsAttribute))
                return -1;
            // Each entry is read back this way: its first character is the direction, the text up
            // to the first "|" is the document path, and the rest is the parameter name.
            foreach (string entry in NoNameBinarySerializerUtil.ByteArrayToStringList((byte[])AttributeSet.get_Item(ParamsAttribute).Value))
            {
                int bar = entry.IndexOf('|');
                string docPath = entry.Substring(1, bar - 1);
                // An empty path means the rule's own document, and a path whose document is not
                // open also falls back to the rule's document.
                Document doc = docPath.Length == 0 ? Document : CadDocUtil.FindOpenDoc(app, docPath) ?? Document;
                Parameter parameter = ParamUtil.FindParameter(doc, entry.Substring(bar + 1));
                // Parameters that are not found are skipped, so the filled list can be shorter
                // than the stored one.
                if (parameter != null)
                    paramsIdent.Add(new CadParamWithName(parameter, entry.Substring(bar + 1), docPath) { IsOutput = entry[0] == 'O' });
            }
            return 0;
        }

        /// <summary>The names of the parameters in the rule's list (none before it is compiled).</summary>
        public List<string> GetParamNames()
        {
            if (!AttributeSet.get_NameIsUsed(ParamsAttribute))
                return new List<string>();
            // Keeps the text after the first "|", so "O|x" gives "x".
            return NoNameBinarySerializerUtil.ByteArrayToStringList((byte[])AttributeSet.get_Item(ParamsAttribute).Value)
                .Select(e => e.Substring(e.IndexOf('|') + 1)).ToList();
        }

        /// <summary>
        /// Each key is kept as its ToString text in a serialized string list.
        /// </summary>
        public void SetParameterRefKeys(List<ParameterReferenceKey> keys) =>
            SetValue(ParamKeysAttribute, ValueTypeEnum.kByteArrayType, NoNameBinarySerializerUtil.StringListToByteArray(keys.Select(k => k.ToString()).ToList()));

        public int SetRefAssems(List<string> refAssems)
        {
            SetValue(RefAssemsAttribute, ValueTypeEnum.kByteArrayType, NoNameBinarySerializerUtil.StringListToByteArray(refAssems));
            return 0;
        }

        /// <summary>
        /// Returns null, not an empty list, when no assemblies were ever stored.
        /// </summary>
        public List<string> GetRefAssems() =>
            AttributeSet.get_NameIsUsed(RefAssemsAttribute) ? NoNameBinarySerializerUtil.ByteArrayToStringList((byte[])AttributeSet.get_Item(RefAssemsAttribute).Value) : null;

        public void ClearParamSets()
        {
            // Only the parameter list and its keys are deleted; the referenced assemblies stay.
            foreach (string name in new[] { ParamsAttribute, ParamKeysAttribute })
                if (AttributeSet.get_NameIsUsed(name))
                    AttributeSet.get_Item(name).Delete();
            RuleExecText = string.Empty;
        }

        private string GetString(string name) =>
            AttributeSet.get_NameIsUsed(name) ? System.Convert.ToString(AttributeSet.get_Item(name).Value) : string.Empty;

        /// <summary>
        /// The value type is used only when the attribute is first added; an existing attribute
        /// just takes the new value.
        /// </summary>
        private void SetValue(string name, ValueTypeEnum type, object value)
        {
            if (AttributeSet.get_NameIsUsed(name))
                AttributeSet.get_Item(name).Value = value;
            else
                AttributeSet.Add(name, type, value);
        }

        public override string ToString() => Name;
    }
}
