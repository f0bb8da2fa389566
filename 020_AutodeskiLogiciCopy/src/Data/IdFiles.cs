using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using Autodesk.iLogic.Common.Utility;

namespace Autodesk.iLogic.iCopy.Data
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false, ElementName="Redirections")]
    public class RedirectionsRoot 
    {
        private const double kCurrentSchemaVersion = 1.0;

        #region Constructors

        public RedirectionsRoot()
        {
            SchemaVersion = kCurrentSchemaVersion;
            LastSave = new LastSave();
            DatabaseRedirections = new Redirections();
            DocumentRedirections = new Redirections();
            LastSave.RedirectionRevID = System.Guid.NewGuid();
        }


        #endregion

        #region Properties

        public LastSave LastSave
        {
            get;
            set;
        }

        public FileLoc OldLoc
        {
            get;
            set;
        }

        public FileLoc NewLoc
        {
            get;
            set;
        }

        public Redirections DatabaseRedirections
        {
            get;
            set;
        }

        public Redirections DocumentRedirections
        {
            get;
            set;
        }

        [XmlAttribute()]
        public double SchemaVersion
        {
            get;
            set;
        }

        [XmlIgnore]
        public int Count
        {
            get
            { 
                return DatabaseRedirections.Count + DocumentRedirections.Count;
            }
        }

        #endregion Properties

        #region Methods

        void MakePathsRelative(Redirections redirections)
        {
            var newDirectory = new DirectoryInfo(Path.GetDirectoryName(NewLoc.FullPath));
            foreach (var redirection in redirections.Redirection)
            {
                var redirectionDirectory = new DirectoryInfo(Path.GetDirectoryName(redirection.NewLoc.FullPath));
                if (PathUtilities.PathsAreEqual(newDirectory.FullName, redirectionDirectory.FullName))
                {
                    redirection.NewLoc.RelPath = ".";
                }
                else
                {
                    var relativeDirectory = PathUtilities.GetRelativePath(newDirectory.FullName, redirectionDirectory.FullName);
                    redirection.NewLoc.RelPath = relativeDirectory;
                }
            }
        }

        internal void MakePathsRelative()
        {
            MakePathsRelative(DatabaseRedirections);
            MakePathsRelative(DocumentRedirections);
        }

        #endregion Methods
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class LastSave 
    {
        private string m_revisionID;

        #region Properties
        [XmlAttribute()]
        public string revisionID
        {
            get
            {
                return m_revisionID;
            }
            set
            {
                new System.Guid(value);   // will throw if format is invalid
                m_revisionID = value;
            }
        }

        [XmlAttribute()]
        public System.Guid RedirectionRevID
        {
            get;
            set;
        }
        #endregion Properties
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FileLoc 
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")] // used by XmlSerializer
        public string FullPath
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LibraryName
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RelPath
        {
            get;
            set;
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Redirections 
    {
        public Redirections()
        {
            _OnlyForXmlSerialization_Redirection = new System.Collections.Generic.List<Redirection>();
        }

        [System.Xml.Serialization.XmlElementAttribute("Redirection")]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")] // used by XmlSerializer
        public System.Collections.Generic.List<Redirection> _OnlyForXmlSerialization_Redirection
        {
            get;
            set;
        }

        public System.Collections.Generic.IList<Redirection> Redirection
        {
            get
            {
                return _OnlyForXmlSerialization_Redirection;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Count
        {
            get
            {
                return Redirection.Count;
            }
            set
            {
                _OnlyForXmlSerialization_Redirection.Capacity = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Redirection 
    {
        public FileLoc OldLoc
        {
            get;
            set;
        }

        public FileLoc NewLoc
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Index
        {
            get;
            set;
        }
    }
}
