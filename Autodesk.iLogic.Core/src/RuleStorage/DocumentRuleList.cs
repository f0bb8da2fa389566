namespace iLogic.RuleStorage
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Inventor;

    /// <summary>
    /// The rules of a document in their order: the attribute set "iLogicRules" keeps the names of the rules' own
    /// sets as a byte array, and the next free set number.
    /// </summary>
    public class DocumentRuleList : IEnumerable<RuleInDocument>
    {
        private const string ListSetName = "iLogicRules";
        private const string OrderAttribute = "Order";
        private const string NextIdAttribute = "NextId";
        private const string RuleSetPrefix = "iLogicRule_";

        public DocumentRuleList(Document document) : this(document, false)
        {
        }

        /// <summary>With create, the list set is made at once (an empty list otherwise stays unwritten).</summary>
        public DocumentRuleList(Document document, bool create)
        {
            Document = document;
            if (create)
                EnsureListSet();
            RuleNameList = new RuleNameList(this);
        }

        public Document Document { get; }
        public RuleNameList RuleNameList { get; }

        private AttributeSet ListSet =>
            Document.AttributeSets.get_NameIsUsed(ListSetName) ? Document.AttributeSets.get_Item(ListSetName) : null;

        internal List<string> SetNames
        {
            get
            {
                var set = ListSet;
                return set == null || !set.get_NameIsUsed(OrderAttribute)
                    ? new List<string>()
                    : NoNameBinarySerializerUtil.ByteArrayToStringList((byte[])set.get_Item(OrderAttribute).Value);
            }
            set => EnsureListSet().get_Item(OrderAttribute).Value = NoNameBinarySerializerUtil.StringListToByteArray(value);
        }

        public int Count => SetNames.Count;
        public bool HasRules => Count > 0;

        internal bool Contains(string setName) => SetNames.Contains(setName);

        public bool NameIsUsed(string name) => GetRuleByName(name) != null;

        /// <summary>Names are compared without case, as rule names are.</summary>
        public RuleInDocument GetRuleByName(string name) =>
            this.FirstOrDefault(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>The same rule read again from the document (null once it is deleted).</summary>
        public RuleInDocument ReloadRule(RuleInDocument rule) => this.FirstOrDefault(r => r.RefersToTheSameRule(rule));

        public string EnsureUniqueName(string name)
        {
            string unique = name;
            for (int i = 1; NameIsUsed(unique); i++)
                unique = name + "_" + i.ToString(CultureInfo.InvariantCulture);
            return unique;
        }

        public RuleInDocument AddByName(string name, bool isCodeblocks) => AddByName(name, isCodeblocks, RuleInDocument.CurrentVersion);

        /// <summary>A new empty rule at the end of the list; null when the name is empty or used.</summary>
        public RuleInDocument AddByName(string name, bool isCodeblocks, int version)
        {
            if (string.IsNullOrWhiteSpace(name) || NameIsUsed(name))
                return null;
            AttributeSet listSet = EnsureListSet();
            var idAttribute = listSet.get_Item(NextIdAttribute);
            int id = Convert.ToInt32(idAttribute.Value);
            idAttribute.Value = id + 1;
            string setName = RuleSetPrefix + id.ToString(CultureInfo.InvariantCulture);
            var rule = new RuleInDocument(Document, Document.AttributeSets.Add(setName)) { Name = name, RuleText = string.Empty };
            rule.SetVersion(version);
            rule.RuleOptions = new RuleOptions();
            if (isCodeblocks)
                rule.CodeblocksData = "{}";
            var names = SetNames;
            names.Add(setName);
            SetNames = names;
            return rule;
        }

        /// <summary>Takes the rule out of the list and removes its set.</summary>
        public void Remove(RuleInDocument rule)
        {
            Autodesk.iLogic.Core.ManagedGroupsRuleDeleteListener.RuleDeleted(Document, rule.Name);
            var names = SetNames;
            if (names.Remove(rule.AttributeSet.Name))
                SetNames = names;
            if (Document.AttributeSets.get_NameIsUsed(rule.AttributeSet.Name))
                rule.AttributeSet.Delete();
        }

        private AttributeSet EnsureListSet()
        {
            var set = ListSet;
            if (set == null)
            {
                set = Document.AttributeSets.Add(ListSetName);
                set.Add(OrderAttribute, ValueTypeEnum.kByteArrayType, NoNameBinarySerializerUtil.StringListToByteArray(new List<string>()));
                set.Add(NextIdAttribute, ValueTypeEnum.kIntegerType, 1);
            }
            return set;
        }

        public IEnumerator<RuleInDocument> GetEnumerator()
        {
            foreach (string setName in SetNames)
                if (Document.AttributeSets.get_NameIsUsed(setName))
                    yield return new RuleInDocument(Document, Document.AttributeSets.get_Item(setName));
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
