/*
 * Reads a library folder into one style collection per kind whose file exists, reports the
 * library's version and write access from those collections and the file system, and edits styles
 * by calling Save on every collection an edit touches before the call returns. The collections sit
 * in a dictionary keyed by internal name: the constructor fills it, Import may add to it, and
 * nothing here removes an entry. Each public edit first clears the stored refusal message, and a
 * refused delete or rename sets it, so StatusText shows that refusal until the next edit. Only
 * Migrate tests its own allowance; ImportStyle, DeleteStyle and RenameStyle do not test
 * EditingAllowed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Xml.Linq;

namespace Autodesk.AutodeskInventor.StyleManager
{
    /// <summary>
    /// A style library: a folder holding one style file per collection kind (StyleLibraryInfos).
    /// Every change is written to the files at once.
    /// </summary>
    public class StyleLibrary
    {
        public enum VersionStatusEnum
        {
            kCurrentVersion,
            kOlderVersion,
            kNewerVersion
        }

        public enum ReadWriteStatusEnum
        {
            kReadWriteAccess,
            kReadOnlyAccess
        }

        /// <summary>The style file version this program writes.</summary>
        internal const int CurrentVersion = 2;

        /// <summary>
        /// Keyed by StyleLibraryInfo.InternalName. It holds only the kinds whose file existed when
        /// the library was read, plus any kind that Import has added since.
        /// </summary>
        private readonly Dictionary<string, StyleCollection> _collections = new Dictionary<string, StyleCollection>();

        /// <summary>The message of the last refused change, shown until the next change.</summary>
        private string _message;

        /// <summary>
        /// Shared by every library. The list order sets the order in which files are read, and each
        /// entry carries its own icon index.
        /// </summary>
        public static List<StyleLibraryInfo> StyleLibraryInfos { get; } = new List<StyleLibraryInfo>
        {
            new StyleLibraryInfo("DimensionStyles", "Dimension Styles.xml", 0),
            new StyleLibraryInfo("LeaderStyles", "Leader Styles.xml", 1),
            new StyleLibraryInfo("TextStyles", "Text Styles.xml", 2),
            new StyleLibraryInfo("Layers", "Layers.xml", 3)
        };

        internal StyleLibrary(string folderPath)
        {
            FolderPath = folderPath;
            foreach (StyleLibraryInfo info in StyleLibraryInfos)
            {
                string fileName = Path.Combine(folderPath, info.FileName);
                // A missing file is skipped, so an empty folder gives a library with no
                // collections. Nothing here catches an exception from Load, so one unreadable file
                // makes the whole constructor fail.
                if (File.Exists(fileName))
                {
                    _collections[info.InternalName] = StyleCollection.Load(this, info, fileName);
                }
            }
        }

        internal string FolderPath { get; }

        /// <summary>
        /// With no collections, DefaultIfEmpty makes both the oldest and the newest version equal
        /// CurrentVersion, so an empty library counts as current.
        /// </summary>
        private int OldestVersion => _collections.Values.Select(c => c.Version).DefaultIfEmpty(CurrentVersion).Min();

        private int NewestVersion => _collections.Values.Select(c => c.Version).DefaultIfEmpty(CurrentVersion).Max();

        /// <summary>
        /// Newer is tested first. For files at versions 1 and 3, the newest is 3, which is above 2,
        /// so the status is kNewerVersion even though one file is older.
        /// </summary>
        public VersionStatusEnum VersionStatus =>
            NewestVersion > CurrentVersion ? VersionStatusEnum.kNewerVersion
            : OldestVersion < CurrentVersion ? VersionStatusEnum.kOlderVersion
            : VersionStatusEnum.kCurrentVersion;

        /// <summary>
        /// Write access needs three things: the folder exists, its ReadOnly attribute is clear, and
        /// the ReadOnly attribute is clear on each loaded collection's file. Style files that were
        /// not loaded are not checked.
        /// </summary>
        public ReadWriteStatusEnum ReadWriteStatus =>
            Directory.Exists(FolderPath)
            && (new DirectoryInfo(FolderPath).Attributes & FileAttributes.ReadOnly) == 0
            && _collections.Values.All(c => (File.GetAttributes(c.FileName) & FileAttributes.ReadOnly) == 0)
                ? ReadWriteStatusEnum.kReadWriteAccess
                : ReadWriteStatusEnum.kReadOnlyAccess;

        /// <summary>
        /// A library with any file newer than CurrentVersion allows neither editing nor migration.
        /// </summary>
        public bool EditingAllowed => ReadWriteStatus == ReadWriteStatusEnum.kReadWriteAccess && VersionStatus == VersionStatusEnum.kCurrentVersion;

        public bool MigrationAllowed => ReadWriteStatus == ReadWriteStatusEnum.kReadWriteAccess && VersionStatus == VersionStatusEnum.kOlderVersion;

        public string StatusText
        {
            get
            {
                // The refusal message takes priority over every status below.
                if (_message != null)
                {
                    return _message;
                }
                switch (VersionStatus)
                {
                    case VersionStatusEnum.kOlderVersion:
                        return LoadString("StatusOlderVersion", OldestVersion.ToString(), CurrentVersion.ToString());
                    case VersionStatusEnum.kNewerVersion:
                        return LoadString("StatusNewerVersion", NewestVersion.ToString(), CurrentVersion.ToString());
                }
                // Read-only access is reported only when the version is current, because the
                // version cases return first.
                return ReadWriteStatus == ReadWriteStatusEnum.kReadOnlyAccess ? LoadString("StatusReadOnly", FolderPath) : LoadString("StatusCurrent", FolderPath);
            }
        }

        /// <summary>
        /// Sets every style's MatchStatus in the named collection of both libraries against the
        /// other library's collection, compared by name and then by definition.
        /// </summary>
        public static void DetermineDifferences(ref string styleCollectionName, ref StyleLibrary styleLibrary1, ref StyleLibrary styleLibrary2)
        {
            // Either library may be null. GetCollection also gives null for a null name or a kind
            // the library lacks, and Compare then skips that side.
            StyleCollection collection1 = styleLibrary1?.GetCollection(styleCollectionName);
            StyleCollection collection2 = styleLibrary2?.GetCollection(styleCollectionName);
            // Both directions are needed so that every style in either collection gets a status. A
            // style found only on its own side gets kDestinationHasNoMatch.
            Compare(collection1, collection2);
            Compare(collection2, collection1);
        }

        private static void Compare(StyleCollection source, StyleCollection destination)
        {
            if (source == null)
            {
                return;
            }
            foreach (Style style in source.Styles)
            {
                Style other = destination?.Find(style.get_Name(0).Text);
                // A style whose name matches but whose Definition differs under == is marked
                // kSourceHasNoMatch.
                style.MatchStatus = other == null ? Style.MatchStatusEnum.kDestinationHasNoMatch
                    : other.Definition == style.Definition ? Style.MatchStatusEnum.kMatch
                    : Style.MatchStatusEnum.kSourceHasNoMatch;
            }
        }

        /// <summary>The collection of that kind, or null when the library has no style file for it.</summary>
        public StyleCollection GetStyleCollection(ref string styleCollectionName) => GetCollection(styleCollectionName);

        private StyleCollection GetCollection(string internalName) =>
            internalName != null && _collections.TryGetValue(internalName, out StyleCollection collection) ? collection : null;

        internal Style FindStyle(string internalName, string name) => GetCollection(internalName)?.Find(name);

        /// <summary>
        /// Copies the style in, replacing the one of the same name, together with the styles it
        /// uses, all the way down: a used style this library lacks is always copied; one it holds in
        /// another form is overwritten only when overwriteSubstyles is true.
        /// </summary>
        public void ImportStyle(ref Style style, ref bool overwriteSubstyles)
        {
            _message = null;
            // Touched collections are gathered here so that each one is saved once, after the
            // whole recursive walk ends.
            HashSet<StyleCollection> changed = new HashSet<StyleCollection>();
            Import(style, overwriteSubstyles, true, new HashSet<Style>(), changed);
            foreach (StyleCollection collection in changed)
            {
                collection.Save();
            }
        }

        private void Import(Style style, bool overwriteSubstyles, bool selected, HashSet<Style> visited, HashSet<StyleCollection> changed)
        {
            // The visited set stops cycles among substyles, and it stops a style reached along two
            // paths from being handled twice.
            if (!visited.Add(style))
            {
                return;
            }
            StyleLibraryInfo info = style.StyleCollection.Info;
            // A kind this library lacks gets a new collection at CurrentVersion, which is
            // registered at once.
            if (!_collections.TryGetValue(info.InternalName, out StyleCollection collection))
            {
                collection = new StyleCollection(this, info, CurrentVersion);
                _collections[info.InternalName] = collection;
            }
            Style existing = collection.Find(style.get_Name(0).Text);
            // The chosen style (selected is true) is always put. A substyle is put when it is
            // absent here, or when overwriteSubstyles is true and its Definition differs.
            // Otherwise the library's own version of the substyle is kept.
            if (selected || existing == null || (overwriteSubstyles && existing.Definition != style.Definition))
            {
                collection.Put(style.Element);
                changed.Add(collection);
            }
            // The walk continues into the source style's substyles even when this style was kept,
            // so deeper styles that are missing still get copied.
            foreach (Style substyle in style.Substyles)
            {
                Import(substyle, overwriteSubstyles, false, visited, changed);
            }
        }

        /// <summary>Deletes the style unless another style of the library uses it.</summary>
        public bool DeleteStyle(ref Style style)
        {
            _message = null;
            Style target = style;
            // Every style in every collection is scanned. The first style that lists the target
            // among its Substyles is named in the refusal message.
            Style user = AllStyles().FirstOrDefault(s => s.Substyles.Contains(target));
            if (user != null)
            {
                _message = LoadString("StyleInUseMessage", target.get_Name(0).Text, user.get_Name(0).Text);
                return false;
            }
            // Only the target's own collection is saved, because a successful delete touches
            // nothing else.
            target.StyleCollection.Remove(target);
            target.StyleCollection.Save();
            return true;
        }

        /// <summary>
        /// Renames the style and every reference to it in the library; refused when its collection
        /// already holds a style of the new name.
        /// </summary>
        public bool RenameStyle(ref Style style, ref string newName)
        {
            _message = null;
            StyleCollection collection = style.StyleCollection;
            // Only the style's own collection is checked for a clash; a style of that name in
            // another kind is allowed.
            if (collection.Find(newName) != null)
            {
                _message = LoadString("StyleNameTakenMessage", newName, collection.get_Name(0).Text);
                return false;
            }
            string oldName = style.get_Name(0).Text;
            // A reference is rewritten when its Collection attribute equals this collection's
            // internal name and its Name attribute equals the old name. This applies to Substyle
            // elements in every collection, so references from other kinds follow the rename.
            foreach (StyleCollection other in _collections.Values)
            {
                bool changed = false;
                foreach (Style user in other.Styles)
                {
                    foreach (XElement reference in user.Element.Elements("Substyle"))
                    {
                        if ((string)reference.Attribute("Collection") == collection.InternalName && (string)reference.Attribute("Name") == oldName)
                        {
                            reference.SetAttributeValue("Name", newName);
                            changed = true;
                        }
                    }
                }
                // The style's own collection is skipped here because it is saved once, below,
                // after the style itself is renamed.
                if (changed && other != collection)
                {
                    other.Save();
                }
            }
            style.Element.SetAttributeValue("Name", newName);
            collection.Save();
            return true;
        }

        /// <summary>Rewrites the style files of an older version in the current version.</summary>
        public void Migrate()
        {
            _message = null;
            if (!MigrationAllowed)
            {
                return;
            }
            // Only collections below CurrentVersion are raised and saved; files already at the
            // current version are not rewritten.
            foreach (StyleCollection collection in _collections.Values.Where(c => c.Version < CurrentVersion))
            {
                collection.Version = CurrentVersion;
                collection.Save();
            }
        }

        private IEnumerable<Style> AllStyles() => _collections.Values.SelectMany(c => c.Styles);

        /// <summary>
        /// Fills {0} and {1} with the items; item1 defaults to empty and {2} is always empty. If
        /// the resource is missing or formatting fails, the name itself is returned, for example
        /// "StatusReadOnly".
        /// </summary>
        private static string LoadString(string name, string item0, string item1 = "")
        {
            ResourceManager resources = StyleManager.StyleResources;
            string item2 = "";
            return Utilities.SafeLoadString(ref resources, ref name, ref item0, ref item1, ref item2);
        }
    }
}
