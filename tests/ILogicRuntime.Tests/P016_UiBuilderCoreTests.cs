/*
 * Tests the form-specification model of the UI builder: deep copies with renames inside a form
 * tree, XML round trips, the flag for whether a form changes the model at once, window state saved
 * to a file, and keeping stored forms in step with a launcher page. MakeForm builds the shared
 * fixture: a plain group holding a numeric parameter control and a rule button, then a tab group
 * whose one page holds a boolean parameter control and a form button. Tests reach into that tree
 * by index and cast, so reordering the fixture breaks them. MemoryStorage is a dictionary-backed
 * UiStorage that the synchronizer and name-change test read and write.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.iLogic.UiBuilderCore.Data;
using Autodesk.iLogic.UiBuilderCore.Storage;
using Autodesk.iLogic.UiBuilderCore.Utilities;
using Xunit;

namespace ILogicRuntime.Tests
{
    public class P016_UiBuilderCoreTests
    {
        /// <summary>
        /// Each call builds a new tree, so a test that changes it cannot affect another. Each
        /// control name contains its parameter or rule name, and the rename test relies on that
        /// when it checks display names.
        /// </summary>
        private static FormSpecification MakeForm()
        {
            var form = new FormSpecification("Sizes") { PredefinedButtons = FormPredefinedButtonsEnum.Done };
            var group = new ControlGroupSpec { Name = "Main" };
            group.Items.Add(new NumericParameterControlSpec { Name = "Length control", ParameterName = "Length" });
            group.Items.Add(new iLogicRuleControlSpec { Name = "Run Resize", RuleName = "Resize" });
            var tabs = new ControlTabGroupSpec { Name = "Tabs" };
            var page = new ControlGroupSpec { Name = "Page 1" };
            page.Items.Add(new BooleanParameterControlSpec { Name = "Length visible", ParameterName = "ShowLength" });
            page.Items.Add(new FormButtonControlSpec { Name = "Details" });
            tabs.Items.Add(page);
            form.Items.Add(group);
            form.Items.Add(tabs);
            return form;
        }

        [Fact]
        public void FormIsCopiedRenamedThroughTheCopyAndRoundTripsThroughXml()
        {
            FormSpecification original = MakeForm();
            // Copy returns the base type, hence the cast. The renames go through the copy only, so
            // the original can later be checked as unchanged.
            var copy = (FormSpecification)original.Copy();

            // A rename reports true when a control referred to the old name and false when none
            // did, as the third call shows.
            Assert.True(copy.RenameParameter("Length", "Width"));
            Assert.True(copy.RenameRule("Resize", "Refit"));
            Assert.False(copy.RenameRule("NoSuchRule", "X"));

            var copiedGroup = (ControlGroupSpec)copy.Items[0];
            var parameter = (NumericParameterControlSpec)copiedGroup.Items[0];
            var rule = (iLogicRuleControlSpec)copiedGroup.Items[1];
            // Display names follow the rename: "Length control" becomes "Width control" and "Run
            // Resize" becomes "Run Refit", so the old name is replaced inside the control's name
            // as well.
            Assert.Equal(("Width", "Width control"), (parameter.ParameterName, parameter.Name));
            Assert.Equal(("Refit", "Run Refit"), (rule.RuleName, rule.Name));
            // The copy is deep, because the track-bar properties are a separate instance and the
            // original still says Length. It still shares the Guid, so it keeps the form's
            // identity.
            Assert.NotSame(parameter.TrackBarProperties, ((NumericParameterControlSpec)((ControlGroupSpec)original.Items[0]).Items[0]).TrackBarProperties);
            Assert.Equal("Length", ((ParameterControlSpec)((ControlGroupSpec)original.Items[0]).Items[0]).ParameterName);
            Assert.Equal(original.Guid, copy.Guid);

            // Serializing the copy rather than the original also checks that the renamed values
            // survive XML.
            var serializer = new XmlSerializer(typeof(FormSpecification));
            var text = new StringWriter();
            serializer.Serialize(text, copy);
            var loaded = (FormSpecification)serializer.Deserialize(new StringReader(text.ToString()));

            Assert.Equal("Sizes", loaded.Name);
            Assert.Equal(copy.Guid, loaded.Guid);
            // Items come back as their concrete derived types, even nested inside the tab page, so
            // the serializer must know every control type it meets.
            Assert.Equal(new[] { typeof(ControlGroupSpec), typeof(ControlTabGroupSpec) }, loaded.Items.Select(i => i.GetType()));
            var loadedPage = (ControlGroupSpec)((ControlTabGroupSpec)loaded.Items[1]).Items[0];
            Assert.IsType<FormButtonControlSpec>(loadedPage.Items[1]);
            // MakeForm never sets EditControlType, so the value a boolean parameter control
            // carries unset comes back from XML as CheckBox.
            Assert.Equal(ControlType.CheckBox, ((BooleanParameterControlSpec)loadedPage.Items[0]).EditControlType);
            Assert.Equal("Refit", ((iLogicRuleControlSpec)((ControlGroupSpec)loaded.Items[0]).Items[1]).RuleName);
        }

        [Fact]
        public void ARuleButtonThatAppliesValuesDeepInsideKeepsTheFormFromChangingTheModelAtOnce()
        {
            FormSpecification form = MakeForm();
            // With the rule button's behavior left unset, the fixture form counts as changing the
            // model immediately.
            Assert.True(form.ChangesModelImmediately);

            var rule = (iLogicRuleControlSpec)((ControlGroupSpec)form.Items[0]).Items[1];
            // The rule button sits one level down inside a group, so the flag is found by walking
            // nested items, not just the top level.
            rule.RuleButtonBehavior = RuleButtonBehavior.ApplyValuesCloseAndRunRule;
            Assert.False(form.ChangesModelImmediately);
        }

        [Fact]
        public void FormStateIsSavedToAFileAndRestored()
        {
            // Every persisted member gets a distinct non-default value, so a member that failed to
            // save or load shows up as a mismatch.
            var state = new FormStatePersist
            {
                Size = new Size(400, 300),
                Location = new Point(20, 30),
                DipToPixelConversionFactors = new DipToPixelConversion(new[] { 1.25, 1.5 }),
                SplitterLocations = new List<SplitterLocation> { new SplitterLocation { Name = "split", Location = new Point(5, 6) } },
                GroupExpansionStateList = new List<GroupExpansionState> { new GroupExpansionState { Name = "Main", Expanded = true } },
                TabGroupSelectedPageList = new List<TabGroupSelectedPage> { new TabGroupSelectedPage { Name = "Tabs", SelectedIndex = 1 } },
            };
            // GetTempFileName creates an empty file, and the finally block deletes it even when an
            // assertion fails.
            string file = Path.GetTempFileName();
            try
            {
                state.SaveToFile(file);
                FormStatePersist restored = FormStatePersist.RestoreFromFile(file);

                Assert.Equal(new Size(400, 300), restored.Size);
                Assert.Equal(new Point(20, 30), restored.Location);
                Assert.Equal(new[] { 1.25, 1.5 }, restored.DipToPixelConversionFactors.GetFactors());
                Assert.True(restored.SplitterLocations.Single().Equals(state.SplitterLocations[0]));
                Assert.True(restored.GroupExpansionStateList.Single().Expanded);
                Assert.Equal(1, restored.TabGroupSelectedPageList.Single().SelectedIndex);
            }
            finally
            {
                File.Delete(file);
            }
            // Bytes that are not a saved state do not throw; the returned state reports IsValid as
            // false.
            Assert.False(FormStatePersist.RestoreFromByteArray(new byte[] { 1, 2, 3 }).IsValid);
        }

        /// <summary>
        /// Forms are keyed by name. Saving under an existing name replaces that entry, loading a
        /// missing name throws from the dictionary, and every form counts as writable.
        /// </summary>
        private class MemoryStorage : UiStorage
        {
            public readonly Dictionary<string, FormSpecification> Forms = new Dictionary<string, FormSpecification>();
            /// <summary>
            /// ToList returns a separate list, so callers can change storage while walking the
            /// names.
            /// </summary>
            public override ICollection<string> FormNames => Forms.Keys.ToList();
            public override bool ContainsForms => Forms.Count > 0;
            public override bool HaveWriteAccess => true;
            public override bool FormSpecificationExists(string formName) => Forms.ContainsKey(formName);
            public override bool IsReadOnly(string formName) => false;
            public override FormSpecification LoadFormSpecification(string formName) => Forms[formName];
            public override void SaveFormSpecification(FormSpecification formSpec) => Forms[formSpec.Name] = formSpec;
            public override void DeleteFormSpecification(string formName) => Forms.Remove(formName);
            public override void DeleteAll() => Forms.Clear();
            /// <summary>
            /// The entry moves to the new key and the form's own Name is updated, keeping key and
            /// Name equal. A missing oldName throws before anything changes.
            /// </summary>
            public override void Rename(string oldName, string newName)
            {
                FormSpecification form = Forms[oldName];
                Forms.Remove(oldName);
                form.Name = newName;
                Forms[newName] = form;
            }
        }

        [Fact]
        public void TheLauncherPageDecidesWhichFormsExist()
        {
            var storage = new MemoryStorage();
            storage.SaveFormSpecification(new FormSpecification("details"));
            storage.SaveFormSpecification(new FormSpecification("Old"));
            FormSpecification launcher = MakeForm();
            // The fixture form does not carry the launcher name, and storage is expected to keep
            // both forms after synchronizing.
            FormExistenceSynchronizer.Synchronize(storage, launcher);
            // Ordinal ordering puts uppercase before lowercase, which is why Old comes before
            // details.
            Assert.Equal(new[] { "Old", "details" }, storage.FormNames.OrderBy(n => n, System.StringComparer.Ordinal));

            // Once the form carries the launcher name, its form buttons decide which forms exist.
            // Old has no button and is removed. Stored "details" stays as it is under the button
            // "Details". "New form" is added.
            launcher = new FormSpecification(FormSpecification.LauncherUiName);
            launcher.Items.Add(new FormButtonControlSpec { Name = "Details" });
            launcher.Items.Add(new FormButtonControlSpec { Name = "New form" });
            FormExistenceSynchronizer.Synchronize(storage, launcher);
            Assert.Equal(new[] { "New form", "details" }, storage.FormNames.OrderBy(n => n, System.StringComparer.Ordinal));

            // The changes are chained, "New form" to Temp and Temp to Extra, and storage ends
            // holding Extra, so both steps are applied in turn.
            var names = new NameChangeCollection();
            names.AddNameChange(new NameChange("New form", "Temp"));
            names.AddNameChange(new NameChange("Temp", "Extra"));
            names.ChangeFormNames(storage);
            Assert.Equal(new[] { "Extra", "details" }, storage.FormNames.OrderBy(n => n, System.StringComparer.Ordinal));
        }
    }
}
