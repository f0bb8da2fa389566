/*
 * Runs the ribbon resources' logic that needs no WPF control. It covers combo selection, command
 * id translation, quick access toolbar items, cookies and separators, highlight-new states, and
 * version parsing and comparison. One HostHandler serves the whole run; the static constructor
 * registers it with GlobalCommandHandler, and every later Initialize returns that same handler.
 * Tests that change it, such as the version test, must put the value back, since other tests and
 * the P047 term tests read it. Command update infos are loaded from XAML through a schema context
 * that resolves names in the InvAIRLookResources assembly alone.
 */
using System;
using System.IO;
using System.Linq;
using System.Xaml;
using System.Xml;
using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Windows;
using Autodesk.Windows.ToolBars;
using Xunit;

namespace Ribbon.Tests
{
    // GlobalCommandHandler.Execute reads the keyboard (PresentationCore), which mono lacks, so a click is followed
    // through the code; the id translation it rests on, the handler it is given and the rest of 062 run here.
    public class P062_InvAIRLookResourcesTests
    {
        /// <summary>The host's command handler as the ribbon content's bridge stands for it; one for the whole run (the handler is a singleton).</summary>
        internal sealed class HostHandler : InvInternalCmdHandler
        {
            /// <summary>
            /// The host version and release year read by ComparisonVersions. With 31.2 and 2027,
            /// the current version comes out as 2027.2.
            /// </summary>
            public string Version = "31.2";
            public string Year = "2027";
            public void PreExecuteCommand() { }
            public bool ExecuteCommand(string internalCmd, string sSubId) { return true; }
            public void OnUndoCommandByID(int ID) { }
            public void OnRedoCommandByID(int ID) { }
            public void GetInventorVersion(out string inventorVer) { inventorVer = Version; }
            public void GetProductReleaseYear(out string year) { year = Year; }
            /// <summary>
            /// Returns false and fills no items, so no line combo is updated from the host.
            /// </summary>
            public bool UpdateRibbonLineComboUI(string name, out bool update, out string[] items, out IntPtr[] images, ref int last, out int selected) { update = false; items = null; images = null; selected = -1; return false; }
            public void InitializeRibbonCombo(InvFlowRibbonComboBox combo) { }
            public string ComboSelection;
            /// <summary>
            /// Records "uid:selected/count" so the combo test can tell whether, and with what, the
            /// host was told.
            /// </summary>
            public void RibbonComboSelectionChanged(string uid, string[] items, int count, int selected, Autodesk.Windows.RibbonItem combo) { ComboSelection = uid + ":" + selected + "/" + count; }
            /// <summary>
            /// Every command counts as enabled except the one named "Disabled".
            /// </summary>
            public bool IsCommandEnabled(string name, out bool active, out int visible, out string label) { active = false; visible = 1; label = null; return name != "Disabled"; }
            public bool GetConstructionEnvironmentEnabledFlag() { return false; }
            public bool IsCommandBuildIn(string name) { return true; }
        }

        /// <summary>
        /// XAML types of 062 by name: mono's schema context lists every type of an assembly to find one (InvTheme's
        /// brushes do not load here); the reference assemblies keep out those whose XAML namespaces clash.
        /// </summary>
        private sealed class ResourcesSchemaContext : XamlSchemaContext
        {
            /// <summary>
            /// Only the resources assembly and the one holding XamlType are given to the base
            /// context.
            /// </summary>
            public ResourcesSchemaContext() : base(new[] { typeof(CmdUpdateInfos).Assembly, typeof(XamlType).Assembly })
            {
            }

            /// <summary>
            /// The XAML namespace and type arguments are ignored, and every name is looked up as a
            /// type in the InvAIRLookResources namespace of the resources assembly.
            /// </summary>
            protected override XamlType GetXamlType(string xamlNamespace, string name, params XamlType[] typeArguments)
            {
                return GetXamlType(typeof(CmdUpdateInfos).Assembly.GetType("Autodesk.Inventor.InvAIRLookResources." + name));
            }
        }

        internal static readonly HostHandler s_handler = new HostHandler();

        /// <summary>
        /// Registers the shared handler before any test of this class runs.
        /// </summary>
        static P062_InvAIRLookResourcesTests()
        {
            GlobalCommandHandler.Initialize(s_handler);
        }

        [Fact]
        public void RibbonCombo_ItemPickedByNameBecomesCurrent_TheHostIsToldUnlessItFillsTheCombo()
        {
            var combo = new InvFlowRibbonComboBox { UID = "StyleCombo" };
            combo.Items.Add(new RibbonItem { Text = "Default" });
            combo.Items.Add(new RibbonItem { Text = "Thin" });
            // Picking by text makes the second item current and reports index 1 of 2 items to the
            // host.
            combo.OnSelectionChanged("Thin");
            Assert.Same(combo.Items[1], combo.Current);
            Assert.Equal("StyleCombo:1/2", s_handler.ComboSelection);

            // While IsUpdating is set, the pick still moves Current, but the host is not told, so
            // the recorded selection stays "StyleCombo:1/2".
            combo.IsUpdating = true;
            combo.OnSelectionChanged("Default");
            Assert.Same(combo.Items[0], combo.Current);
            Assert.Equal("StyleCombo:1/2", s_handler.ComboSelection);
        }

        [Fact]
        public void CommandIds_StandardToolbarIdsAreHostCommandsInAnyCase_HistoryEntriesAreUndoOrRedo()
        {
            // A second Initialize returns the same handler, and the first one given stays the
            // dispatcher.
            Assert.Same(GlobalCommandHandler.Initialize(s_handler), GlobalCommandHandler.Initialize(new HostHandler()));
            Assert.Same(s_handler, InvFlowRibbonUtil.MessageDispatcher);

            var expected = new[] { (QuickAccessStandardCommands.Create, "AppFileNewCmd"), (QuickAccessStandardCommands.Open, "AppFileOpenCmd"),
                (QuickAccessStandardCommands.Save, "AppFileSaveCmd"), (QuickAccessStandardCommands.Undo, "AppUndoCmd"), (QuickAccessStandardCommands.Redo, "AppRedoCmd") };
            foreach (var (command, hostName) in expected)
            {
                string id = QuickAccessToolBarSource.StandardCommandId(command);
                // The standard ids translate to the host's command names in upper and lower case
                // alike.
                Assert.Equal(hostName, GlobalCommandHandler.TranslateCommandId(id.ToUpperInvariant()));
                Assert.Equal(hostName, GlobalCommandHandler.TranslateCommandId(id.ToLowerInvariant()));
                Assert.True(GlobalCommandHandler.ContainsCommandId(id));
            }
            // An id that is not a standard toolbar id passes through unchanged and is not reported
            // as contained.
            Assert.Equal("PartExtrudeCmd", GlobalCommandHandler.TranslateCommandId("PartExtrudeCmd"));
            Assert.False(GlobalCommandHandler.ContainsCommandId("PartExtrudeCmd"));
            // Null translates to null and is not contained.
            Assert.Null(GlobalCommandHandler.TranslateCommandId(null));
            Assert.False(GlobalCommandHandler.ContainsCommandId(null));

            string undo = QuickAccessToolBarSource.StandardCommandId(QuickAccessStandardCommands.Undo);
            string redo = QuickAccessToolBarSource.StandardCommandId(QuickAccessStandardCommands.Redo);
            // A history entry is the undo or redo id followed by "." and an index. The bare id, or
            // the other command's id, does not count.
            Assert.True(GlobalCommandHandler.IsUndoItem(undo + ".0"));
            Assert.False(GlobalCommandHandler.IsUndoItem(undo));
            Assert.False(GlobalCommandHandler.IsUndoItem(redo + ".0"));
            Assert.True(GlobalCommandHandler.IsRedoItem(redo + ".3"));
            Assert.False(GlobalCommandHandler.IsRedoItem(undo + ".3"));
        }

        [Fact]
        public void QatItemAddedFromARibbon_GetsItsTabPanelItemCookie()
        {
            // The ribbon is a WPF control, which does not load under mono: finding the item again from its cookie
            // (GetObjectFromCookie walks the ribbons) is followed through the code.
            string ribbonId = "ZeroDoc-" + Guid.NewGuid().ToString("N");
            // The item sits inside a split button inside a row panel, yet its cookie below names
            // only the tab, the panel and the item.
            var item = new RibbonCommandItem { Id = "AppOptionsCmd" };
            var row = new RibbonRowPanel();
            row.Items.Add(new RibbonCommandItem { Id = "AppProjectsCmd" });
            var split = new RibbonSplitButton { Id = "AppHelpSplit" };
            split.Items.Add(item);
            row.Items.Add(split);
            var panel = new RibbonPanel { Source = new RibbonPanelSource { Id = "id_PanelP_Options" } };
            panel.Source.Items.Add(row);
            var tab = new RibbonTab { Id = "id_TabTools" };
            tab.Panels.Add(panel);

            // The persistent source is created before the add and receives the item's cookie for
            // its current ribbon.
            var source = new QatPersistentObjectSource { CurrentRibbon = ribbonId };
            new QuickAccessToolBarSource().AddFromRibbon(tab, panel, item);
            string cookie = source.GetCookieForObject(item);
            Assert.Equal("Tab=id_TabTools/Panel=id_PanelP_Options/Item=AppOptionsCmd", cookie);

            var restarted = new QatPersistentObjectSource { CurrentRibbon = ribbonId };
            // A source created afterwards for the same ribbon has no cookie for the item.
            Assert.Null(restarted.GetCookieForObject(item));
        }

        [Fact]
        public void QatItemsAndSeparatorsAreKeptPerRibbon_AddRemoveReplace()
        {
            var source = new QatPersistentObjectSource();
            var save = new RibbonCommandItem { Id = "AppFileSaveCmd", Cookie = "Save" };
            // Add without a ribbon name needs CurrentRibbon and throws while it is unset.
            Assert.Throws<InvalidOperationException>(() => source.Add(save));
            source.CurrentRibbon = "Part";
            source.Add(save);
            var measure = new RibbonCommandItem { Id = "AppMeasureCmd" };
            // The overload taking a name files the item under that ribbon, whatever CurrentRibbon
            // is.
            source.Add("Assembly", measure);
            var separator = new RibbonSeparator();
            source.Add("Part", separator);

            Assert.Equal(new RibbonItem[] { save }, source.GetItems("Part"));
            Assert.Equal(new RibbonItem[] { separator }, source.GetSeparators("Part"));
            // An item's cookie is its own Cookie value, null when it has none; a separator's
            // cookie is "RibbonSeparator".
            Assert.Equal("Save", source.GetCookieForObject(save));
            Assert.Null(source.GetCookieForObject(measure));
            Assert.Equal("RibbonSeparator", source.GetCookieForObject(separator));

            var saveAs = new RibbonCommandItem { Id = "AppFileSaveAsCmd" };
            // Replace puts the new item where the old one was. Replacing an item that is no longer
            // there throws.
            source.Replace("Part", save, saveAs);
            Assert.Equal(new RibbonItem[] { saveAs }, source.GetItems("Part"));
            Assert.Throws<InvalidOperationException>(() => source.Replace("Part", save, saveAs));
            source.Remove("Assembly", measure);
            Assert.Empty(source.GetItems("Assembly"));

            var qat = new QuickAccessToolBarSource();
            var second = new RibbonSeparator();
            qat.Items.Add(saveAs);
            qat.Items.Add(second);
            qat.Items.Add(separator);
            // While the ribbon is not marked for checking, AddSeparators leaves its separators as
            // they are.
            source.AddSeparators(qat, "Part");
            Assert.Single(source.GetSeparators("Part"));
            source.CheckForSeparators("Part");
            // Once marked, the toolbar's other separator is appended after the one already kept.
            source.AddSeparators(qat, "Part");
            Assert.Equal(new RibbonItem[] { separator, second }, source.GetSeparators("Part"));
            Assert.Empty(source.GetSeparators("Assembly"));
            // Removing the mark also drops the ribbon's separators.
            source.RemoveCheckForSeparators("Part");
            Assert.False(source.MustCheckForSeparators("Part"));
            Assert.Empty(source.GetSeparators("Part"));
        }

        [Fact]
        public void HighlightNewStates_AreLoadedRegisteredAndPersisted_ARunCommandIsNoLongerNew()
        {
            string folder = Path.Combine(Path.GetTempPath(), "hl-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "HighlightNewCmdStates.xml");
            // Three saved states: 'true', 'yes', and 'True' for a command that is not in the list
            // of new commands.
            File.WriteAllText(file, "<HighlightNewCmdStates><HighlightNewCmdState InternalName='PartThickenCmd' IsLaunched='true' />" +
                "<HighlightNewCmdState InternalName='PartRibCmd' IsLaunched='yes' /><HighlightNewCmdState InternalName='OldCmd' IsLaunched='True' /></HighlightNewCmdStates>");

            Assert.True(HighlightNewCmdStates.Initialize(folder, new[] { "PartThickenCmd", "PartRibCmd", "PartEmbossCmd" }));
            HighlightNewCmdStates states = HighlightNewCmdStates.Instance;
            // 'true' and 'True' load as launched and 'yes' does not. A saved command outside the
            // list is kept, and an unknown one is not launched.
            Assert.True(states.IsCmdLaunched("PartThickenCmd"));
            Assert.False(states.IsCmdLaunched("PartRibCmd"));
            Assert.True(states.IsCmdLaunched("OldCmd"));
            Assert.False(states.IsCmdLaunched("UnknownCmd"));

            // Registering a command that was not loaded adds nothing to the file. Auto-hiding a
            // ribbon highlight marks its command launched, and each change rewrites the file.
            states.Register("PartRibCmd", true);
            states.Register("UnknownCmd", true);
            InvFlowRibbonUtil.HighlightNewRibbonAutoHide("PartEmbossCmd");
            var saved = new XmlDocument();
            saved.Load(file);
            // The file lists the new commands in the order given, then the saved one outside that
            // list, and all are written as "True".
            Assert.Equal(new[] { "PartThickenCmd=True", "PartRibCmd=True", "PartEmbossCmd=True", "OldCmd=True" },
                saved.DocumentElement.ChildNodes.Cast<XmlElement>().Select(e => e.GetAttribute("InternalName") + "=" + e.GetAttribute("IsLaunched")));

            // Clear rewrites every state in the file as "False".
            states.Clear();
            saved.Load(file);
            Assert.All(saved.DocumentElement.ChildNodes.Cast<XmlElement>(), e => Assert.Equal("False", e.GetAttribute("IsLaunched")));
        }

        [Fact]
        public void Versions_ParseAndCompare_ComparisonListFromTheHostsVersionAndYear_UpdateInfosFromXaml()
        {
            VersionInfo beta = VersionInfo.ParseVersion("2027.2.beta3");
            // "beta3" gives AlphaBeta 300, while a bare "alpha" gives 1.
            Assert.Equal((2027, 2, 300, "2027.2.beta3"), (beta.Major, beta.Minor, beta.AlphaBeta, beta.RawVersionString));
            Assert.Equal(1, VersionInfo.ParseVersion("2027.2.alpha").AlphaBeta);
            // A part that is not a number makes the whole string parse to the shared Empty value.
            Assert.Same(VersionInfo.Empty, VersionInfo.ParseVersion("2027.x"));
            // A plain version compares below its own alpha or beta, and beta3 above alpha99.
            Assert.Equal(-1, VersionInfo.Compare(VersionInfo.ParseVersion("2027.2"), VersionInfo.ParseVersion("2027.2.alpha5")));
            Assert.Equal(1, VersionInfo.Compare(beta, VersionInfo.ParseVersion("2027.2.alpha99")));
            // Major is compared first: 2026.9 is below 2027.
            Assert.Equal(-1, VersionInfo.Compare(VersionInfo.ParseVersion("2026.9"), VersionInfo.ParseVersion("2027")));
            Assert.True(VersionInfo.Comparer.Equals(VersionInfo.ParseVersion("2027.0"), new VersionInfo(2027, 0, 0)));

            var versions = new ComparisonVersions();
            versions.SetupVersionInfo();
            // Host version 31.2 in year 2027 gives current 2027.2. The list holds this year's
            // earlier minors, then the ".9" of each of the two years before.
            Assert.Equal("2027.2", versions.CurrentSoftwareVersion);
            Assert.Equal(new[] { "2027.1", "2027", "2026.9", "2025.9" }, versions.Items.Select(v => v.Value));
            // Display names keep this year's full version but show earlier years by year alone.
            Assert.Equal(new[] { "2027.1", "2027", "2026", "2025" }, versions.Items.Select(v => v.DisplayName));
            // The default comparison is the year's .0 release, "2027".
            Assert.Equal("2027", versions.DefaultCompareVersionInfo.RawVersionString);

            // With no minor in the host version, the list starts from the year before. The value
            // is restored in finally because the handler is shared by other tests.
            s_handler.Version = "31";
            try
            {
                versions = new ComparisonVersions();
                versions.SetupVersionInfo();
            }
            finally
            {
                s_handler.Version = "31.2";
            }
            // Version "31" in 2027 gives 2026.9, 2025.9 and 2024.9, and the default becomes the
            // first of them.
            Assert.Equal(new[] { "2026.9", "2025.9", "2024.9" }, versions.Items.Select(v => v.Value));
            Assert.Equal("2026.9", versions.DefaultCompareVersionInfo.RawVersionString);

            var context = new ResourcesSchemaContext();
            // The element names resolve through the custom context to CmdUpdateInfos and
            // CmdUpdateInfo of the resources assembly.
            var infos = (CmdUpdateInfos)XamlServices.Load(new XamlXmlReader(new StringReader(
                "<CmdUpdateInfos xmlns='clr-namespace:Autodesk.Inventor.InvAIRLookResources;assembly=InvAIRLookResources'>" +
                "<CmdUpdateInfo InternalName='PartThickenCmd' CreatedVersion='2027.1' />" +
                "<CmdUpdateInfo InternalName='PartRibCmd' CreatedVersion='2024' UpdatedVersion='2027.beta2' /></CmdUpdateInfos>"), context));
            Assert.Equal(new[] { "PartThickenCmd", "PartRibCmd" }, infos.Items.Select(i => i.InternalName));
            var rib = new CmdVersionInfo(infos.Items[1].CreatedVersion, infos.Items[1].UpdatedVersion);
            // Created in 2024, the rib command is older than the default comparison version 2026.9
            // still held in versions.
            Assert.Equal(-1, VersionInfo.Compare(rib.CreatedVersion, versions.DefaultCompareVersionInfo));
            // An info with no UpdatedVersion gives the Empty value for it.
            Assert.Same(VersionInfo.Empty, new CmdVersionInfo(infos.Items[0].CreatedVersion, infos.Items[0].UpdatedVersion).UpdatedVersion);
        }
    }
}
