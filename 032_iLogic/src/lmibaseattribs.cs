/*
 * Reads and writes a node's type, subtype, version and named integer flags as attributes in one
 * attribute set called "LmiAttribs" inside a supplied AttributeSets collection. The constructor
 * loads whatever values already exist. Create adds the set and stamps a type and version, and the
 * setters write through to the attributes while keeping the cached fields in step. A null
 * collection marks the object unsupported, and most operations then report -1 or do nothing
 * because the base set stays null.
 */
namespace iLogic
{
    using Inventor;
    using System;

    [Serializable]
    public class LmiBaseAttribs
    {
        /// <summary>
        /// Set only when the constructor receives a null collection, and Create then refuses to add
        /// anything.
        /// </summary>
        protected bool m_notSupported;
        protected LmiNodeId m_type;
        protected LmiNodeSubId m_subType;
        protected int m_version;
        protected AttributeSets m_attribSets;
        protected AttributeSet m_baseAttribSet;
        protected const string baseSetName = "LmiAttribs";
        protected const string typeAttribName = "LmiType";
        protected const string subTypeAttribName = "LmiSubType";
        protected const string versionAttribName = "LmiVersion";
        /// <summary>
        /// Same value that Create and SetCurrentVersion write as literals.
        /// </summary>
        public const int m_curVersion = 20090209;

        /// <summary>
        /// A missing attribute leaves its field at its default: Invalid for type and subtype, 0 for
        /// version. Type and subtype values are cast straight to the enum types, so the stored
        /// values must be integers.
        /// </summary>
        public LmiBaseAttribs(AttributeSets attribSets)
        {
            this.m_attribSets = attribSets;
            this.m_type = LmiNodeId.Invalid;
            this.m_subType = LmiNodeSubId.Invalid;
            if (this.m_attribSets == null)
            {
                this.m_notSupported = true;
            }
            else if (this.m_attribSets.get_NameIsUsed("LmiAttribs"))
            {
                this.m_baseAttribSet = this.m_attribSets.get_Item("LmiAttribs");
                if (this.m_baseAttribSet.get_NameIsUsed("LmiType"))
                {
                    Inventor.Attribute attrib = this.m_baseAttribSet.get_Item("LmiType");
                    this.m_type = (LmiNodeId)attrib.Value;
                }
                if (this.m_baseAttribSet.get_NameIsUsed("LmiSubType"))
                {
                    Inventor.Attribute attrib2 = this.m_baseAttribSet.get_Item("LmiSubType");
                    this.m_subType = (LmiNodeSubId)attrib2.Value;
                }
                if (this.m_baseAttribSet.get_NameIsUsed("LmiVersion"))
                {
                    Inventor.Attribute attrib3 = this.m_baseAttribSet.get_Item("LmiVersion");
                    this.m_version = Convert.ToInt32(attrib3.Value);
                }
            }
        }

        /// <summary>
        /// A node counts as valid only when a type above Invalid was read or created and the base
        /// set exists.
        /// </summary>
        public virtual bool IsValid()
        {
            if (this.m_type <= LmiNodeId.Invalid)
            {
                return false;
            }
            if (this.m_baseAttribSet == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns 0 on success and -1 when unsupported or when the set could not be added. An
        /// existing base set is reused, so the type and version attributes are added into it.
        /// </summary>
        public int Create(LmiNodeId type)
        {
            if (this.m_notSupported)
            {
                return -1;
            }
            if (this.m_baseAttribSet == null)
            {
                this.m_baseAttribSet = this.m_attribSets.Add("LmiAttribs", false);
            }
            if (this.m_baseAttribSet == null)
            {
                return -1;
            }
            this.m_type = type;
            this.m_baseAttribSet.Add("LmiType", ValueTypeEnum.kIntegerType, (int)this.m_type);
            this.m_version = 20090209;
            this.m_baseAttribSet.Add("LmiVersion", ValueTypeEnum.kIntegerType, this.m_version);
            return 0;
        }

        public LmiNodeId LmiType
        {
            get
            {
                return this.m_type;
            }
        }

        /// <summary>
        /// The getter reads the subtype attribute lazily when no subtype is cached and caches it
        /// once found. The setter writes the attribute, creating it if absent, and does nothing
        /// without a base set.
        /// </summary>
        public LmiNodeSubId SubType
        {
            get
            {
                Inventor.Attribute attrib;
                if (this.m_subType != LmiNodeSubId.Invalid)
                {
                    return this.m_subType;
                }
                if (this.m_baseAttribSet == null)
                {
                    return LmiNodeSubId.Invalid;
                }
                if (this.m_baseAttribSet.get_NameIsUsed("LmiSubType"))
                {
                    attrib = this.m_baseAttribSet.get_Item("LmiSubType");
                    this.m_subType = (LmiNodeSubId)attrib.Value;
                    return this.m_subType;
                }
                return LmiNodeSubId.Invalid;
            }
            set
            {
                if (this.m_baseAttribSet == null)
                {
                    return;
                }
                if (this.m_baseAttribSet.get_NameIsUsed("LmiSubType"))
                {
                    this.m_baseAttribSet.get_Item("LmiSubType").Value = (int)value;
                }
                else
                {
                    this.m_baseAttribSet.Add("LmiSubType", ValueTypeEnum.kIntegerType, (int)value);
                }
                this.m_subType = value;
            }
        }

        /// <summary>
        /// Writes or creates the version attribute and updates the cached version; returns -1
        /// without a base set.
        /// </summary>
        public int SetVersion(int version)
        {
            if (this.m_baseAttribSet == null)
            {
                return -1;
            }
            if (this.m_baseAttribSet.get_NameIsUsed("LmiVersion"))
            {
                this.m_baseAttribSet.get_Item("LmiVersion").Value = version;
            }
            else
            {
                this.m_baseAttribSet.Add("LmiVersion", ValueTypeEnum.kIntegerType, version);
            }
            this.m_version = version;
            return 0;
        }

        public virtual int SetCurrentVersion()
        {
            return this.SetVersion(20090209);
        }

        public virtual int Version
        {
            get
            {
                return this.m_version;
            }
        }

        /// <summary>
        /// Returns -1 when there is no base set and 0 when the named flags attribute is absent, so
        /// callers cannot tell an absent attribute from a stored 0.
        /// </summary>
        public int get_BaseFlags(string flagsName)
        {
            if (this.m_baseAttribSet == null)
            {
                return -1;
            }
            if (this.m_baseAttribSet.get_NameIsUsed(flagsName))
            {
                return Convert.ToInt32(this.m_baseAttribSet.get_Item(flagsName).Value);
            }
            return 0;
        }

        /// <summary>
        /// Silently skips the write when there is no base set; otherwise it overwrites or creates
        /// an integer attribute.
        /// </summary>
        public void set_BaseFlags(string flagsName, int value)
        {
            if (this.m_baseAttribSet != null)
            {
                if (this.m_baseAttribSet.get_NameIsUsed(flagsName))
                {
                    this.m_baseAttribSet.get_Item(flagsName).Value = value;
                }
                else
                {
                    this.m_baseAttribSet.Add(flagsName, ValueTypeEnum.kIntegerType, value);
                }
            }
        }
    }
}
