using DevExpress.XtraTab;
using Inventor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

using iLogic.Commands;
using iLogic.Resources;
using iLogic.Utility;

using Autodesk.iLogic.CommonUI.UI;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.UiBuilderStorage;
using Autodesk.iLogic.UiBuilder;
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.UiBuilderCore.Data;
using Autodesk.iLogic.UiBuilderCore.Storage;
using Autodesk.iLogic.UiBuilderCore.Utilities;

namespace iLogic.UiBuilderConnect
{
    // Represents ui-builder state for a tab page in iLogicForm.
    // Each tab page can be for a different document, so ui-builder
    // state is attached to the tab page rather than to the form.
    internal partial class UiLauncherTabPage : IDisposable
    {
        internal readonly XtraTabPage TabPage;
        private readonly TabPageManager tabPageManager;
        private readonly bool isGlobal;

        /// <summary>
        /// Rebuilt on every opening, so items reflect the clicked control and the current storage
        /// access.
        /// </summary>
        private CommonContextMenuStrip contextMenuStrip = null;
        private DevExpress.XtraLayout.LayoutControl layoutControl = null;
        /// <summary>
        /// Set when the menu opens from a form or rule button and read later by the click handlers;
        /// each opening resets both to null first.
        /// </summary>
        private FormButtonControl formButtonSpec = null;
        private iLogicRuleControl ruleButtonSpec = null;
        /// <summary>
        /// Cached launcher spec, reused by GetLauncherSpec until it is set to null or replaced by a
        /// restore, edit, paste or delete.
        /// </summary>
        private FormImplementation m_launcherSpec;
        private UiLayoutControl m_uiLayoutControl;
        /// <summary>
        /// Becomes true once the layout control exists, so ClearLauncherIfLoaded never touches a
        /// null layout control.
        /// </summary>
        private bool loadedBefore = false;
        /// <summary>
        /// Set when a rule rename arrives off the UI thread; RestoreLauncherIfRequired performs the
        /// restore later on the main thread.
        /// </summary>
        private bool requiresRestore = false;
        private bool disposed = false;

        internal UiLauncherTabPage(XtraTabPage tabPage, TabPageManager tabPageManager, bool isGlobal)
        {
            TabPage = tabPage;
            this.tabPageManager = tabPageManager;
            this.isGlobal = isGlobal;

            ContextMenuInit();

            // Only document tab pages follow rule renames, because global storage is file based
            // and holds no document rules; Dispose unsubscribes under the same condition.
            if (!isGlobal)
            {
                IlogicBrowserNodeOperations.RuleRenamed += IlogicBrowserNodeOperations_RuleRenamed;
            }
        }


        /// <summary>
        /// Loads the launcher spec only when nothing is cached. Callers that need a fresh copy from
        /// storage set m_launcherSpec to null first, as RefreshFolder_Click does.
        /// </summary>
        private FormImplementation GetLauncherSpec(UiStorage storage)
        {
            if (m_launcherSpec == null)
            {
                FormSpecification spec = storage.LoadFormSpecification(FormSpecification.LauncherUiName);
                m_launcherSpec = new FormImplementation(spec);
            }
            return m_launcherSpec;
        }

        private void ContextMenuInit()
        {
            contextMenuStrip =
                new CommonContextMenuStrip();
            contextMenuStrip.Name = "UiLauncherContextMenu";
            contextMenuStrip.UpdateTheme();
            contextMenuStrip.Opening += new CancelEventHandler(contextMenuStrip_Opening);

            TabPage.ContextMenuStrip = contextMenuStrip;
        }

        // Restore an existing launcher but don't display it.
        internal void RestoreLauncher(UiStorage storage)
        {
            // A storage with no forms has no launcher to show, so any existing layout is cleared
            // instead of rebuilt.
            if (!storage.ContainsForms)
            {
                ClearLauncherIfLoaded();
                return;
            }

            // Creates the layout control on first use, otherwise clears it, so the new
            // UiLayoutControl fills an empty control.
            InitializeLayoutControl();

            FormSpecification spec = storage.LoadFormSpecification(FormSpecification.LauncherUiName);
            m_launcherSpec = new FormImplementation(spec);
            InventorConnector connector = CreateConnector();
            m_uiLayoutControl =
                new UiLayoutControl(
                    layoutControl, 
                    m_launcherSpec, 
                    connector, 
                    contextMenuStrip, 
                    isGlobal);
        }

        internal void RestoreLauncherIfRequired()
        {
            if(requiresRestore)
            {
                RestoreLauncher(CreateStorage());
                requiresRestore = false;
            }
        }

        internal void ReconnectLauncher(UiStorage storage)
        {
            if (m_uiLayoutControl == null)
            {
                RestoreLauncher(storage);
            }
            else
            {
                // An existing layout only needs a new connector, for example after the document
                // changes, and is not rebuilt.
                m_uiLayoutControl.InventorConnector = CreateConnector();
            }
        }

        private void InitializeLayoutControl()
        {
            // If layout control has not been initialzed, do so.
            if (layoutControl == null)
            {
                layoutControl = LayoutControlFactory.CreateLayoutControl();
                layoutControl.Dock = DockStyle.Fill;
                layoutControl.AllowCustomization = false;
                TabPage.Controls.Add(layoutControl);
                loadedBefore = true;
            }
            else
            {
                // A second call reuses the same control and clears it rather than adding another
                // control to the tab page.
                ClearLauncher();
            }
        }

        internal void ClearLauncherIfLoaded()
        {
            if (!loadedBefore) return;

            ClearLauncher();
        }

        private void ClearLauncher()
        {
            // Context menus are detached from the old items before they are cleared, so the strip
            // is not left on disposed controls.
            LayoutClearContextMenu(layoutControl);
            layoutControl.Clear(true, true);
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            contextMenuStrip.Items.Clear();

            // The menu opens only while the default select command is active; inside any other
            // command it is cancelled and shows nothing.
            if (tabPageManager.Application.CommandManager.ActiveCommand != "AppSelectNorthwestArrowCmd")
            {
                e.Cancel = true;
                return;
            }

            CommonFormExtensions.SetDevExpressDefaultFont();
            UiStorage storage = CreateStorage();
            bool storageHasWrite = storage.HaveWriteAccess;
            bool readOnly = storage.IsReadOnly(FormSpecification.LauncherUiName);

            // Edits need write access to storage and a launcher that is not read only. For a
            // document they are also blocked while a model state member is being edited in place.
            bool enableEdits = storageHasWrite && !readOnly;
            if (!isGlobal && enableEdits)
            {
                enableEdits =
                    !RuleRelatedEnabledChecker.IsModelStateMemberEditInPlace(
                        this.tabPageManager.Application, this.tabPageManager.Document);
            }
            
            DevExpress.XtraEditors.SimpleButton button = contextMenuStrip.SourceControl as DevExpress.XtraEditors.SimpleButton;
            // Both are cleared so that a right-click on a blank spot does not reuse the button
            // from an earlier opening.
            formButtonSpec = null;
            ruleButtonSpec = null;
            if (button != null)
            {
                // The button's Tag tells which kind was clicked; at most one of these casts yields
                // a value.
                formButtonSpec = button.Tag as FormButtonControl;
                ruleButtonSpec = button.Tag as iLogicRuleControl;
            }

            // Global forms always allow adding; document forms follow the enabled state of the
            // AddForm command button.
            bool allowsAddForm = isGlobal || AddFormIsAllowed();

            if (formButtonSpec == null && ruleButtonSpec == null)
            {
                // User has right-clicked on blank spot in launcher.

                if (enableEdits && allowsAddForm)
                {
                    AddContextMenuItem(My.Resources.CommandResources.AddForm_DisplayName, AddForm_Click, true);
                    AddContextMenuItem(UiBuilderConnectStrings.Edit, EditLauncher_Click, true);
                    // The Paste item is always added in this branch, but it is disabled when the
                    // clipboard holds no form payload.
                    bool pasteFormDataIsAvailable = PasteFormDataIsAvailable();
                    AddContextMenuItem(UiBuilderConnectStrings.PasteForm, PasteForm_Click, pasteFormDataIsAvailable);
                }

                // Only the global launcher is backed by folders, so Open folder and Refresh are
                // offered only there.
                if (isGlobal)
                {
                    if (contextMenuStrip.Items.Count > 0)
                    {
                        contextMenuStrip.Items.Add(new ToolStripSeparator());
                    }
                    AddContextMenuItem(My.Resources.StringsA1.OpenContainingFolder, OpenFolder_Click, true);
                    AddContextMenuItem(My.Resources.Titles.Refresh, RefreshFolder_Click, true);
                }
            }
            else if (formButtonSpec != null)
            {
                // User has right-clicked on form button in launcher.

                if (enableEdits && allowsAddForm)
                {
                    AddContextMenuItem(UiBuilderConnectStrings.Edit, EditForm_Click, true);
                    AddContextMenuItem(My.Resources.StringsA1.Delete, DeleteForm_Click, true);
                }

                AddContextMenuItem(UiBuilderConnectStrings.CopyForm, CopyForm_Click, true);
            }
            else if (ruleButtonSpec != null)
            {
                // User has right-clicked on rule button in launcher.
                bool allowsButtonEdits = isGlobal || EditRuleCommand.EditRuleInDocumentIsAllowed();

                if (enableEdits && allowsButtonEdits)
                {
                    AddContextMenuItem(UiBuilderConnectStrings.Edit, EditRule_Click, true);
                    AddContextMenuItem(UiBuilderConnectStrings.DeleteButton, DeleteRuleButton_Click, true);
                }
            }

            // An empty menu is cancelled so that no empty popup appears.
            if (contextMenuStrip.Items.Count > 0)
            {
                ApplyContextMenuTheme();

                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        internal void ApplyContextMenuTheme()
        {
            this.contextMenuStrip?.UpdateTheme();
        }

        private void AddContextMenuItem(string caption, EventHandler handler, bool enabled)
        {
            var item = (ToolStripMenuItem)contextMenuStrip.Items.Add(caption);
            item.Enabled = enabled;
            item.Click += handler;
        }

        private bool AddFormIsAllowed()
        {
            // Follows the ribbon button's enabled state, so the menu agrees with the AddForm
            // command.
            ButtonDefinitionObject def = (ButtonDefinitionObject)StandardAddInServer.Instance.GetCommandButton("AddForm").ButtonDefinition;
            return def.Enabled;
        }

        private void AddForm_Click(object sender, EventArgs e)
        {
            UiStorage storage = CreateStorage();
            // Picks a form name not yet used in storage, based on the localized word "Form".
            var storageUsedNames = storage.UsedNames(string.Empty);

            string nameToAdd = UiStorageCommon.GetAvailableName(storageUsedNames, Autodesk.iLogic.Common.Resources.Strings.Form, false);
            AddAndEditForm(nameToAdd);
        }

        private void EditLauncher_Click(object sender, EventArgs e)
        {
            EditLauncher();
        }

        private void EditForm_Click(object sender, EventArgs e)
        {
            // EditForm returns the transaction still open, so this caller ends it.
            EditForm(null, UiStrings.EditForm).End();
        }

        private void DeleteForm_Click(object sender, EventArgs e)
        {
            // Guards against a click that arrives after the menu state has been reset.
            if(formButtonSpec == null)
            {
                return;
            }

            if(formButtonSpec.ConfirmDelete())
            {
                DeleteLauncherElement(
                    formButtonSpec,
                    DeleteFormButton,
                    UiBuilderConnectStrings.DeleteForm);
            }
        }

        private static bool PasteFormDataIsAvailable()
        {
            if (!Clipboard.ContainsText())
            {
                return false;
            }

            string text = Clipboard.GetText();
            return FormSpecificationForClipboard.ClipboardJsonHasFormPayload(text);
        }

        private void CopyForm_Click(object sender, EventArgs e)
        {
            try
            {
                // Copy errors are swallowed, so a failed copy leaves the clipboard as it was and
                // raises no message.
                var clipData = new FormSpecificationForClipboard(CreateStorage(), formButtonSpec.FormButtonControlSpec);
                Clipboard.SetText(clipData.ToJsonString());
            }
            catch (Exception)
            {
            }
        }

        private void PasteForm_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Clipboard.ContainsText())
                {
                    return;
                }

                // Returns null for text that is not a form payload, and the paste is then skipped.
                FormSpecificationForClipboard clipData = FormSpecificationForClipboard.TryDeserializeFromJson(Clipboard.GetText());
                if (clipData != null)
                {
                    AddPastedFormSpecification(clipData);
                }
            }
            catch (Exception)
            {
            }
        }

        private void OpenFolder_Click(object sender, EventArgs e)
        {
            if (CreateStorage() is UiFileStorage fileStorage)
            {
                fileStorage.LaunchDirectories();
            }
        }

        private void RefreshFolder_Click(object sender, EventArgs e)
        {
            new InventorDocumentConnector(this.tabPageManager.Document, this.tabPageManager.Application).CloseAllForms();

            if (!(CreateStorage() is UiFileStorage storage))
            {
                return;
            }

            // Clearing the cache makes GetLauncherSpec read the launcher from the files again.
            this.m_launcherSpec = null;
            new GlobalLauncherReloader(storage, GetLauncherSpec(storage), SaveAndReloadLauncher).Reload();
        }

        private void EditRule_Click(object sender, EventArgs e)
        {
            if (ruleButtonSpec == null)
            {
                return;
            }

            // The third argument is passed as true; what it enables is decided inside
            // RuleDocumentConnector.
            RuleConnector peekConnector = new RuleDocumentConnector(tabPageManager.Document, tabPageManager.Application as InventorServerObject, true);
            ruleButtonSpec.EditRule(peekConnector);
        }

        private void DeleteRuleButton_Click(object sender, EventArgs e)
        {
            if (ruleButtonSpec == null)
            {
                return;
            }

            DeleteLauncherElement(ruleButtonSpec, DeleteUiSpec, UiBuilderConnectStrings.DeleteButton);
        }

        #region Create Launcher From Scratch

        internal void EditLauncher()
        {
            try
            {
                UiStorage storage = CreateStorage();
                InventorDocumentConnector connector = new InventorDocumentConnector(tabPageManager.Document, tabPageManager.Application);

                // Ensures latest code in document is in forms and rules, in case another form has been edited since last save.
                connector.CloseAllForms();

                // Tests whether the rule to invoke is a codeblocks rule.
                iLogicRuleControl.IsCodeblocksRuleFunction = connector.RuleIsCodeblocks;

                FormSpecification spec = storage.LoadFormSpecification(FormSpecification.LauncherUiName);
                FormImplementation formImpSpec = new FormImplementation(spec);

                // At the moment, this is the only dialog to edit the launcher form or other form.
                ModelUiEditorDialog.SaveChangesPrompter = SaveFormChangesPrompter;

                // Set to prepare for Cancel.
                DialogResult result = DialogResult.Cancel;
                using (ModelUiEditorDialog editor = new ModelUiEditorDialog(connector, formImpSpec, storage, true))
                {
                    result = editor.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        // Delete storage attribute or file if there are no forms in the launcher.
                        m_launcherSpec = editor.ModifiedFormSpec;

                        UiSpecTransaction trans = new UiSpecTransaction(isGlobal, result);
                        trans.CreateTransaction(tabPageManager.Application, tabPageManager.Document, UiStrings.EditFormsAndRules);
                        bool abort = false;
                        try
                        {
                            // If every form was removed, storage has already been deleted and the
                            // tab cleared. The return still runs the finally block, which ends the
                            // transaction, and result stays OK, but nothing else is saved.
                            if (DeleteLauncherStorageIfEmpty(storage) == 0)
                            {
                                return;
                            }

                            storage.SaveFormSpecification(m_launcherSpec.FormSpecification);
                            // Renames take effect only after the launcher itself is saved, and are
                            // applied before the existence of forms is synchronized.
                            editor.NameChanges.ChangeFormNames(storage);
                            FormExistenceSynchronizer.Synchronize(storage, m_launcherSpec.FormSpecification);
                        }
                        catch
                        {
                            abort = true;
                            // After an abort the finally block skips End, so the transaction is
                            // never closed twice.
                            trans.Abort();
                            throw;
                        }
                        finally
                        {
                            if (!abort)
                            {
                                trans.End();
                            }
                        }
                    }
                }

                // A cancelled dialog leaves the current layout untouched.
                if (result != DialogResult.OK) return;

                InitializeLayoutControl();

                m_uiLayoutControl =
                    new UiLayoutControl(
                        layoutControl, 
                        m_launcherSpec, 
                        connector, 
                        contextMenuStrip, 
                        isGlobal);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Use default logic for detecting Codeblocks rules.
                iLogicRuleControl.IsCodeblocksRuleFunction = null;
            }
        }

        /// <summary>
        /// Returns a transaction that may still be open. The caller must End or Abort it, and it
        /// holds DialogResult OK only when the user accepted the dialog. An error is shown, and the
        /// transaction is aborted and returned with DialogResult Cancel.
        /// </summary>
        private UiSpecTransaction EditForm(FormImplementation temporaryLauncherSpec, string transactionName)
        {
            DialogResult result = DialogResult.Cancel;
            var trans = new UiSpecTransaction(isGlobal, result);
            try
            {
                UiStorage storage = CreateStorage();
                // Saved before editing, because the editor can rename the form; the old name is
                // needed to remove or redirect the old entry.
                string oldName = formButtonSpec.Name;

                if (storage.IsReadOnly(formButtonSpec.Name))
                {
                    OurMessageBox.Show(string.Format(
                        CultureInfo.CurrentCulture,
                        FormDesignerMessages.FormIsReadOnly,
                        formButtonSpec.Name), 
                        Autodesk.iLogic.Common.Resources.Strings.iLogic, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return trans;
                }
                InventorDocumentConnector connector =
                    new InventorDocumentConnector(tabPageManager.Document, tabPageManager.Application);

                iLogicRuleControl.IsCodeblocksRuleFunction = connector.RuleIsCodeblocks;

                FormSpecification spec = storage.LoadFormSpecification(formButtonSpec.Name);
                FormImplementation formImpSpec = new FormImplementation(spec);
                // The form is closed before editing so that a live copy does not overwrite the
                // edited spec.
                connector.CloseForm(formImpSpec.FormSpecification);

                // At the moment, this is the only dialog to edit the launcher form or other form.
                ModelUiEditorDialog.SaveChangesPrompter = SaveFormChangesPrompter;

                using (ModelUiEditorDialog editor =
                    new ModelUiEditorDialog(connector, formImpSpec, storage, false))
                {
                    result = editor.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        // Copied onto the transaction so callers such as AddAndEditForm can tell
                        // OK from Cancel.
                        trans.DialogResult = result;

                        trans.CreateTransaction(tabPageManager.Application, tabPageManager.Document, transactionName);

                        // Save form spec first to optimize saving the rest in a batch.
                        FormImplementation modifiedSpec = editor.ModifiedFormSpec;
                        storage.SaveFormSpecification(modifiedSpec.FormSpecification);

                        if (editor.CustomizationInvalidated)
                        {
                            // We must clone the spec as SaveFormSpecification changes the names of the touchpoints to match the names of the rules.
                            // We will save this clone to clear non-standard touchpoint names.
                            FormSpecification clonedSpec = new FormSpecification(oldName, formImpSpec.FormSpecification);
                            storage.ResetStateAndCustomization(clonedSpec);
                        }

                        // Sets up name change to trigger change to storage.
                        NameChange nameChange = new NameChange(oldName, modifiedSpec.Name);

                        if (nameChange.Changed)
                        {
                            // A null temporary spec means an existing form was edited: the old
                            // storage entry is deleted and the launcher is saved with the new
                            // name. When adding, only the in-memory temporary launcher is renamed.
                            if (temporaryLauncherSpec == null)
                            {
                                // If there is a name change, make the change in the storage and in the launcher button.
                                storage.DeleteOldFormSpecification(nameChange);
                                RenameFormButtons(nameChange, storage);
                            }
                            else
                            {
                                // In this case, the Ui is being saved to a temporary location before being written
                                // to the launcher. We want to change the name of the form button so that it references
                                // the new form.
                                temporaryLauncherSpec.RenameFormButtons(nameChange);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (trans.DialogResult == DialogResult.OK)
                {
                    trans.Abort();
                    trans.DialogResult = DialogResult.Cancel;
                }
                OurMessageBox.Show(ex.Message,
                    Autodesk.iLogic.Common.Resources.Strings.iLogic, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Use default logic for detecting Codeblocks rules.
                iLogicRuleControl.IsCodeblocksRuleFunction = null;
            }

            return trans;
        }

        private UiStorage CreateStorage()
        {
            UiStorage storage = CreateStorage(isGlobal, tabPageManager.Document, tabPageManager.Application);
            return storage;
        }

        /// <summary>
        /// Global forms live in files under the application, and document forms live in document
        /// attributes, so doc is unused when isGlobal is true.
        /// </summary>
        internal static UiStorage CreateStorage(bool isGlobal, Document doc, Inventor.Application app)
        {
            if (isGlobal)
            {
                UiFileStorage storage = new UiFileStorage(app);
                return storage;
            }
            else
            {
                return new UiAttributeStorage(doc);
            }
        }

        private InventorConnector CreateConnector()
        {
            // A tab page can exist without a document, so the connector type follows whether a
            // document is present.
            if (tabPageManager.Document != null)
            {
                return new InventorDocumentConnector(tabPageManager.Document, tabPageManager.Application);
            }
            else
            {
                return new InventorNoDocumentConnector(tabPageManager.Application);
            }
        }

        // Changes names of form buttons in the launcher form when the name of a form has changed in the
        // Ui and the storage has been changed. Next time the launcher is displayed, the look will 
        // be correct for display and will be saved with correct form names next time Apply or OK is clicked.
        internal void RenameFormButtons(NameChange nameChange, UiStorage storage)
        {
            FormImplementation spec = GetLauncherSpec(storage);
            spec.RenameFormButtons(nameChange);
            storage.SaveFormSpecification(spec.FormSpecification);
            // Saves and then rebuilds the layout right away, so the visible launcher already shows
            // the new names.
            RestoreLauncher(storage);
        }

        // Launcher has no forms. The user has chosen a function to form to open.
        // Adds that function to a new form and creates a launcher to launch this new form.
        internal int AddAndEditForm(string formNameToAdd)
        {
            UiStorage storage = CreateStorage();
            FormSpecification spec = storage.LoadFormSpecification(FormSpecification.LauncherUiName);
            FormImplementation temporaryLauncherSpec = new FormImplementation(spec);

            FormButtonControlSpec formButtonControlSpec = new FormButtonControlSpec();
            formButtonControlSpec.Name = formNameToAdd;
            FormButtonControl formButton = new FormButtonControl(formButtonControlSpec);
            temporaryLauncherSpec.Add(formButton);
            // Set so that EditForm edits the new button, which does not yet exist in storage.
            formButtonSpec = formButton;

            UiSpecTransaction trans = EditForm(temporaryLauncherSpec, My.Resources.CommandResources.AddForm_DisplayName);
            try
            {
                if (trans.DialogResult == DialogResult.OK)
                {
                    m_launcherSpec = temporaryLauncherSpec;

                    // Save form to storage and redraw launcher control.
                    SaveAndReloadLauncher(storage);
                    // On OK this returns the item count including the new form. On cancel it
                    // returns the count without the form added to the temporary spec, which is
                    // never saved.
                    return m_launcherSpec.ItemCount;
                }
            }
            catch
            {
                trans.Abort();
                throw;
            }
            finally
            {
                // End runs after Abort too; UiSpecTransaction sets its transaction to null after
                // Abort, so the End call does nothing.
                trans.End();
            }

            return temporaryLauncherSpec.ItemCount - 1;
        }

        // Changes launcher storage and launcher layout control in response to user request to edit the Ui,
        // either a form or the launcher form.
        private void SaveAndReloadLauncher(UiStorage storage)
        {
            // The launcher is saved before the layout is rebuilt, so the new UiLayoutControl and
            // the storage agree.
            storage.SaveFormSpecification(m_launcherSpec.FormSpecification);

            // Save has considerable impact on the called - must reload form control.
            InitializeLayoutControl();

            // Create new layout control spec so that it repeats image loading.
            InventorDocumentConnector connector = new InventorDocumentConnector(tabPageManager.Document, tabPageManager.Application);

            m_uiLayoutControl =
                    new UiLayoutControl(
                        layoutControl, 
                        m_launcherSpec, 
                        connector, 
                        contextMenuStrip, 
                        isGlobal);
        }

        internal void AddPastedFormSpecification(FormSpecificationForClipboard clipData)
        {
            FormSpecification spec = clipData.FormSpecification;
            UiStorage storage = CreateStorage();
            FormSpecification launcherSpec = storage.LoadFormSpecification(FormSpecification.LauncherUiName);
            m_launcherSpec = new FormImplementation(launcherSpec);

            // Get a new form name if needed.
            string availableName = UiStorageCommon.GetAvailableName(storage.UsedNames(string.Empty), spec.Name, true);
            // GetAvailableName is called with true here, where AddForm_Click passes false, so a
            // pasted copy gets a name that does not clash with an existing form.
            if (availableName != spec.Name)
            {
                spec.Name = availableName;
            }

            // Set up the new form.
            spec.Guid = Guid.NewGuid();

            // Set up the new function.
            FormButtonControlSpec copiedFormButtonSpec = clipData.FormButtonSpec;
            // The button must use the same, possibly changed, name as the saved form, or it would
            // launch the wrong form.
            copiedFormButtonSpec.Name = availableName;

            // Set it up as a form in the launcher.
            m_launcherSpec.Add(new FormButtonControl(copiedFormButtonSpec));

            UiSpecTransaction trans = new UiSpecTransaction(isGlobal, DialogResult.OK);
            trans.CreateTransaction(tabPageManager.Application, tabPageManager.Document, UiStrings.PasteForm);
            try
            {
                storage.SaveFormSpecification(spec);
                // State and customization are saved after the spec, because they are keyed to the
                // spec just stored.
                clipData.SaveStateAndCustomization(storage, spec);

                // Save to storage and redraw launcher control.
                SaveAndReloadLauncher(storage);

            }
            catch
            {
                trans.Abort();
                throw;
            }
            finally
            {
                trans.End();
            }
        }

        // Returns count of forms in launcher after deletion.
        // Call this before saving the modified launcher spec.
        // Deletes storage if launcher contains no forms.
        private int DeleteLauncherStorageIfEmpty(UiStorage storage)
        {
            // Delete storage attribute or file if there are no forms in the launcher.
            if (m_launcherSpec.ItemCount == 0)
            {
                // Removes the launcher and every form from storage and clears the tab page, so an
                // empty launcher leaves nothing behind.
                storage.DeleteAll();
                // After this the page's layout no longer reflects storage; callers return at once
                // when the count is 0.
                tabPageManager.ClearTabPage(this);

                if (!isGlobal)
                {
                    // We must set this flag in the capi event handler after any earlier actions in this method complete.
                    Autodesk.iLogic.Core.iLogicCentral.Instance.EventsConnector.VerifyDocHasiLogicObjects(tabPageManager.Document);
                }
            }
            return m_launcherSpec.ItemCount;
        }

        void DeleteUiSpec(UiElement spec, UiStorage storage)
        {
            m_launcherSpec.Remove(spec);

            if (DeleteLauncherStorageIfEmpty(storage) == 0)
            {
                return;
            }

            // Form or image for a form might have been deleted, so need to recreate launcher.
            SaveAndReloadLauncher(storage);
        }

        void DeleteFormButton(UiElement spec, UiStorage storage)
        {
            InventorDocumentConnector connector = new InventorDocumentConnector(tabPageManager.Document, tabPageManager.Application);
            // The form is closed before its spec is deleted, while it can still be loaded from
            // storage.
            var spec1 = storage.LoadFormSpecification(spec.Name);
            connector.CloseForm(spec1);
            storage.DeleteFormSpecification(spec.Name);
            DeleteUiSpec(spec, storage);
        }

        void DeleteLauncherElement(UiElement spec, Action<UiElement, UiStorage> delete, string transactionName)
        {
            UiStorage storage = CreateStorage();
            UiSpecTransaction trans = new UiSpecTransaction(isGlobal, DialogResult.OK);
            trans.CreateTransaction(tabPageManager.Application, tabPageManager.Document, transactionName);
            try
            {
                // The delete action receives the same storage instance the transaction was opened
                // for.
                delete(spec, storage);
            }
            catch
            {
                trans.Abort();
                throw;
            }
            // Reached only on success; the catch aborts the transaction and rethrows.
            trans.End();
        }

        #endregion


        #region Change Rules Referenced in Launcher Due to Browser Edits in Document

        // This event is invoked for document tab pages only, not for the global form.
        private void IlogicBrowserNodeOperations_RuleRenamed(object sender, RuleRenamedEventArgs e)
        {
            // Updates the stored rule references first, then rebuilds the launcher only if its own
            // Guid is among the affected specs.
            ICollection<Guid> affectedGuids = UiAttributeStorageOperations.RenameRule(e.Document, e.OldName, e.NewName);

            if (m_launcherSpec != null && layoutControl != null
                && affectedGuids.Contains(m_launcherSpec.Guid))
            {
                // Launcher spec references a rule that has just been renamed.
                // We must restore the launcher contents or the rule will no longer work.
                if (!layoutControl.InvokeRequired)
                {
                    // OnMainThreadSynchronized case in which we are not executing on 
                    // main thread reaches this block with false test, will need restore later on the main thread.
                    RestoreLauncher(CreateStorage());
                }
                else
                {
                    requiresRestore = true;
                }
            }
        }

        #endregion

        internal static DialogResult SaveFormChangesPrompter()
        {
            return PromptUtil.ShowPrompt(
                My.Resources.StringsA1.SaveChangesToTheFormQuestion,
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Warning,
                PromptMessageRestrictionsEnum.kAllowCancel);
        }

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only once, so a second Dispose never disposes the controls again or unsubscribes
        /// twice.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (layoutControl != null) layoutControl.Dispose();
                    contextMenuStrip.Dispose();
                    if (!isGlobal)
                    {
                        IlogicBrowserNodeOperations.RuleRenamed -= IlogicBrowserNodeOperations_RuleRenamed;
                    }
                }
            }
            disposed = true;
        }
        #endregion
    }
}
