/*
 * Reads and writes a rule stored on a client browser node as attributes. Rule text and executable
 * text are strings in the base "LmiAttribs" set, and option flags are an integer flag there.
 * Parameter references, their documents and referenced assemblies live in separate sibling
 * attribute sets. A node counts as a rule only when its stored type is Rule. Text and flags are
 * cached in fields after a read, setters write through to the attributes, and parameter data is
 * read back as reference keys that pair each stored byte array with the document path at the same
 * position.
 */
namespace iLogic
{
    using Autodesk.iLogic.Interfaces;
    using iLogic.RuleStorage;
    using Inventor;
    using System;
    using System.Collections.Generic;

    [Serializable]
    internal class LmiRuleNode : LmiBrowserNode, ILmiRule
    {
        /// <summary>
        /// Several methods below use these names as literals rather than through the constants, so
        /// renaming an attribute means changing both places.
        /// </summary>
        private const string ruleTextName = "LmiRuleText";
        private const string ruleExecTextName = "LmiRuleExecText";
        private const string ruleFlagsName = "LmiRuleFlags";
        private const string ruleParamsSetName = "LmiRuleParams";
        private const string ruleParamsDocsSetName = "LmiRuleParamDocs";
        private const string ruleLmiParamsSetName = "LmiRuleLmiParams";
        private const string ruleLmiParamsDocsSetName = "LmiRuleLmiParamDocs";
        private const string ruleRefAssemsSetName = "LmiRuleRefAssems";
        private string m_ruleText;
        private string m_ruleExecText;
        private int m_ruleFlags;
        private RuleOptions m_ruleOptions;

        public LmiRuleNode(BrowserNodeDefinition nodeDef) : this((Inventor.ClientBrowserNodeDefinition)nodeDef)
        {
        }

        public LmiRuleNode(Inventor.ClientBrowserNodeDefinition nodeDef) : base(nodeDef)
        {
            // -1 marks the flags cache as empty, and RuleFlags reads the attribute until a value
            // is set.
            this.m_ruleFlags = -1;
            this.m_ruleOptions = new RuleOptions();
        }

        public int CreateRule()
        {
            return base.Create(LmiNodeId.Rule);
        }

        /// <summary>
        /// Stricter than the base check: the type must be exactly Rule, not merely above Invalid.
        /// </summary>
        public override bool IsValid()
        {
            return ((this.m_type == LmiNodeId.Rule) && (this.m_baseAttribSet != null));
        }

        /// <summary>
        /// Returns 0 when the node is already a rule; otherwise it delegates to Create, which adds
        /// the type and version attributes and may return -1.
        /// </summary>
        public int MakeValid()
        {
            if (this.IsValid())
            {
                return 0;
            }
            return base.Create(LmiNodeId.Rule);
        }

        public void Refresh()
        {
        }

        public bool VersionIsCurrent
        {
            get
            {
                int currVer = this.Version;
                // Accepts versions from the current constant through 30 above it inclusive; a node
                // that was never versioned reads 0 and so is not current.
                return currVer >= 20090209 && currVer <= 20090239;
            }
        }

        public bool IsCodeblocks
        {
            get
            {
                return false;
            }
        }

        public string CodeblocksData
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        public string RuleText
        {
            get
            {
                // Only non-empty text is cached, so an empty rule is read from the attribute again
                // on every access.
                if (!string.IsNullOrEmpty(this.m_ruleText))
                {
                    return this.m_ruleText;
                }
                this.m_ruleText = this.GetRuleTextAttrib("LmiRuleText");
                return this.m_ruleText;
            }
            set
            {
                this.m_ruleText = value;
                this.SetRuleTextAttrib("LmiRuleText", value);
            }
        }

        public string RawRuleText
        {
            get
            {
                return this.RuleText;
            }
            set
            {
                this.RuleText = value;
            }
        }

        /// <summary>
        /// Loads and caches the text as a side effect; an invalid node or a missing attribute
        /// yields an empty string and false.
        /// </summary>
        public bool HasRuleText()
        {
            if (!string.IsNullOrEmpty(this.m_ruleText))
            {
                return true;
            }
            this.m_ruleText = this.GetRuleTextAttrib("LmiRuleText");
            return (this.m_ruleText.Length > 0);
        }

        public string RuleExecText
        {
            get
            {
                if (!string.IsNullOrEmpty(this.m_ruleExecText))
                {
                    return this.m_ruleExecText;
                }
                this.m_ruleExecText = this.GetRuleTextAttrib("LmiRuleExecText");
                return this.m_ruleExecText;
            }
            set
            {
                this.m_ruleExecText = value;
                this.SetRuleTextAttrib("LmiRuleExecText", this.m_ruleExecText);
            }
        }

        public bool HasRuleExecText()
        {
            if (!string.IsNullOrEmpty(this.m_ruleExecText))
            {
                return true;
            }
            this.m_ruleExecText = this.GetRuleTextAttrib("LmiRuleExecText");
            return (this.m_ruleExecText.Length > 0);
        }

        public bool HasCompileError { get; set; }

        /// <summary>
        /// Returns -1 with no base set and 0 otherwise; the value is stored as a string attribute,
        /// created when absent.
        /// </summary>
        private int SetRuleTextAttrib(string attribName, string ruleText)
        {
            if (this.m_baseAttribSet == null)
            {
                return -1;
            }
            if (this.m_baseAttribSet.get_NameIsUsed(attribName))
            {
                this.m_baseAttribSet.get_Item(attribName).Value = ruleText;
            }
            else
            {
                this.m_baseAttribSet.Add(attribName, ValueTypeEnum.kStringType, ruleText);
            }
            return 0;
        }

        /// <summary>
        /// Returns an empty string when the node is not a valid rule or the attribute is missing,
        /// which lets callers test Length directly.
        /// </summary>
        private string GetRuleTextAttrib(string attribName)
        {
            if (!this.IsValid())
            {
                return "";
            }
            if (this.m_baseAttribSet.get_NameIsUsed(attribName))
            {
                return this.m_baseAttribSet.get_Item(attribName).Value.ToString();
            }
            return "";
        }

        /// <summary>
        /// Private accessor backing RuleOptions. The getter does not store what it reads, so until
        /// a value is set each call rereads the attribute. It yields -1 for a non-rule node or a
        /// missing base set, and 0 when the flag attribute is absent.
        /// </summary>
        private int RuleFlags
        {
            get
            {
                // if we have a cached value in m_ruleFlags use it
                if (m_ruleFlags != -1)
                {
                    return m_ruleFlags;
                }

                // if the node is not a rule return -1
                if (m_type != LmiNodeId.Rule)
                {
                    return -1;
                }

                // get rule flags from this base node
                return get_BaseFlags(ruleFlagsName);
            }
            set
            {
                // Skipping equal values avoids a redundant attribute write; because the cache
                // starts at -1, setting -1 writes nothing.
                if (m_ruleFlags == value)
                {
                    return;
                }

                // store in m_ruleFlags
                m_ruleFlags = value;

                // store in node set
                set_BaseFlags(ruleFlagsName, value);
            }
        }

        /// <summary>
        /// The getter refreshes Flags on the same cached RuleOptions instance every time, so
        /// callers holding an earlier reference see it change. The setter keeps the passed object
        /// and persists only its Flags.
        /// </summary>
        public RuleOptions RuleOptions
        {
            get
            {
                m_ruleOptions.Flags = RuleFlags;
                return m_ruleOptions;
            }
            set
            {
                m_ruleOptions = value;

                RuleFlags = value.Flags;
            }
        }

        public bool Suppressed
        {
            get
            {
                return RuleOptions.IsSuppressed;
            }
            // Reassigning the modified options is what persists the change, because the
            // RuleOptions setter copies Flags into the flag attribute.
            set
            {
                RuleOptions options = RuleOptions;
                options.IsSuppressed = value;
                RuleOptions = options;
            }
        }

        public string DocDisplayName
        {
            get
            {
                // The cast to Document throws when the node definition's parent is not a document.
                return ((Document)this.NodeDef.Parent).DisplayName;
            }
        }

        /// <summary>
        /// Deletes the parameter sets and parameter-document sets of both families and empties the
        /// executable text. Document sets are deleted even though needDocs is false, because the
        /// lookup still fetches a document set that already exists.
        /// </summary>
        public void ClearParamSets()
        {
            AttributeSet oAttribSet = null;
            AttributeSet oAttribSetDocs = null;
            this.GetParamAttribSets(ref oAttribSet, false, ref oAttribSetDocs, false);
            if (oAttribSet != null)
            {
                oAttribSet.Delete();
            }
            if (oAttribSetDocs != null)
            {
                oAttribSetDocs.Delete();
            }
            // Reset before the second lookup: it assigns the references only for sets it finds, so
            // stale values would otherwise cause the already deleted sets to be deleted again.
            oAttribSet = null;
            oAttribSetDocs = null;
            this.GetLmiParamAttribSets(ref oAttribSet, false, ref oAttribSetDocs, false);
            if (oAttribSet != null)
            {
                oAttribSet.Delete();
            }
            if (oAttribSetDocs != null)
            {
                oAttribSetDocs.Delete();
            }
            this.RuleExecText = "";
        }

        /// <summary>
        /// Returns false when the parameter set is missing and doCreate is false. The document set
        /// is fetched whenever it is present; when absent it matters only if needDocs is set, and
        /// then it is created or the call fails. Example: set present, documents absent, needDocs
        /// true and doCreate false give false with oAttribSet already assigned.
        /// </summary>
        private bool GetParamAttribSets(ref AttributeSet oAttribSet, bool needDocs, ref AttributeSet oAttribSetDocs, bool doCreate)
        {
            if (this.m_attribSets.get_NameIsUsed("LmiRuleParams"))
            {
                oAttribSet = this.m_attribSets.get_Item("LmiRuleParams");
            }
            else
            {
                if (!doCreate)
                {
                    return false;
                }
                oAttribSet = this.m_attribSets.Add("LmiRuleParams", false);
            }
            if (this.m_attribSets.get_NameIsUsed("LmiRuleParamDocs"))
            {
                oAttribSetDocs = this.m_attribSets.get_Item("LmiRuleParamDocs");
            }
            else
            {
                if (!needDocs)
                {
                    return true;
                }
                if (!doCreate)
                {
                    return false;
                }
                oAttribSetDocs = this.m_attribSets.Add("LmiRuleParamDocs", false);
            }
            return true;
        }

        public int SetParamList(List<CadParamWithName> paramsIdent)
        {
            // obsolete
            return -1;
        }

        public int GetParamList(ref List<CadParamWithName> paramsIdent, InventorServerObject app)
        {
            // obsolete
            return -1;
        }

        public bool HasParam(Parameter param, Document doc, InventorServerObject app)
        {
            // obsolete
            return false;
        }

        public bool DeleteParam(Parameter param, Document doc, InventorServerObject app)
        {
            // obsolete
            return true;
        }

        /// <summary>
        /// Same lookup rules as GetParamAttribSets, applied to the LmiRuleLmiParams set and its
        /// document set.
        /// </summary>
        private bool GetLmiParamAttribSets(ref AttributeSet oAttribSet, bool needDocs, ref AttributeSet oAttribSetDocs, bool doCreate)
        {
            if (this.m_attribSets.get_NameIsUsed("LmiRuleLmiParams"))
            {
                oAttribSet = this.m_attribSets.get_Item("LmiRuleLmiParams");
            }
            else
            {
                if (!doCreate)
                {
                    return false;
                }
                oAttribSet = this.m_attribSets.Add("LmiRuleLmiParams", false);
            }
            if (this.m_attribSets.get_NameIsUsed("LmiRuleLmiParamDocs"))
            {
                oAttribSetDocs = this.m_attribSets.get_Item("LmiRuleLmiParamDocs");
            }
            else
            {
                if (!needDocs)
                {
                    return true;
                }
                if (!doCreate)
                {
                    return false;
                }
                oAttribSetDocs = this.m_attribSets.Add("LmiRuleLmiParamDocs", false);
            }
            return true;
        }

        public int SetRefAssems(List<string> refAssems)
        {
            // V2: this is a very delicate operation and we do not use it anymore
            return 0;
        }

        /// <summary>
        /// Returns null when no referenced-assembly set exists; otherwise it returns every
        /// attribute value as a string in the set's order, possibly as an empty list.
        /// </summary>
        public List<string> GetRefAssems()
        {
            AttributeSet oAttribSet = null;
            if (this.m_attribSets.get_NameIsUsed("LmiRuleRefAssems"))
            {
                oAttribSet = this.m_attribSets.get_Item("LmiRuleRefAssems");
            }
            if (oAttribSet == null)
            {
                return null;
            }
            List<string> list = new List<string>();
            foreach (Inventor.Attribute item in oAttribSet)
            {
                list.Add(item.Value.ToString());
            }
            return list;
        }


        public List<ParameterReferenceKey> GetParameterRefKeys(Document doc)
        {
            if (!IsValid())
            {
                return null;
            }

            // if no indicators exist, it is too expensive to resolve PIDs
            if (!HasRuleExecText())
            {
                return null;
            }

            // Document paths are required only for assemblies; for other document types a document
            // set is still read when present.
            bool docIsAssemble = (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject);
            Inventor.AttributeSet oAttribSet = null;
            Inventor.AttributeSet oAttribSetDocs = null;
            if (!GetParamAttribSets(ref oAttribSet, docIsAssemble, ref oAttribSetDocs, false))
            {
                return null;
            }

            List<ParameterReferenceKey> paramRefKeys = new List<ParameterReferenceKey>();
            // Inventor collections are 1-based. Attributes are paired with document paths by
            // position, so index 3 of the parameter set uses index 3 of the document set, or an
            // empty path when that set is shorter or absent.
            for (int i = 1, iCnt = oAttribSet.Count; i <= iCnt; ++i)
            {
                var attrib = oAttribSet[i];
                byte[] byteArr = attrib.Value as byte[];
                // An attribute whose name begins with O marks an optional argument; a value that
                // is not a byte array becomes null through the as cast.
                bool isOptArg = attrib.Name.Substring(0, 1) == "O";

                string docPath = string.Empty;
                if (oAttribSetDocs != null)
                {
                    if (i <= oAttribSetDocs.Count)
                    {
                        docPath = oAttribSetDocs[i].Value.ToString();
                    }
                }

                var key = new ParameterReferenceKey(byteArr, docPath, isOptArg);
                paramRefKeys.Add(key);
            }

            return paramRefKeys;
        }

        /// <summary>
        /// True only when the LmiRuleLmiParams set exists and holds at least one attribute. In an
        /// assembly the document set is also required, so a parameter set without one gives false.
        /// </summary>
        public bool HasLmiParameters(Document doc)
        {
            var docIsAssemble = doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject;

            AttributeSet oAttribSet = null;
            AttributeSet oAttribSetDocs = null;
            if (!GetLmiParamAttribSets(ref oAttribSet, docIsAssemble, ref oAttribSetDocs, false))
            {
                return false;
            }

            return oAttribSet.Count > 0;
        }
    }
}
