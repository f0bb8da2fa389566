/*
 * Keeps a document's forms in its attribute sets, so they are saved inside the document file. Each
 * form gets one set, named with a fixed prefix plus a fresh GUID, holding two string attributes:
 * the form's name and its specification as XML from UiFileStorage. Every lookup scans the prefixed
 * sets and matches on the Name attribute, so a set's own name never changes after it is made.
 * Loading a missing form yields a new empty specification rather than null.
 */
namespace Autodesk.iLogic.Core.UiBuilderStorage
{
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.iLogic.UiBuilderCore.Data;
    using Autodesk.iLogic.UiBuilderCore.Storage;
    using Inventor;

    /// <summary>
    /// The forms of a document: one attribute set each (the form's name and its specification's XML), saved with
    /// the document.
    /// </summary>
    public class UiAttributeStorage : UiStorage
    {
        private const string SetPrefix = "iLogicForm_";
        private const string NameAttribute = "Name";
        private const string SpecAttribute = "Spec";
        private readonly Document m_doc;

        public UiAttributeStorage(Document doc)
        {
            m_doc = doc;
        }

        /// <summary>
        /// The list is a snapshot taken on each read, so DeleteAll can delete sets while it loops
        /// over them.
        /// </summary>
        private IEnumerable<AttributeSet> FormSets =>
            m_doc.AttributeSets.Cast<AttributeSet>().Where(s => s.Name.StartsWith(SetPrefix, System.StringComparison.Ordinal)).ToList();

        /// <summary>
        /// Matching is exact and case-sensitive; when two sets hold the same name, the first one
        /// found wins.
        /// </summary>
        private AttributeSet FindSet(string formName) =>
            FormSets.FirstOrDefault(s => (string)s.get_Item(NameAttribute).Value == formName);

        /// <summary>The forms, without the launcher page (which only lists them).</summary>
        public override ICollection<string> FormNames =>
            FormSets.Select(s => (string)s.get_Item(NameAttribute).Value).Where(n => n != FormSpecification.LauncherUiName).ToList();
        public override bool ContainsForms => FormSets.Any();
        /// <summary>
        /// The document's attributes are writable, so every form counts as editable here.
        /// </summary>
        public override bool HaveWriteAccess => true;
        public override bool FormSpecificationExists(string formName) => FindSet(formName) != null;
        public override bool IsReadOnly(string formName) => false;

        public override FormSpecification LoadFormSpecification(string formName)
        {
            AttributeSet set = FindSet(formName);
            return set != null ? UiFileStorage.FromXml((string)set.get_Item(SpecAttribute).Value) : new FormSpecification(formName);
        }

        public override void SaveFormSpecification(FormSpecification formSpec)
        {
            AttributeSet set = FindSet(formSpec.Name);
            if (set == null)
            {
                // "N" writes the GUID as 32 hex digits without dashes, so the set name does not
                // depend on the form's name.
                set = m_doc.AttributeSets.Add(SetPrefix + System.Guid.NewGuid().ToString("N"));
                set.Add(NameAttribute, ValueTypeEnum.kStringType, formSpec.Name);
                set.Add(SpecAttribute, ValueTypeEnum.kStringType, UiFileStorage.ToXml(formSpec));
            }
            else
            {
                // An existing form keeps its set and Name attribute; only the XML is replaced.
                set.get_Item(SpecAttribute).Value = UiFileStorage.ToXml(formSpec);
            }
        }

        /// <summary>
        /// A name with no set is ignored.
        /// </summary>
        public override void DeleteFormSpecification(string formName) => FindSet(formName)?.Delete();

        public override void DeleteAll()
        {
            foreach (AttributeSet set in FormSets)
                set.Delete();
        }

        public override void Rename(string oldName, string newName)
        {
            if (!FormSpecificationExists(oldName))
                return;
            FormSpecification spec = LoadFormSpecification(oldName);
            spec.Name = newName;
            AttributeSet set = FindSet(oldName);
            // Both attributes change because the specification's XML also carries the form's name;
            // the set's GUID name stays.
            set.get_Item(NameAttribute).Value = newName;
            set.get_Item(SpecAttribute).Value = UiFileStorage.ToXml(spec);
        }

        public Document Document => m_doc;

        /// <summary>The document's form that shows when the document is placed as a component, or null.</summary>
        public FormSpecification FindShowOnPlaceComponentForm() =>
            FormNames.Select(LoadFormSpecification).FirstOrDefault(f => f != null && f.ShowOnPlaceComponent);
    }
}
