/*
 * Drives the common controls' view-models as the controls' code does: the views list and camera
 * editor, find queries, attribute editing, animation sequences, process steps, inspection
 * characteristics, workspaces and attachments. RenderView stands in for the renderer. It keeps
 * whatever camera it is given and raises PropertyChanged, so a test can see what a view-model sent
 * and can move the camera as the renderer would. DeferRenameOfAddedViews copies the list's add
 * handling onto two testing timers that tick when started, so renaming a newly added view is done
 * before Add returns. Each test builds its own view-models, so no state passes between tests.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using Selmevex.Core.Component.UI.Implementation.CommonControls;
using Selmevex.Core.Component.UI.Interfaces.DataObjects;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.Utility.Math;
using Xunit;

namespace Publish.Tests
{
    /// <summary>
    /// 065's controls are WPF, which mono lacks: their view-models are driven here as the controls' code drives them
    /// (the play-state converters and the document structure model name WPF types and do not load here).
    /// </summary>
    public class P065_CommonControlsTests
    {
        /// <summary>The renderer's view: keeps the camera it is given and tells of it.</summary>
        class RenderView : IRenderView
        {
            /// <summary>
            /// Raised only by SetCameraSettingsDirect.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Starts with a field of view of 45 and everything else left at CameraSettings'
            /// defaults, so positions read 0 until a camera is set.
            /// </summary>
            public CameraSettings CameraSettings { get; private set; } = new CameraSettings { FieldOfView = 45 };
            /// <summary>
            /// Replaces the camera and announces it, as the renderer does when the user moves the
            /// view.
            /// </summary>
            public void SetCameraSettingsDirect(CameraSettings settings)
            {
                CameraSettings = settings;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CameraSettings"));
            }
        }

        /// <summary>
        /// Cameras are told apart in these tests by position X alone.
        /// </summary>
        static CameraSettings Camera(double x) => new CameraSettings { Position = new Vector3d(x, 0, 0) };

        // The list's part (ViewsViewWpf.ViewItemsAdded and its two ticks), with the testing timer that ticks at Start.
        static List<ViewItem> DeferRenameOfAddedViews(ViewsViewModel vm)
        {
            var renamed = new List<ViewItem>();
            // Stands in for the list's inline editor: it marks the item as renaming and records
            // it, so a test can count renames.
            vm.InvokeRenameViewCommand = new DumbCommandWithParameter(item => { ((ViewItem)item).IsRenaming = true; renamed.Add((ViewItem)item); });
            // Scroll fires first and starts focus; each stops itself before acting, so one add
            // gives one rename.
            IDispatcherTimer scroll = new DispatcherTimerForTesting(), focus = new DispatcherTimerForTesting();
            // Index of the last added item, written by the add handler and read by the focus tick.
            int added = -1;
            scroll.Tick += (s, e) => { scroll.Stop(); focus.Start(); };
            focus.Tick += (s, e) => { focus.Stop(); vm.InvokeRenameViewCommand.Execute(vm.ViewItems[added]); };
            vm.ViewItems.ListChanged += (s, e) =>
            {
                // Items added while vm.Updating is set come from rebuilding the list, not from a
                // new view, so they aren't renamed.
                if (e.ListChangedType == ListChangedType.ItemAdded && !vm.Updating)
                {
                    added = e.NewIndex;
                    scroll.Start();
                }
            };
            return renamed;
        }

        [Fact]
        public void ViewsListRenamesNewViewsCommitsOrRestoresNamesReordersAndShowsCameras()
        {
            // Each of the two adds renames its new view at once, through the timers.
            var vm = new ViewsViewModel { RenderView = new RenderView() };
            var renamed = DeferRenameOfAddedViews(vm);
            vm.ViewItems.Add(new ViewItem("Front", Camera(1)));
            vm.ViewItems.Add(new ViewItem("Top", Camera(2)));
            Assert.Equal(new[] { "Front", "Top" }, renamed.Select(v => v.Name));

            ViewItem top = vm.ViewItems[1], front = vm.ViewItems[0];
            top.Name = "Top view";
            // Renaming ends before the command commits, so RenameCommand stores top's typed name.
            top.IsRenaming = false;
            vm.RenameCommand.Execute(top);   // Return
            front.Name = "typed";
            // Update rebuilds the items from the stored views, so front's uncommitted "typed" goes
            // back to "Front".
            vm.Update();                     // Escape, or focus lost
            // A blank name is refused and "Top view" stays.
            top.Name = " ";
            vm.RenameCommand.Execute(top);   // an empty name is not taken
            Assert.Equal(new[] { "Front", "Top view" }, vm.ViewItems.Select(v => v.Name));

            // Moving front onto the last view leaves the order top, front; the rename count that
            // stays at 2 shows that the move renamed no view.
            vm.Reorder(front, top);          // dragged down onto the last view: no new view to rename
            vm.Reorder(null, top);
            Assert.Equal(new[] { top, front }, vm.ViewItems);
            // The moved view ends up selected.
            Assert.Same(front, vm.SelectedItem);
            Assert.Equal(2, renamed.Count);
            // Selecting front sent its camera, X 1, to the renderer; after the renderer moves to X
            // 9, clicking the selected view sends X 1 again.
            Assert.Equal(1, vm.RenderView.CameraSettings.Position.X);
            vm.RenderView.SetCameraSettingsDirect(Camera(9));
            vm.ClickedSelected(front);
            Assert.Equal(1, vm.RenderView.CameraSettings.Position.X);

            // CleanupContextItemsAction clears the right-click mark, and ResetViewCommand clears
            // the selection.
            front.IsContextItem = true;      // right click
            vm.CleanupContextItemsAction();
            Assert.False(front.IsContextItem);
            vm.ResetViewCommand.Execute(null);
            Assert.Null(vm.SelectedItem);
        }

        [Fact]
        public void CameraEditorValuesReachTheRendererUnlessTheyComeFromIt()
        {
            var vm = new ViewsViewModel { RenderView = new RenderView() };
            var changes = new List<string>();
            // Counts each camera push to the renderer.
            vm.RendererPropertyChanged += (s, e) => changes.Add(e.PropertyName);
            vm.CameraTargetY = 3;
            vm.CameraLensOrFov = 30;
            // While ReceivingCameraSettings is set, an edited value isn't sent. There are two
            // pushes rather than three, and CameraPositionX reads 0, not the 7 that was set.
            vm.ReceivingCameraSettings = true;
            vm.CameraPositionX = 7;
            vm.ReceivingCameraSettings = false;
            Assert.Equal(new[] { "CameraSettings", "CameraSettings" }, changes);
            Assert.Equal(3, vm.RenderView.CameraSettings.Target.Y);
            Assert.Equal(30, vm.RenderView.CameraSettings.FieldOfView);
            Assert.Equal(0, vm.CameraPositionX);

            // A typed direction waits in TempCameraDir until the editor sends it (OnNumericCameraEditorTextChanged).
            vm.CameraDirX = 1;
            vm.CameraDirZ = 0;
            // Direction edits don't reach the renderer by themselves: its view direction still has
            // Z of -1.
            Assert.Equal(-1, vm.RendererCameraSettings.ViewDirection.Z);
            var settings = vm.RendererCameraSettings;
            // The test sends TempCameraDir itself, as the editor's text-changed handler does.
            settings.ViewDirection = vm.TempCameraDir;
            vm.RenderView.SetCameraSettingsDirect(settings);
            Assert.Equal(1, vm.RenderView.CameraSettings.ViewDirection.X);

            bool replaced = false;
            vm.DocumentReplaced += (s, e) => replaced = true;
            // Assigning a new RenderView raises DocumentReplaced.
            vm.RenderView = new RenderView();
            Assert.True(replaced);
        }

        [Fact]
        public void FindStatementsEnumeratedValuesAndSavedQueries()
        {
            // The values for Material contain a duplicate; the statement ends up with them
            // distinct and sorted, Brass then Steel.
            var vm = new FindViewModel { GetEnumeratedValues = name => name == "Material" ? new[] { "Steel", "Brass", "Steel" } : new string[0] };
            // No Find button until a statement has an attribute and a value.
            Assert.False(vm.FindButtonVisible);
            vm.AddQueryStatement();
            vm.AddQueryStatement();
            vm.RemoveQueryStatement(vm.QueryStatements[1]);
            var statement = vm.QueryStatements.Single();
            statement.AttributeName = "Material";
            vm.RequestEnumeratedValues(statement);
            Assert.Equal(new[] { "Brass", "Steel" }, statement.EnumeratedValues);
            statement.Value = "Brass";
            Assert.True(vm.FindButtonVisible);

            var added = new List<int>();
            // Counts adds to the saved queries, leaving out those made while the lists are being
            // initialized.
            vm.ViewQueries.ListChanged += (s, e) => { if (e.ListChangedType == ListChangedType.ItemAdded && !vm.InitializingQueryLists) added.Add(e.NewIndex); };
            vm.SaveCommand.Execute(null);
            vm.SaveCommand.Execute(null);
            // Reordering adds no index the handler counts, so only the two saves, at 0 and 1,
            // appear.
            vm.Reorder(vm.ViewQueries[1], vm.ViewQueries[0]);
            Assert.Equal(new[] { 0, 1 }, added);

            var query = vm.SelectedQuery;
            // The second save, named "Query 2", is selected; the reorder has put it at index 0.
            Assert.Equal("Query 2", query.Name);
            query.Name = "Brass parts";
            vm.RenameViewQueryCommand.Execute(null);
            vm.ViewQueries[1].Name = "typed";
            // RefreshSavedQueries drops the uncommitted "typed", and "Query 1" comes back.
            vm.RefreshSavedQueries();
            Assert.Equal(new[] { "Brass parts", "Query 1" }, vm.ViewQueries.Select(q => q.Name));

            vm.QueryStatements[0].Value = "Steel";
            // Update stores "Steel" in the selected query only; selecting a query loads that
            // query's own statements into QueryStatements.
            vm.UpdateCommand.Execute(null);
            vm.SelectedQuery = vm.ViewQueries[1];
            Assert.Equal("Brass", vm.QueryStatements[0].Value);
            vm.SelectedQuery = query;
            Assert.Equal("Steel", vm.QueryStatements[0].Value);
            // With editing off, the Update button is hidden.
            vm.CanEdit = false;
            Assert.False(vm.UpdateButtonVisible);
        }

        class AttributeHost : IAttributeControlHost
        {
            public bool Closed;
            public event EventHandler<EventArgs> ActiveAttributeViewChanged;
            public bool SupportsClearAction => true;
            public AttributeViewModel ActiveAttributeViewModel { get; set; }
            /// <summary>
            /// No dispatcher: the view-model's work here runs on the test thread.
            /// </summary>
            public Dispatcher Dispatcher => null;
            public IEnumerable<AttributeViewModel> GetViewModels() => new[] { ActiveAttributeViewModel };
            public IEnumerable<AttributeViewModel> GetVisibleViewModels() => GetViewModels();
            public void GetUserInput() { }
            public void HideShowView(Guid objectTypeId, bool show) { }
            public void BindApplyButton(ICommand command) { }
            public void Close() => Closed = true;

            // As AttributeWindow does.
            public void AddViewModel(AttributeViewModel viewModel)
            {
                ActiveAttributeViewModel = viewModel;
                // The close command goes to Close through the interface, so the view-model's
                // CloseCommand closes the host.
                viewModel.CloseCommand = new DumbCommand(((IAttributeControlHost)this).Close);
            }
        }

        [Fact]
        public void AttributeEditsReachTheModelAndApplyTheClosingGoesThroughTheHost()
        {
            var vm = new AttributeViewModel(Guid.NewGuid(), "Parts");
            vm.EditorRows.Add(new AttributeEditorRow("mat", "Material", SelmevexSpecialEditorType.ComboBox, "Steel"));
            vm.EditorRows.Add(new AttributeEditorRow("mass", "Mass", SelmevexSpecialEditorType.FloatingEdit, 2.5));
            vm.EditorRows.Add(new AttributeEditorRow("note", "Note", SelmevexSpecialEditorType.WrapTextEdit, ""));
            var changed = new List<string>();
            vm.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // PreserveScrollInfo sets the top row to 2 during apply; after apply only two rows
            // remain (indexes 0 and 1), and the model brings the top row back to 1.
            vm.PreserveScrollInfo = () => vm.TopDisplayedRowIndex = 2;

            // An edit marks the row as modified and selects its field; setting the shown value
            // back clears HasChanges.
            vm.EditorRows[0].Value = "Brass";
            Assert.True(vm.EditorRows[0].IsModified);
            Assert.Equal("mat", vm.SelectedFieldName);
            vm.EditorRows[0].Value = "Steel";   // back to the value shown
            Assert.False(vm.HasChanges);
            vm.EditorRows[0].Value = "Brass";
            vm.EditorRows[2].IsDeleted = true;  // DeleteAttributesControl
            Assert.True(vm.HasChanges);

            string[] applied = null;
            // Applied is raised before rows are removed, when "mat" is modified and "note"
            // deleted.
            vm.Applied += (s, e) => applied = vm.EditorRows.Where(r => r.IsModified || r.IsDeleted).Select(r => r.FieldName).ToArray();
            vm.ApplyCommand.Execute(null);
            Assert.Equal(new[] { "mat", "note" }, applied);
            // After apply the deleted row is gone and the modified flags are cleared.
            Assert.Equal(new[] { "mat", "mass" }, vm.EditorRows.Select(r => r.FieldName));
            Assert.False(vm.EditorRows[0].IsModified);
            Assert.Equal(1, vm.TopDisplayedRowIndex);   // the grid scrolls back, within the rows left
            Assert.Contains("TopDisplayedRowIndex", changed);

            var host = new AttributeHost();
            host.AddViewModel(vm);
            vm.CloseCommand.Execute(null);
            Assert.True(host.Closed);
        }

        [Fact]
        public void AnimationStepsPlayStopAndTimesGoThroughTheParent()
        {
            // Two sequences; the control's view-model wraps the first, as the sequence control
            // builds it.
            var parent = new ProcessPlanningViewModel { RenderView = new RenderView() };
            parent.AddSequencePressed();
            parent.AddSequencePressed();
            IAnimationSequence first = parent.AnimationSequences[0], second = parent.AnimationSequences[1];
            var control = new AnimationSequenceViewModel(parent, first);   // as MultiAnimationSequenceControl makes it

            // Each NullItemPressed adds a step named by its number with the renderer's current
            // camera: X 0 for step 1 and X 5 for step 2.
            parent.NullItemPressed(first);   // "Add step"
            parent.RenderView.SetCameraSettingsDirect(Camera(5));
            parent.NullItemPressed(first);
            Assert.Equal(new[] { "Step 1", "Step 2" }, first.Frames.Select(f => f.Name));
            // The newly added step becomes the control's selection.
            Assert.Same(first.Frames[1], control.SelectedAnimationFrameInfo.Frame);
            // After two increments and one decrement, the times read 0 and 3.
            first.Frames[1].Time++;          // IncrementTimeClick
            first.Frames[1].Time++;
            first.Frames[0].Time--;
            Assert.Equal(new[] { 0, 3 }, first.Frames.Select(f => f.Time));

            // Selecting a step moves the renderer to that step's camera, X 0.
            control.SelectedAnimationFrameInfo = new AnimationSequenceFrameInfo(first, first.Frames[0]);   // a step selected shows its camera
            Assert.Equal(0, parent.RenderView.CameraSettings.Position.X);
            // AnimationFrameUpdatePressed stores the renderer's camera (X 0) in step 1; after the
            // renderer moves to X 8, a click on the step brings back X 0.
            parent.AnimationFrameUpdatePressed(new AnimationSequenceFrameInfo(first, first.Frames[0]));
            parent.RenderView.SetCameraSettingsDirect(Camera(8));
            parent.AnimationFrameClicked(new AnimationSequenceFrameInfo(first, first.Frames[0]));
            Assert.Equal(0, parent.RenderView.CameraSettings.Position.X);

            // Playing one sequence marks the other PlayingOther, and stop sets every sequence back
            // to NotPlaying.
            parent.PlayButtonPressed(first);
            Assert.Equal(PlayState.Playing, first.PlayState);          // the converters' names for the same states
            Assert.Equal(PlayState.PlayingOther, second.PlayState);
            parent.StopButtonPressed();
            Assert.All(parent.AnimationSequences, s => Assert.Equal(PlayState.NotPlaying, s.PlayState));

            // RemoveFrame takes a step out of its sequence and RemoveSequencePressed drops a whole
            // sequence.
            parent.RemoveFrame(first, first.Frames[0]);
            parent.RemoveSequencePressed(second);
            Assert.Single(first.Frames);
            Assert.Equal(new[] { first }, parent.AnimationSequences);
        }

        [Fact]
        public void ProcessStepsTakeTheSelectionOrTheVisibleParts()
        {
            var vm = new ProcessPlanningViewModel { SelectedEntityIds = new[] { 1, 2 }, VisibleEntityIds = new[] { 7 } };
            var first = new ProcessStep("Base");
            vm.ProcessSteps.Add(first);
            vm.ProcessSteps.Add(new ProcessStep("Cover"));
            first.Children.Add(new ProcessStep("Screws"));
            // A step's Index is its position among its siblings, so the second top-level step has
            // 1.
            Assert.Equal(1, vm.ProcessSteps[1].Index);
            vm.SelectedProcessStep = first;
            // The additive assignment adds selection 1 and 2; the subtractive one with selection 2
            // removes it, leaving 1.
            vm.AssignToSelectedStepAdditive();
            vm.SelectedEntityIds = new[] { 2 };
            vm.AssignToSelectedStepSubtractive();
            Assert.Equal(new[] { 1 }, first.Entities);
            vm.SelectedProcessStep = vm.ProcessSteps[1];
            // Selecting another step clears IsSelected on the one before.
            Assert.False(first.IsSelected);
            // The visibility assignment gives the step the visible ids, here 7.
            vm.AssignCurrentPartVisibilityToSelectedStep();
            Assert.Equal(new[] { 7 }, vm.ProcessSteps[1].Entities);
            // The last top-level step has nothing below it; a child step does.
            Assert.False(vm.IsOkToMoveSelectionWithDownArrow());       // nothing below the last step
            vm.SelectedProcessStep = first.Children[0];
            Assert.True(vm.IsOkToMoveSelectionWithDownArrow());
        }

        [Fact]
        public void InspectionWorkspaceAndAttachmentListsChangeTheirModels()
        {
            var plan = new InspectionPlanningViewModel();
            foreach (var name in new[] { "A", "B", "C" })
                plan.Characteristics.Add(new InspectionCharacteristic(name, null));
            // Moving A onto C puts A last. Numbers run from 1, and Previous and Next link
            // neighbours, with none after the last.
            plan.Reorder(plan.Characteristics[0], plan.Characteristics[2]);
            Assert.Equal(new[] { "B", "C", "A" }, plan.Characteristics.Select(c => c.Name));
            Assert.Equal(3, plan.Characteristics[2].Number);
            Assert.Same(plan.Characteristics[1], plan.Characteristics[2].Previous);
            Assert.Null(plan.Characteristics[2].Next);

            var folder = Path.Combine(Path.GetTempPath(), "ws");
            var workspace = new WorkspaceViewModel(folder);
            var source = new WorkspaceItem("Pump", Path.Combine("parts", "pump.stp"));
            workspace.Sources.Add(source);
            // The relative path is resolved against the workspace folder.
            workspace.ChangeToAbsolutePath(source);
            Assert.Equal(Path.Combine(folder, "parts", "pump.stp"), source.FilePath);
            source.FilePath = Path.Combine(Path.GetTempPath(), "other", "pump.stp");
            // Back to relative: from "ws" to its sibling "other" gives a path through "..".
            workspace.ChangeToRelativePath(source);
            Assert.Equal(Path.Combine("..", "other", "pump.stp"), source.FilePath);
            WorkspaceItem opened = null;
            workspace.ItemOpened += (s, item) => opened = item;
            // The test then expects the source item to be the one reported as opened.
            workspace.OpenItem(null);        // a double click off the items
            workspace.OpenItem(source);
            workspace.RemoveItem(source);
            Assert.Same(source, opened);
            Assert.Empty(workspace.Sources);

            var attachments = new AttachmentsViewModel();
            attachments.HandleFileDrop(new[] { "/a/spec.pdf", "/a/b.txt" });
            // A second drop of spec.pdf that differs only in case counts as the same file, so two
            // attachments remain.
            attachments.HandleFileDrop(new[] { "/a/SPEC.pdf" });
            Assert.Equal(2, attachments.Attachments.Count);
        }
    }
}
