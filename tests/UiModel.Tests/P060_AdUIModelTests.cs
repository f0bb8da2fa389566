/*
 * Exercises the preset and settings types that load without WPF. These are the command settings
 * coordinator and the click highlight states, each a shared Instance that reads and writes XML
 * files in a folder it is given, plus the preset migrators' Up mappings, the range text converter
 * under a foreign culture and the search text filter. The singletons keep their state between
 * tests, so each test points them at a fresh folder of its own before using them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Autodesk.UIModel;
using Autodesk.UIModel.Preset;
using Autodesk.UIModel.Util;
using Xunit;

namespace UiModel.Tests
{
    // Under mono only the types that name no PresentationCore/PresentationFramework type load: the preset
    // loader and migrators, the settings files, search filters and enums. The panel model (UIMItem and
    // everything built on it) is WPF and is followed through the code only.
    public class P060_AdUIModelTests
    {
        private static string NewFolder()
        {
            // A GUID-named folder under the temp path starts each test with no settings files.
            string folder = Path.Combine(Path.GetTempPath(), "uim-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void CommandSettingsFile_GivesACommandsPresetsAndCustomizations_ByPanelIdIgnoringCase()
        {
            string folder = NewFolder();
            AdUIConfig.SetUICustomizationFolder(folder);
            // With no CommandSettings.xml yet, loading still succeeds, but no panel has presets to
            // append.
            Assert.True(CmdSettingsCoordinator.Instance.LoadCmdSettings());
            var document = new XmlDocument();
            XmlElement root = document.CreateElement("PresetSettings");
            Assert.False(CmdSettingsCoordinator.Instance.LoadAndAppendPresetsSettingsTo(root, "AD:Fillet:1"));

            File.WriteAllText(Path.Combine(folder, "CommandSettings.xml"),
                "<CommandSettings><Commands><Command PanelId='AD:Fillet:1'><Presets Version='3' DefaultPreset='p1' />" +
                "<Customizations><Width Value='200' /></Customizations></Command></Commands></CommandSettings>");
            // Reloading after the write is what brings the new command in.
            Assert.True(CmdSettingsCoordinator.Instance.LoadCmdSettings());

            // The lookup ignores case: the file holds AD:Fillet:1 and this asks for ad:fillet:1.
            // The appended Presets element gets a PanelId attribute carrying the ID as asked, in
            // lower case, not as stored.
            Assert.True(CmdSettingsCoordinator.Instance.LoadAndAppendPresetsSettingsTo(root, "ad:fillet:1"));
            var presets = (XmlElement)root.FirstChild;
            Assert.Equal("Presets", presets.Name);
            Assert.Equal("p1", presets.GetAttribute("DefaultPreset"));
            Assert.Equal("ad:fillet:1", presets.GetAttribute("PanelId"));
            // Customizations come back as the element's outer XML, with double quotes, for an ID
            // given in upper case; an ID not in the file gives null.
            Assert.Equal("<Customizations><Width Value=\"200\" /></Customizations>", CmdSettingsCoordinator.Instance.RetrieveCommandCustomizations("AD:FILLET:1"));
            Assert.Null(CmdSettingsCoordinator.Instance.RetrieveCommandCustomizations("AD:Chamfer:1"));
        }

        [Fact]
        public void HighlightStates_AClickIsSavedOnce_FallsBackToTheControlAlone_AndIsReadBack()
        {
            string folder = NewFolder();
            // Known controls are dialog.control names; .Apply has no dialog part and so stands for
            // Apply in any dialog.
            PanelHighlightStates.Initialize(folder, new List<string> { "Fillet.Radius", ".Apply" });
            PanelHighlightStates states = PanelHighlightStates.Instance;

            // RegisterClick returns true only for a newly recorded click: the repeat gives false,
            // Chamfer.Apply is recorded under .Apply, and Fillet.Unknown matches nothing.
            Assert.True(states.RegisterClick("Fillet", "Radius", true));
            Assert.False(states.RegisterClick("Fillet", "Radius", true));
            Assert.True(states.RegisterClick("Chamfer", "Apply", true));
            Assert.False(states.RegisterClick("Fillet", "Unknown", true));
            Assert.True(states.IsClicked("Fillet", "Radius"));
            // IsClicked does not use that fallback, so the click saved under .Apply does not make
            // Chamfer.Apply read as clicked.
            Assert.False(states.IsClicked("Chamfer", "Apply"));

            // The file already holds both clicks when it is read here, each under the name it was
            // matched to.
            string file = File.ReadAllText(Path.Combine(folder, "PanelHighlightStates.xml"));
            Assert.Contains("DialogNameControl=\"Fillet.Radius\" IsClicked=\"True\"", file);
            Assert.Contains("DialogNameControl=\".Apply\" IsClicked=\"True\"", file);

            states.IsHighlightPPanel = true;
            states.IsHighlightPPanel = false;
            // Initializing again with no known controls leaves Fillet.Radius unclicked, though the
            // file written above still holds it.
            PanelHighlightStates.Initialize(folder, new List<string>());
            Assert.False(states.IsClicked("Fillet", "Radius"));
        }

        [Fact]
        public void PresetMigrators_RewriteOnlyTheValuesTheyName()
        {
            // The ID migrator matches its original ID ignoring case and gives null for any other
            // value.
            Assert.Equal("NewId", new IdRevisedItemMigrator { OriginalId = "OldId", RevisedId = "NewId" }.Up("oldid"));
            Assert.Null(new IdRevisedItemMigrator { OriginalId = "OldId", RevisedId = "NewId" }.Up("Other"));

            var multiple = new MultipleIdRevisedItemMigrator { OriginalIds = { "A", "B" }, RevisedIds = { "X", "Y" } };
            // IDs pair by position, A to X and B to Y, and here case matters, so b maps to
            // nothing.
            Assert.Equal("Y", multiple.Up("B"));
            Assert.Null(multiple.Up("b"));
            multiple.RevisedIds.RemoveAt(1);
            // Once the two lists differ in length, even A, whose pair is still present, maps to
            // null.
            Assert.Null(multiple.Up("A"));

            var offset = new IndexOffsetItemMigrator { StartIndex = 2, Offset = 1 };
            // 3 is past StartIndex 2 and becomes 3 + 1 = 4; 1 is below the start and gives null.
            Assert.Equal(4, offset.Up(3));
            Assert.Null(offset.Up(1));

            var swap = new IndexSwapItemMigrator { Item1 = 0, Item2 = 2 };
            // The swap maps 0 and 2 to each other and 1 to null, while a swap migrator with
            // default items returns false for 1.
            Assert.Equal(2, swap.Up(0));
            Assert.Equal(0, swap.Up(2));
            Assert.Null(swap.Up(1));
            Assert.Equal(false, new IndexSwapItemMigrator().Up(1));

            var sequence = new IndexSequenceItemMigrator { NewSequence = new[] { 2, 0, 1 } };
            // Up(0) returns NewSequence[0], which is 2; index 3 lies past the three entries and
            // gives null.
            Assert.Equal(2, sequence.Up(0));
            Assert.Null(sequence.Up(3));
        }

        [Fact]
        public void RvecRangeText_ReadsItsDotDecimals_UnderACommaDecimalCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Under de-DE the comma is the decimal separator, so this checks that the dots in the
            // text are still read as 0.5 and 2.5.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                // The square bracket includes the lower bound and the round one leaves out the
                // upper bound, as UpperInclude false shows.
                var range = (UIMRvecRange)new UIMRvecRangeConverter().ConvertFrom(null, System.Globalization.CultureInfo.InvariantCulture, "[0.5, 2.5)");
                Assert.Equal(0.5, range.LowerRange);
                Assert.Equal(2.5, range.UpperRange);
                Assert.False(range.UpperInclude);
            }
            finally
            {
                // The culture is restored in finally so a failed assert does not leave later tests
                // on this thread under de-DE.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SearchTextFilter_MatchesAnyContentIgnoringCase_AndAnEmptyKeyDecidesNothing()
        {
            // The null entry ahead of the text shows that the filter gets past null contents to
            // reach the match.
            var content = new SearchableContent { contents = { null, "Fillet Radius" } };

            Assert.Equal(SearchResult.eMatched, new SearchTextFilter("radius").Qualify(content));
            Assert.Equal(SearchResult.eNotMatched, new SearchTextFilter("chamfer").Qualify(content));
            Assert.Equal(SearchResult.eNotApplicable, new SearchTextFilter("").Qualify(content));
            Assert.Equal(SearchResult.eNotApplicable, new SearchTextFilter("radius").Qualify(null));
        }
    }
}
