namespace Autodesk.iLogic.Core.UiBuilderStorage
{
    using System.Collections.Generic;
    using System.IO;
    using File = System.IO.File;
    using System.Linq;
    using System.Xml.Serialization;
    using Autodesk.iLogic.UiBuilderCore.Data;
    using Autodesk.iLogic.UiBuilderCore.Storage;
    using Inventor;

    /// <summary>
    /// The global forms: one XML file each (the form's name, .xml) in the forms folder, the "UI" folder of the
    /// first external rule folder of the options; a form added or removed is told through GlobalFormsEvents.
    /// </summary>
    public class UiFileStorage : UiStorage
    {
        private const string Extension = ".xml";
        private static readonly XmlSerializer s_serializer = new XmlSerializer(typeof(FormSpecification));

        public UiFileStorage(Application app)
        {
            var dirs = iLogicCentral.Instance?.CommonSettings?.ExternalRuleDirs;
            DirectoryName = dirs != null && dirs.Count > 0 ? Path.Combine(dirs[0], "UI") : string.Empty;
        }

        public string DirectoryName { get; }

        private string FileOf(string formName) => Path.Combine(DirectoryName, formName + Extension);

        /// <summary>The forms, without the launcher page (which only lists them).</summary>
        public override ICollection<string> FormNames =>
            Directory.Exists(DirectoryName)
                ? Directory.GetFiles(DirectoryName, "*" + Extension).Select(Path.GetFileNameWithoutExtension).Where(n => n != FormSpecification.LauncherUiName).OrderBy(n => n).ToList()
                : new List<string>();

        public override bool ContainsForms => FormNames.Count > 0;
        public override bool HaveWriteAccess => DirectoryName.Length > 0;
        public override bool FormSpecificationExists(string formName) => File.Exists(FileOf(formName));
        public override bool IsReadOnly(string formName) => File.Exists(FileOf(formName)) && new FileInfo(FileOf(formName)).IsReadOnly;

        public override FormSpecification LoadFormSpecification(string formName) =>
            FormSpecificationExists(formName) ? FromXml(File.ReadAllText(FileOf(formName))) : new FormSpecification(formName);

        /// <summary>Writes the form's file; a new form changes the list of global forms (GlobalFormsEvents).</summary>
        public override void SaveFormSpecification(FormSpecification formSpec)
        {
            bool isNew = !FormSpecificationExists(formSpec.Name);
            Directory.CreateDirectory(DirectoryName);
            File.WriteAllText(FileOf(formSpec.Name), ToXml(formSpec));
            if (isNew)
                GlobalFormsEvents.OnFormsListChanged(false);
        }

        public override void DeleteFormSpecification(string formName)
        {
            File.Delete(FileOf(formName));
            GlobalFormsEvents.OnFormRemoved(formName);
        }

        public override void DeleteAll()
        {
            foreach (string name in FormNames)
                DeleteFormSpecification(name);
        }

        public override void Rename(string oldName, string newName)
        {
            if (!FormSpecificationExists(oldName))
                return;
            FormSpecification spec = LoadFormSpecification(oldName);
            spec.Name = newName;
            SaveFormSpecification(spec);
            DeleteFormSpecification(oldName);
        }

        internal static string ToXml(FormSpecification spec)
        {
            using (var writer = new StringWriter())
            {
                s_serializer.Serialize(writer, spec);
                return writer.ToString();
            }
        }

        internal static FormSpecification FromXml(string xml)
        {
            using (var reader = new StringReader(xml))
                return (FormSpecification)s_serializer.Deserialize(reader);
        }

        /// <summary>Opens the forms' folder in the system's file browser (made first when it is missing).</summary>
        public void LaunchDirectories()
        {
            if (DirectoryName.Length == 0)
                return;
            Directory.CreateDirectory(DirectoryName);
            System.Diagnostics.Process.Start(DirectoryName);
        }
    }
}
