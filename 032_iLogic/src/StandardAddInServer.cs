/*
 * Starts and stops the iLogic add-in inside the host application, and gives the rest of the add-in
 * one shared point of access to it. Activate sets up the settings storage, the security
 * registrations, the core iLogicCentral object, the logger settings, the command buttons and the
 * ribbon or command bar, the runtime dialogs and the helper modules. Deactivate undoes these
 * steps, persists settings, detaches events, releases the application COM object and forces
 * garbage collection. Other code reaches the running add-in through the static Instance field.
 * Many properties only forward to iLogicCentral, so they work only after Activate has constructed
 * it. Command buttons are built once from a list of command factories and kept in a dictionary
 * keyed by internal name, which both the ribbon code and the command bar code read.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Configuration;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.InventorAddins.Common;
using Autodesk.iLogic.Common;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.LogWrapper;
using Autodesk.iLogic.Core.RuleProcessing;
using Autodesk.iLogic.Core.Security;
using Autodesk.iLogic.Common.Configuration;
using Autodesk.iLogic.UI.Logger;
using Autodesk.iLogic.Common.Utility;
using iCopy = Autodesk.iLogic.iCopy;
using Autodesk.iLogic.Exec;
using Autodesk.iLogic.Interfaces;
using Autodesk.iLogic.RuleEditor;
using System;
using Microsoft.Win32;
using System.Reflection;
using System.Resources;
using Application = Inventor.Application;
using Button = Autodesk.InventorAddins.Common.Button;
using CodeblocksIntegration = Autodesk.iLogic.Codeblocks.iLogicAddInConnector;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Inventor;
using Autodesk.iLogic.CommonUI.UI;
using iLogic.My;
using iLogic.My.Resources;
using iLogic.Commands;
using iLogic.ConfigurationOptions;
using iLogic.CustomButtonDefinition;
using iLogic.EventsFireRules;
using iLogic.MainDialogs;
using iLogic.ManagedDrawing;
using iLogic.RuleProcessing;
using iLogic.RuntimeDialogs;
using iLogic.Security;
using iLogic.UiBuilderConnect;
using iLogic.Utility;
using NewComponentCatcher = iLogic.iLogicComponent.NewComponentCatcher;
using UserInputEvents = iLogic.InventorEvents.myUserInputEvents;

namespace iLogic
{
    /// <summary>
    /// The ProgId and Guid attributes give this class its COM identity. It implements both the
    /// host's add-in server interface and iLogicAddin, so the host and iLogic code can both call it
    /// through those contracts.
    /// </summary>
    [ComVisible(true)]
    [ProgId("iLogic.StandardAddInServer")]
    [Guid("3bdd8d79-2179-4b11-8a5a-257b1c0263ac")]
    public sealed class StandardAddInServer : ApplicationAddInServer, iLogicAddin
    {
        #region Members

        /// <summary>
        /// The internal name of the classic command bar. FindCommandBar compares it ignoring case,
        /// and EnsureCommandBar uses it when it creates the bar.
        /// </summary>
        internal const string OurCmdBarName = "iLogicCmdBar";

        Application m_application;
        iLogic.InventorEvents.AddinEvents m_addinEvents;
        iLogic.InventorEvents.myUserInterfaceEvents mobjUserInterfaceEvts;

        /// <summary>
        /// Every RuleRelatedCommandFactory built in CreateCommandFactories gets this one instance.
        /// UpdateCommandStates refreshes it before the factories update, so they all see the same
        /// enabled state.
        /// </summary>
        private readonly RuleRelatedEnabledChecker m_rulesEnabledChecker = new RuleRelatedEnabledChecker();
        /// <summary>
        /// Keyed by CommandFactory.InternalName. Dictionary.Add throws on a duplicate key, so each
        /// factory needs a distinct name and buttons may be created only once per activation.
        /// SetObjectsToNull empties it.
        /// </summary>
        private readonly Dictionary<string, Button> m_commandButtonsByInternalName = new Dictionary<string, Button>();

        /// <summary>
        /// These hold the tokens returned by the two Register calls in Activate. Deactivate passes
        /// each one back to the matching Reset and then sets it to null, so a later Deactivate
        /// skips the reset.
        /// </summary>
        object m_ruleSecurityCheckerToken;
        object m_securityModeSiteToken;

        IlogicBrowserPanes m_customBrowserPanes;
        BrowserNodeRuleMigration m_ruleMigrator;

        /// <summary>
        /// This counter and the flag below are plain storage behind public properties. Nothing in
        /// this class reads them.
        /// </summary>
        int m_activeCommandValidCounter;
        bool m_activeCommandIsValid = true;

        RibbonCustomizer m_ribbonCustomizer;
        NonModalDlgManager m_nonModalDlgs;
        NewComponentCatcher m_componentCatcher;
        RulesBrowserUpdateTrigger m_rulesBrowserUpdateTrigger;
        ExceptionMessageDisplayer m_eventsFireRulesMessageDisplayer;

        /// <summary>
        /// A snapshot of the application's SilentOperation, taken by SaveSilentOperation only while
        /// no rule is running, and exposed through AppSilentOperation.
        /// </summary>
        bool m_appSilentOperation;

        /// <summary>
        /// Becomes true only after EnsureRuleBrowser has actually created the browser dialog. After
        /// that, EnsureRuleBrowser returns before the creation step.
        /// </summary>
        bool _ruleBrowserCreated;

        OptionsManager<ShareableOptions> shareableOptionsManager;

        /// <summary>
        /// Set at the start of Activate so other code, including CreateButton, can reach the active
        /// add-in object.
        /// </summary>
        public static StandardAddInServer Instance;

        internal iLogicCentral iLogicCentral { get; private set; }

        #endregion

        #region AddInApplication implementation

        /// <summary>
        /// The static _isActive flag turns repeat calls into no-ops until Deactivate clears it. The
        /// order of steps matters: settings need the application object, logger values need the
        /// settings provider, and CreateTopLevelObjects needs iLogicCentral.
        /// </summary>
        public void Activate(ApplicationAddInSite addInSiteObject, bool firstTime)
        {
            if (_isActive)
                return;

            _isActive = true;

            Instance = this; 
            // SettingsInitialize reads the version year from this object, so it has to be assigned
            // before that call.
            m_application = addInSiteObject.Application;

            // This installs the settings provider before Properties.Settings.Default is read for
            // the log values further down.
            SettingsInitialize();

            bool registryValueWasMissing;
            // The resolver reports whether the registry value was absent; the mode is controlled by
            // policy when it was there.
            var securityMode = iLogic.Security.SecurityModeResolver.Resolve(out registryValueWasMissing);
            // The second argument is true when the registry value was present.
            m_securityModeSiteToken = SecurityModeSite.Register(securityMode, !registryValueWasMissing);

            NLogCustomizer.Initialize();

            // Any exception raised in this block is shown in a message box and then turned into an
            // InvalidOperationException, so the host sees the activation fail.
            try
            {
                CreateObjectsForiLogicCentral();

                iLogicCentral = new Autodesk.iLogic.Core.iLogicCentral(this, m_application);
                // The block editor's back end (043) is built with the add-in: new rules may be codeblocks rules.
                Autodesk.iLogic.Core.RuleStorage.CodeblocksOption.Enabled = true;

                LoggerDockableWindow.Application = m_application;
                LoggerDockableWindow.ClientId = ClientIdString;
                // The registry lookup returns a nullable bool, and GetValueOrDefault treats a
                // missing entry as not visible.
                LoggerDockableWindow.ShouldBeVisibleFunc = internalName =>
                    new InventorRegistry(m_application as InventorServer).DockableWindowShouldBeVisible(internalName).GetValueOrDefault();

                // Logger configuration is looked for in the folder that holds the host process
                // executable.
                LoggerFactory.ConfigFileFolder = System.IO.Path.GetDirectoryName(System.Environment.ProcessPath);
                // Each logger value is loaded from persisted settings before its Changed handler
                // is attached. The initial assignment therefore never calls the matching Sync
                // method, and only later changes are written back to settings.
                LoggerFactory.LogControl.Level = (LogLevel)Properties.Settings.Default.LogLevel;
                LoggerFactory.LogControl.LogLevelChanged += SyncPersistedLogLevel;
                LoggerFactory.LogControl.RuleEntryExitMessageLevel = (LogLevel)Properties.Settings.Default.RuleEntryExitMessageLevel;
                LoggerFactory.LogControl.RuleEntryExitMessageLevelChanged += SyncPersistedRuleEntryExitMessageLevel;
                LoggerFactory.LogControl.BatchUpdateMode = Properties.Settings.Default.LogBatchUpdateMode;
                LoggerFactory.LogControl.BatchUpdateModeChanged += SyncPersistedLogBatchUpdateMode;

                // Needs the iLogicCentral instance created above, because it assigns several of
                // that object's properties.
                CreateTopLevelObjects();

                // Creates the command buttons. DisableInLWG below looks buttons up by internal
                // name, so this call must come first.
                InitUserInterface();

                SyntaxEditorLanguageFramework.OnStartup();

                ExternalRulesButtonManager.Instance.CreateCommands();
                GlobalFormsButtonManager.Instance.CreateCommands();

                // Runs before any rule can start, so the snapshot holds the application's own
                // SilentOperation value.
                SaveSilentOperation();

                // Only on first activation: the listed commands are disabled when the active edit
                // document is an assembly opened in express mode.
                if (firstTime)
                    DisableInLWG();

                RuntimeDialogRegistration.Register();

                m_ruleSecurityCheckerToken = RuleSecurityCheckerSite.Register(new RuleSecurityCheckerImpl());

                AssistantQueryClient.Instance.Initialize(m_application);
                try
                {
                    // StartMcpModule is kept out of line, so the module type is resolved only when
                    // that method is compiled. A TypeLoadException is then raised here, inside the
                    // catch, and does not stop Activate itself from compiling.
                    m_mcpModule = StartMcpModule(m_application);
                }
                catch (TypeLoadException)
                {
                    // Where WPF is missing (mono) the MCP server's module cannot load (its titles are WPF
                    // dictionaries): the rest of the add-in starts without it.
                }
            }
            catch (Exception ex)
            {
                // ToString gives the full exception text, including the stack trace, to the user.
                MessageBox.Show(ex.ToString(), Titles.iLogicActivationError, MessageBoxButtons.OK, MessageBoxIcon.Error);

                // The host receives only a fixed-message InvalidOperationException. The details of
                // the first failure appear only in the message box above.
                ThrowInvalidOperationException();
            }
        }

        /// <summary>
        /// Copies the current log level into settings. Deactivate writes settings to disk with
        /// Settings.Save.
        /// </summary>
        static void SyncPersistedLogLevel(object sender, EventArgs e)
        {
            Properties.Settings.Default.LogLevel = (int)LoggerFactory.LogControl.Level;
        }

        static void SyncPersistedRuleEntryExitMessageLevel(object sender, EventArgs e)
        {
            Properties.Settings.Default.RuleEntryExitMessageLevel = (int)LoggerFactory.LogControl.RuleEntryExitMessageLevel;
        }

        static void SyncPersistedLogBatchUpdateMode(object sender, EventArgs e)
        {
            Properties.Settings.Default.LogBatchUpdateMode = LoggerFactory.LogControl.BatchUpdateMode;
        }

        /// <summary>
        /// Attaches the portable settings provider, so the given settings class reads and writes
        /// the user.config file in the folder chosen by SettingsInitialize. FormSettings also
        /// receives this method as a delegate.
        /// </summary>
        internal static void SettingsProviderApply(ApplicationSettingsBase settings)
        {
            Bluegrams.Application.PortableSettingsProvider.ApplyProvider(settings);
        }

        static void ThrowInvalidOperationException()
        {
            throw new InvalidOperationException("iLogic addin activation error");
        }

        // create objects used in the creation of the main iLogicCentral object
        void CreateObjectsForiLogicCentral()
        {
            // ClientIdString is static on iLogicCentral, so it can be used here before the
            // iLogicCentral instance exists.
            m_customBrowserPanes = new IlogicBrowserPanes(ClientIdString);
            m_ruleMigrator = new BrowserNodeRuleMigration();
        }

        // create the top level objects to be used in the iLogicAddin
        private void CreateTopLevelObjects()
        {
            // AddinEvents is given this add-in. Its UserInputEvents object is then handed to
            // iLogicCentral two lines down.
            m_addinEvents = new iLogic.InventorEvents.AddinEvents(this);

            // Reading ShareableOptionsManager for the first time creates the manager and loads the
            // options file. The AddinPath read further down comes from those loaded options.
            iLogicCentral.CommonSettings = new AddinSettings(ShareableOptionsManager);
            iLogicCentral.EventsConnector.ExtraEvents = m_addinEvents;
            iLogicCentral.UserInput = m_addinEvents.UserInputEvents;
            iLogicCentral.UiBuilderGlue = new UiBuilderAddinGlue();

            ManagedGroupsRuleDeleteListener.ShowManageGroupsDialog = ManagedGroupsRuleDeleteDialogLauncher.ShowDialog;

            mobjUserInterfaceEvts = new iLogic.InventorEvents.myUserInterfaceEvents(this);

            // Paired with InteractiveCommand.Deactivate in DetachObjects.
            InteractiveCommand.Activate(m_application);

            iLogicDirectories.AddinPath = ShareableOptionsManager.Options.AddinPath;

            m_rulesBrowserUpdateTrigger = new RulesBrowserUpdateTrigger();
            m_eventsFireRulesMessageDisplayer = new ExceptionMessageDisplayer();

            // Stores a factory delegate. RuleEvalContainer calls it when it needs a vault object.
            RuleEvalContainer.CreateiLogicVault = iLogicVaultGlue.CreateiLogicVault;
        }

        /// <summary>
        /// SingleOrDefault returns null when no bar has the iLogic internal name, and throws when
        /// more than one does.
        /// </summary>
        internal CommandBar FindCommandBar()
        {
            return m_application.UserInterfaceManager.CommandBars
                .Cast<CommandBar>()
                .Where((bar) => bar.InternalName.Equals(OurCmdBarName, StringComparison.OrdinalIgnoreCase))
                .SingleOrDefault();
        }

        /// <summary>
        /// A null argument causes a new bar to be created. Buttons are added only when the bar has
        /// no controls, so an existing bar that already holds buttons is returned unchanged.
        /// </summary>
        internal CommandBar EnsureCommandBar(CommandBar iLogicCmdBar)
        {
            if (iLogicCmdBar == null)
            {
                iLogicCmdBar = m_application.UserInterfaceManager.CommandBars.Add(
                    "iLogic",
                    OurCmdBarName,
                    CommandBarTypeEnum.kRegularCommandBar,
                    iLogicCentral.ClientIdString
                );
            }

            if (iLogicCmdBar.Controls.Count == 0)
            {
                AddCommandButtons(iLogicCmdBar);
            }

            return iLogicCmdBar;
        }

        private void InitUserInterface()
        {
            // The font and theme values cached here are the baseline that ResetDialogFont and
            // ResetCommandIcons compare against.
            m_currentInventorFontName = m_application.GeneralOptions.TextAppearance;
            m_currentInventorFontSize = m_application.GeneralOptions.TextSize;
            m_currentIconsColorTheme = Application.ColorSchemes.IconsColor;
            m_currentUITheme = Application.ColorSchemes.ApplicationFrameColor;

            ThemeState.Update(Application);
            CommonFormProperties.SetCommonWindowOwner((IntPtr)Application.MainFrameHWND);
            CommonFormProperties.SetInventorDisplayFont(Application);
            HelpButton.HelpManager = Application.HelpManager;
            PromptUtil.Application = Application;

            // Must come before the ribbon or command bar work, because both look buttons up
            // through GetCommandButton.
            CreateCommandButtons();

            bool RibbonUIEnabled = StandardAddInServer.RibbonUIEnabled;

            CommandBar iLogicCmdBar = null;

            if (!RibbonUIEnabled)
            {
                iLogicCmdBar = FindCommandBar();

                if (iLogicCmdBar is not null && iLogicCmdBar.Controls.Count != 0)
                {
                    CustomizeEnvironments(iLogicCmdBar, doCheck: true);
                }
            }

            // The rule browser is ensured at activation only when a document is already open.
            if (m_application.ActiveDocument != null)
            {
                EnsureRuleBrowser(false);
            }

            var majorVer = m_application.SoftwareVersion.Major;

            if (RibbonUIEnabled)
            {
                // With the ribbon enabled, the ribbon customizer is created lazily on this first
                // access and places the buttons.
                RibbonCustomizer.CustomizeRibbons();
            }
            else
            {
                iLogicCmdBar = EnsureCommandBar(iLogicCmdBar);

                CustomizeEnvironments(iLogicCmdBar, false);
            }
        }

        /// <summary>
        /// Builds the factory array on the first access and then returns that same set.
        /// CreateCommandButtons, UpdateCommandStates and UpdateSingleCommandState therefore all
        /// work on the same factory instances.
        /// </summary>
        IEnumerable<CommandFactory> AvailableCommands
        {
            get
            {
                if (m_availableCommands == null)
                {
                    m_availableCommands = CreateCommandFactories();
                }

                return m_availableCommands;
            }
        }

        IEnumerable<CommandFactory> m_availableCommands;

        // List of available command factories
        CommandFactory[] CreateCommandFactories()
        {
            // The rule-related factories share m_rulesEnabledChecker. The other factories build
            // their commands without that check.
            CommandFactory[] factories = new CommandFactory[]
            {
                new PlaceComponentCommandFactory(),
                new SimpleAddinCommandFactory<AboutCommand>(),
                new RuleRelatedCommandFactory<AddRuleCommand>(m_rulesEnabledChecker),
                new RuleRelatedCommandFactory<AddFormCommand>(m_rulesEnabledChecker),
                new SimpleAddinCommandFactory<EditRuleCommand>(),
                new SimpleAddinCommandFactory<ConfigurationCommand>(),
                new SimpleAddinCommandFactory<XmlImportCommand>(),
                new SimpleAddinCommandFactory<XmlExportCommand>(),
                new iCopyCommandFactory(),
                new SimpleAddinCommandFactory<TreeEditorCommand>(),
                new RuleRelatedCommandFactory<TriggerCommand>(m_rulesEnabledChecker),
                new RuleRelatedCommandFactory<TriggerEventsCommand>(m_rulesEnabledChecker),
                new RuleRelatedCommandFactory<RegenAllRulesCommand>(m_rulesEnabledChecker),
                new RuleRelatedCommandFactory<DeleteAllRulesCommand>(m_rulesEnabledChecker),
                new SimpleAddinCommandFactory<FreeiLogicMemoryCommand>(),
                new SimpleAddinCommandFactory<AssignNameCommand>(),
                new SimpleAddinCommandFactory<EditNameCommand>(),
                new SimpleAddinCommandFactory<DeleteNameCommand>(),
                new SimpleAddinCommandFactory<ShowLabelCommand>(),
                new SimpleAddinCommandFactory<HideLabelCommand>(),
                new SimpleAddinCommandFactory<ShowNamedLabelsCommand>(),
                new SimpleAddinCommandFactory<HideNamedLabelsCommand>(),
                new SimpleAddinCommandFactory<ClearCodeClipboardCommand>(),
                new DrawingGenerateCodeCommandFactory()
            };

            // Optional test button, enabled by a registry value under the iLogic key.
            if (TestButtonsWanted())
            {
                // There are 24 factories in the list above, so the array is resized to 25 and
                // TestRuleCommand goes into index 24.
                int count = factories.Length;
                Array.Resize(ref factories, count + 1);
                factories[count] = new SimpleAddinCommandFactory<TestRuleCommand>();
            }

            return factories;
        }

        /// <summary>
        /// Creates one Button for each factory, in list order.
        /// </summary>
        void CreateCommandButtons()
        {
            foreach (CommandFactory command in AvailableCommands)
            {
                CreateButton(command);
            }
        }

        /// <summary>
        /// Returns null for an unknown name. Callers in this class use the result directly, so the
        /// names they pass must match an InternalName in the factory list.
        /// </summary>
        internal Button GetCommandButton(string internalName)
        {
            if (m_commandButtonsByInternalName.TryGetValue(internalName, out var button))
            {
                return button;
            }

            return null;
        }

        void CreateButton(CommandFactory command)
        {
            // Uses the static Instance, which Activate sets to this object before it builds the
            // UI.
            var thiz = Instance;

            var button = new Button(
                command,
                thiz.ClientIdString,
                thiz.Application.CommandManager.ControlDefinitions,
                RibbonUIEnabled
            );

            // A factory whose InternalName is already present makes Add throw ArgumentException.
            m_commandButtonsByInternalName.Add(command.InternalName, button);
        }

        /// <summary>
        /// Only applies to the ribbon. A dark blue application frame takes precedence over yellow
        /// icons, and any other combination gets the cobalt set.
        /// </summary>
        internal ResourceManager IconResourceManager
        {
            get
            {
                if (RibbonUIEnabled)
                {
                    if (m_currentUITheme == ApplicationFrameColorTypeEnum.kApplicationFrameColorThemeDarkBlue)
                        return My.Resources.Icons_2010darkBlue.ResourceManager;

                    if (m_currentIconsColorTheme == IconsColorTypeEnum.kIconsColorTypeYellow)
                        return My.Resources.Icons_2010yellow.ResourceManager;

                    return My.Resources.Icons_2010cobalt.ResourceManager;
                }
                else
                {
                    return My.Resources.Icons.ResourceManager;
                }
            }
        }

        string m_currentInventorFontName;
        int m_currentInventorFontSize;

        /// <summary>
        /// Returns without work when neither the font name nor the size has changed since the last
        /// check. Otherwise it stores the new values and pushes them to the non-modal dialogs and
        /// the logger window.
        /// </summary>
        internal void ResetDialogFont()
        {
            if (m_currentInventorFontName == m_application.GeneralOptions.TextAppearance &&
                m_currentInventorFontSize == m_application.GeneralOptions.TextSize)
                return;

            m_currentInventorFontName = m_application.GeneralOptions.TextAppearance;
            m_currentInventorFontSize = m_application.GeneralOptions.TextSize;

            NonModalDlgs.ResetFont();

            LoggerDockableWindow.SetFont(m_currentInventorFontName, m_currentInventorFontSize);
        }

        IconsColorTypeEnum m_currentIconsColorTheme;
        ApplicationFrameColorTypeEnum m_currentUITheme;

        /// <summary>
        /// A frame colour change also updates the theme of the dialogs, the logger and the external
        /// rule and global form buttons. Either kind of change leads to one call to
        /// RefreshCommandIcons.
        /// </summary>
        internal void ResetCommandIcons()
        {
            bool changed = false;

            if (Application.ColorSchemes.ApplicationFrameColor != m_currentUITheme)
            {
                m_currentUITheme = Application.ColorSchemes.ApplicationFrameColor;
                changed = true;

                ThemeState.Update(Application);
                NonModalDlgs.ResetTheme();
                LoggerDockableWindow.UpdateTheme();
                ExternalRulesButtonManager.Instance.UpdateAllIcons();
                GlobalFormsButtonManager.Instance.UpdateAllIcons();
            }

            if (Application.ColorSchemes.IconsColor != m_currentIconsColorTheme)
            {
                m_currentIconsColorTheme = Application.ColorSchemes.IconsColor;
                changed = true;
            }

            if (changed)
            {
                RefreshCommandIcons();
            }
        }

        /// <summary>
        /// The factory's resource manager is replaced before RefreshIcons, so each button reloads
        /// its images from the newly chosen set.
        /// </summary>
        internal void RefreshCommandIcons()
        {
            var iconResourceManager = IconResourceManager;

            foreach (var button in m_commandButtonsByInternalName.Values)
            {
                button.CommandFactory.IconResourceManager = iconResourceManager;
                button.RefreshIcons(RibbonUIEnabled);
            }
        }

        /// <summary>
        /// Adds the command bar to five environments, looked up by internal name: part, sheet
        /// metal, assembly, weldment and drawing.
        /// </summary>
        public void CustomizeEnvironments(CommandBar iLogicCmdBar, bool doCheck)
        {
            UserInterfaceManager manager = m_application.UserInterfaceManager;

            EnvironmentAddCommandBar(manager.Environments["PMxPartEnvironment"], iLogicCmdBar, doCheck);
            EnvironmentAddCommandBar(manager.Environments["MBxSheetMetalEnvironment"], iLogicCmdBar, doCheck);
            EnvironmentAddCommandBar(manager.Environments["AMxAssemblyEnvironment"], iLogicCmdBar, doCheck);
            EnvironmentAddCommandBar(manager.Environments["AMxWeldmentEnvironment"], iLogicCmdBar, doCheck);
            EnvironmentAddCommandBar(manager.Environments["DLxDrawingEnvironment"], iLogicCmdBar, doCheck);
        }

        public void EnvironmentAddCommandBar(Inventor.Environment env, CommandBar iLogicCmdBar, bool doCheck)
        {
            // A null environment is skipped.
            if (env == null)
                return;

            // With doCheck, the bar is matched by reference against each bar already in the list,
            // which keeps it from being added twice.
            if (doCheck)
            {
                foreach (CommandBar cur in env.PanelBar.CommandBarList)
                {
                    if (cur == iLogicCmdBar)
                    {
                        return;
                    }
                }
            }

            env.PanelBar.CommandBarList.Add(iLogicCmdBar);
        }

        /// <summary>
        /// AddRule and AddForm are left out only when RuntimeOnly is true. GroupBegins starts a new
        /// group before the TestRule, EventTriggers and iCopy buttons.
        /// </summary>
        public void AddCommandButtons(CommandBar cmdBar)
        {
            if (!RuntimeOnly)
            {
                cmdBar.Controls.AddButton(GetCommandButton("AddRule").ButtonDefinition, 0);
                cmdBar.Controls.AddButton(GetCommandButton("AddForm").ButtonDefinition, 0);
            }

            cmdBar.Controls.AddButton(GetCommandButton("RuleBrowser").ButtonDefinition, 0);
            cmdBar.Controls.AddButton(GetCommandButton("Trigger").ButtonDefinition, 0);
            cmdBar.Controls.AddButton(GetCommandButton("PlaceComponent").ButtonDefinition, 0);
            cmdBar.Controls.AddButton(GetCommandButton("Configuration").ButtonDefinition, 0);
            cmdBar.Controls.AddButton(GetCommandButton("XmlImport").ButtonDefinition, 0);
            cmdBar.Controls.AddButton(GetCommandButton("XmlExport").ButtonDefinition, 0);

            if (TestButtonsWanted())
            {
                cmdBar.Controls.AddButton(
                    GetCommandButton("TestRule").ButtonDefinition, 0).GroupBegins = true;
            }

            cmdBar.Controls.AddButton(GetCommandButton("EventTriggers").ButtonDefinition, 0).GroupBegins = true;
            cmdBar.Controls.AddButton(GetCommandButton("RegenAllRules").ButtonDefinition, 0);
            cmdBar.Controls.AddButton(GetCommandButton("DeleteAllRules").ButtonDefinition, 0);
            cmdBar.Controls.AddButton(GetCommandButton("iCopy").ButtonDefinition, 0).GroupBegins = true;

            //add the button onto the main Tools menu
            m_application.UserInterfaceManager.CommandBars["AppToolsMenu"].Controls.AddButton(
                GetCommandButton("iCopy").ButtonDefinition, 3);
        }

        public void DisableInLWG()
        {
            // The value is true unless the active edit document is an assembly with IsOpenExpress
            // set. The same value is then applied to all ten buttons below, so they can be enabled
            // as well as disabled.
            Document doc = (Document)this.Application.ActiveEditDocument;
            bool value = true;

            if (doc != null)
                if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                    value = !((AssemblyDocument)doc).IsOpenExpress;

            GetCommandButton("PlaceComponent").ButtonDefinition.Enabled = value;
            GetCommandButton("AddRule").ButtonDefinition.Enabled = value;
            GetCommandButton("RuleBrowser").ButtonDefinition.Enabled = value;
            GetCommandButton("EventTriggers").ButtonDefinition.Enabled = value;
            GetCommandButton("AddForm").ButtonDefinition.Enabled = value;
            GetCommandButton("RegenAllRules").ButtonDefinition.Enabled = value;
            GetCommandButton("DeleteAllRules").ButtonDefinition.Enabled = value;
            GetCommandButton("Trigger").ButtonDefinition.Enabled = value;
            GetCommandButton("XmlExport").ButtonDefinition.Enabled = value;
            GetCommandButton("XmlImport").ButtonDefinition.Enabled = value;
        }

        public void UpdateCommandStates()
        {
            // The shared checker is refreshed first, so the rule-related factories read the
            // current state when they update.
            m_rulesEnabledChecker.SetIsEnabled(m_application);

            foreach (CommandFactory cf in AvailableCommands)
            {
                cf.UpdateCommandState();
            }
        }

        public void UpdateSingleCommandState(string cmdName)
        {
            if (cmdName == null) return;

            // Single throws when no factory, or more than one, has this internal name. A null name
            // is ignored by the line above.
            AvailableCommands.Single(command => command.InternalName == cmdName).UpdateCommandState();
        }
        #endregion

        internal bool RuntimeOnly => false;

        /// <summary>
        /// Ensures the ruleBrowser is created, reflecting the state of the visibility dialog
        /// </summary>
        /// <param name="activeDocument">
        /// The active document, if any
        /// </param>
        /// <param name="forceVisibility">
        /// true, when the rule browser should be ensured visible
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        internal void EnsureRuleBrowser(Document activeDocument, bool forceVisibility = false)
        {
            // The logger window and the dockable browser window are ensured on every call, before
            // the early return that only guards creation of the browser dialog.
            LoggerDockableWindow.EnsureCreated(activeDocument != null);
            iLogicBrowserDialogManager.EnsureDockableWindow(Application);

            if (_ruleBrowserCreated)
                return;

            if (forceVisibility ||
                iLogicBrowserDialogManager.VisibilityWanted(Application))
            {
                // The document's active browser pane is remembered and reactivated after the
                // dialog is created, so that creating the dialog does not leave a different pane
                // active.
                BrowserPane oldActivePane = null;
                Document activeDoc = m_application.ActiveDocument;

                if (activeDoc != null)
                    oldActivePane = activeDoc.BrowserPanes.ActivePane;

                iLogicBrowserDialogManager.EnsureDialog(Application);

                if (oldActivePane != null)
                    oldActivePane.Activate();

                // Set only when the dialog was created. If visibility was not wanted, a later call
                // tries again.
                _ruleBrowserCreated = true;
            }
        }

        internal void EnsureRuleBrowser(bool forceVisibility = false)
        {
            EnsureRuleBrowser(Application.ActiveDocument, forceVisibility);
        }

        internal static bool RibbonUIEnabled => true;

        // Returns the object we use to hook up to the events
        internal iLogic.InventorEvents.AddinEvents EventsConnector
        {
            get { return m_addinEvents; }
        }

        /// <summary>
        /// Static on the core class, so it is available before iLogicCentral is constructed in
        /// Activate.
        /// </summary>
        public string ClientIdString => Autodesk.iLogic.Core.iLogicCentral.ClientIdString;


        // gets the Inventor application object

        public Application Application => m_application;


        // these forward to the iLogicCentral object

        public bool RuleIsRunning
        {
            get
            {
                // Forwards to iLogicCentral. SaveSilentOperation reads it to decide whether to
                // take its snapshot.
                return iLogicCentral.RuleIsRunning;
            }
            set
            {
                iLogicCentral.RuleIsRunning = value;
            }
        }

        internal RunningRulesList RunningRules
        {
            get
            {
                return iLogicCentral.RunningRules;
            }
        }

        internal DelayedRuleRunner DelayedRuleRunner
        {
            get
            {
                return iLogicCentral.DelayedRuleRunner;
            }
        }

        internal iLogic.InventorEvents.TransactionIdCollection TransactionIds
        {
            get
            {
                return iLogicCentral.TransactionIds;
            }
        }


        public bool ActiveCommandIsValid
        {
            get { return m_activeCommandIsValid; }
            set { m_activeCommandIsValid = value; }
        }

        public int ActiveCommandValidCounter
        {
            get { return m_activeCommandValidCounter; }
            set { m_activeCommandValidCounter = value; }
        }


        // used to determine where the rules were created, be it directly from
        // the code parameter of an addRule or from COM
        public bool CallingFromOutside
        {
            get
            {
                return iLogicCentral.CallingFromOutside;
            }
            set
            {
                iLogicCentral.CallingFromOutside = value;
            }
        }

        internal OurDomainManager DomainManager
        {
            get
            {
                return iLogicCentral.DomainManager;
            }
        }

        internal bool DomainManagerLoaded
        {
            get
            {
                return iLogicCentral.DomainManagerLoaded;
            }
        }

        // used to handle rules calling other rules
        internal CodeAssemTable CodeTable
        {
            get
            {
                return iLogicCentral.CodeTable;
            }
        }


        // the custom connections that a form or dialog makes to iLogic
        internal IlogicBrowserPanes OurBrowserPanes
        {
            get
            {
                return m_customBrowserPanes;
            }
        }

        // special handling for our user input events data
        internal UserInputEvents MyUserInputEvts
        {
            get { return m_addinEvents.UserInputEvents; }
        }

        internal RibbonCustomizer RibbonCustomizer
        {
            get
            {
                // Created on first access. The ribbon path in InitUserInterface triggers the
                // creation during activation.
                if (m_ribbonCustomizer == null)
                    m_ribbonCustomizer = new RibbonCustomizer(this);
                return m_ribbonCustomizer;
            }
        }

        internal NonModalDlgManager NonModalDlgs
        {
            get
            {
                // Lazily created. Deactivate reads the field through a null-conditional call, so
                // closing dialogs never creates the manager.
                if (m_nonModalDlgs == null)
                    m_nonModalDlgs = new NonModalDlgManager();
                return m_nonModalDlgs;
            }
        }

        internal NewComponentCatcher ComponentCatcher
        {
            get
            {
                // Lazily created. DetachObjects detaches it only if it exists.
                if (m_componentCatcher == null)
                    m_componentCatcher = new NewComponentCatcher();
                return m_componentCatcher;
            }
        }

        // the external rules manager
        internal ExternalRuleManager ExternalRules
        {
            get { return iLogicCentral.ExternalRules; }
        }

        internal bool AppSilentOperation => m_appSilentOperation;

        /// <summary>
        /// An auto-property, kept separate from the application snapshot in m_appSilentOperation.
        /// </summary>
        public bool iLogicSilentOperation { get; set; }

        public void SaveSilentOperation()
        {
            // Only take a snapshot of SilentOperation in cases where it iLogic
            // is not running a rule (or the exception).
            // This should ensure that if a rule disables "SilentOperation"
            // the original one will not be cached
            if (RuleIsRunning)
            {
                return;
            }

            // Only Activate calls this in the code shown. The value stays readable through
            // AppSilentOperation.
            m_appSilentOperation = m_application.SilentOperation;
        }

        internal OptionsManager<ShareableOptions> ShareableOptionsManager
        {
            get
            {
                if (shareableOptionsManager == null)
                {
                    // The options file is managed per display version of the host. Load runs once,
                    // when the manager is first created.
                    var version = Application.SoftwareVersion.DisplayVersion;
                    shareableOptionsManager = new OptionsManager<ShareableOptions>(version, "iLogicOptions.xml", ShareableOptions.CreateDefault);
                    shareableOptionsManager.Load();
                }
                return shareableOptionsManager;
            }
        }

        internal RulesBrowserUpdateTrigger RulesBrowserUpdateTrigger
        {
            get { return m_rulesBrowserUpdateTrigger; }
        }


        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public void RulesBrowserUpdate(Document doc, bool outOfProcess)
        {
            // Out-of-process callers go through the update trigger with the document. In-process
            // callers refresh the browser directly.
            if (outOfProcess)
            {
                RulesBrowserUpdateTrigger.BrowserUpdateByTrigger(doc);
            }
            else
            { 
                iLogicRuleBrowserNotify.Refresh();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public void EntityNameBrowserUpdate(bool activateGeomTab = false, bool rebuild = false)
        {
            iLogicRuleBrowserNotify.RefreshGeometryTree(activateGeomTab, rebuild);
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public void UiLauncherUpdate(Document doc, bool outOfProcess)
        {
            // Same split as RulesBrowserUpdate, but it refreshes the UI launcher instead of the
            // rules tree.
            if (outOfProcess)
            {
                RulesBrowserUpdateTrigger.UiLauncherUpdateByTrigger(doc);
            }
            else
            {
                iLogicRuleBrowserNotify.RefreshUiLauncher();
            }
        }


        // these forward to the iLogic core object
        public void RunningRules_Clear()
        {
            iLogicCentral.RunningRules_Clear();
        }

        public void ShowException(Exception ex, RuntimeExceptionLineInfo lineInfo, string title)
        {
            ShowExceptionDialogLauncher.ShowException(ex, lineInfo, title);
        }

        public void ShowException(Exception ex, string title)
        {
            ShowExceptionDialogLauncher.ShowException(ex, title);
        }

        internal void ShowErrorMessage(Exception ex)
        {
            ShowExceptionDialogLauncher.ShowException(ex, Titles.iLogic);
        }

        public void ShowCompileErrors(string errors, string warnings, string title)
        {
            CompileErrorDisplay.ShowCompileErrors(errors, warnings, title);
        }

        public bool ApproveUnsafeRuleItems(RuleWithUnsafeItems rule)
        {
            // The controller shows the approval dialog for the rule's unsafe items and returns the
            // user's decision.
            var controller = new ApprovalDialogController(rule);
            return controller.GetApproval();
        }

        internal ComponentOccurrence ActiveComponentOccurrence { get; set; }

        bool _codeBlocksInitialized = false;
        internal void EnsureCodeblocksInitialization()
        {
            // The flag is set before integration starts, so Deactivate also disconnects when
            // EnsureInitialization throws partway.
            _codeBlocksInitialized = true;

            // Passes callbacks for showing errors, running and compiling rules and refreshing the
            // browser. The last lambda reads ActiveComponentOccurrence each time it is called, not
            // at setup.
            CodeblocksIntegration.SetObjects(m_application, ClientIdString,
                ShowErrorMessage,
                ManualRuleRunner.RunRuleOnDocument,
                ManualRuleCompiler.CompileRuleOnDocument,
                iLogicRuleBrowserNotify.Refresh,
                () => ActiveComponentOccurrence
                );
            CodeblocksIntegration.EnsureInitialization();
        }

        internal bool CodeblocksInitialized
        {
            get { return _codeBlocksInitialized; }
        }

        public DocumentMigrator DocumentMigrator
        {
            get { return m_ruleMigrator; }
        }

        // The iLogic MCP server (003) starts and stops with the add-in; kept as an object so that this class
        // loads where the module's type cannot.
        private object m_mcpModule;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static object StartMcpModule(Application application)
        {
            // The module receives the application object, and Deactivate calls Uninitialize on the
            // same instance.
            var module = new Autodesk.iLogic.Mcp.Module();
            module.Initialize(application);
            return module;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void StopMcpModule(object module) => ((Autodesk.iLogic.Mcp.Module)module).Uninitialize();

        /// <summary>
        /// Clears _isActive first, so a later Activate can run again. Registrations and handlers
        /// are removed next, then settings are saved, events are detached and the application
        /// object is released.
        /// </summary>
        public void Deactivate()
        {
            _isActive = false;
            AssistantQueryClient.Instance.Uninitialize();
            if (m_mcpModule != null)
            {
                StopMcpModule(m_mcpModule);
                m_mcpModule = null;
            }

            if (m_securityModeSiteToken != null)
            {
                // Returns the security mode registration made in Activate, using its token.
                SecurityModeSite.Reset(m_securityModeSiteToken);
                m_securityModeSiteToken = null;
            }

            if (m_ruleSecurityCheckerToken != null)
            {
                RuleSecurityCheckerSite.Reset(m_ruleSecurityCheckerToken);
                m_ruleSecurityCheckerToken = null;
            }

            RuntimeDialogRegistration.Unregister();

            // These handlers were attached in Activate. Removing them stops the static log control
            // from keeping this object reachable.
            LoggerFactory.LogControl.LogLevelChanged -= SyncPersistedLogLevel;
            LoggerFactory.LogControl.RuleEntryExitMessageLevelChanged -= SyncPersistedRuleEntryExitMessageLevel;
            LoggerFactory.LogControl.BatchUpdateModeChanged -= SyncPersistedLogBatchUpdateMode;

            Trace.WriteLine(" -- Deactivating iLogic");

            // Stored before the Save call below, so the pane visibility is written to disk with
            // the other settings.
            Properties.Settings.Default.ShowRuleBrowser = iLogicBrowserDialogManager.PaneIsVisible;

            m_nonModalDlgs?.CloseAll();

            int saveTries = 0;
            // A failed save is swallowed, so the rest of the deactivation steps still run.
            try
            {
                Properties.Settings.Default.Save();
            }
            catch (System.Exception)
            {
                saveTries++;
            }

            // Disconnects only if EnsureCodeblocksInitialization has run.
            if (_codeBlocksInitialized)
                CodeblocksIntegration.EnsureDisconnect();

            CodeClipboard.Clear();

            SyntaxEditorLanguageFramework.OnExit();

            // try getting the product display name
            // if we get a null reference here we assume
            // that the application has already been released
            // if we did not then the application object would be
            // null later, and we should expect NullReferenceExceptions
            string productName = String.Empty;
            try
            {
                productName = m_application.SoftwareVersion.DisplayName;
            }
            catch
            {
                productName = String.Empty;
            }
            if (String.IsNullOrEmpty(productName))
            {
                Trace.WriteLine(" iLogic : Warning: Application object is already released");
            }

            // DetachObjects must run before SetObjectsToNull, because it needs the references that
            // SetObjectsToNull clears.
            DetachObjects();
            SetObjectsToNull();

            // Runs after its UserInput has been set to null in DetachObjects.
            iLogicCentral.Deactivate();

            // Releases the runtime wrapper for the application. After the next line, the
            // Application property returns null.
            Marshal.ReleaseComObject(m_application);
            m_application = null;

            // Two rounds of full collection with finalizer waits. Objects freed by finalizers in
            // the first round can be collected in the second.
            for (int i = 1; i <= 2; i++)
            {
                GC.Collect(2);
                GC.WaitForPendingFinalizers();
            }
        }

        #region ApplicationAddInServer Members

        object ApplicationAddInServer.Automation
        {
            // COM clients that read the add-in's Automation property get the automation object
            // supplied by iLogicCentral.
            get { return this.ExternalApi; }
        }

        void ApplicationAddInServer.ExecuteCommand(int commandID)
        {

        }

        #endregion

        #region detach utils

        // detaches the Inventor events in our ribbon commands and user tasks
        // also detaches the Assembly and component caught events
        private void DetachObjects()
        {
            // Each button detaches from its Inventor objects before the dictionary is cleared in
            // SetObjectsToNull.
            foreach (var button in m_commandButtonsByInternalName.Values)
            {
                button.Detach();
            }

            iLogicCentral.UserInput = null;
            if (m_addinEvents != null) m_addinEvents.Detach();
            if (mobjUserInterfaceEvts != null) mobjUserInterfaceEvts.Detach();
            InteractiveCommand.Deactivate();

            // The catcher and the message displayer exist only if they were created, so each is
            // detached only when present.
            if (m_componentCatcher != null) m_componentCatcher.Detach();
            m_eventsFireRulesMessageDisplayer?.Detach();

            LogWindow.Instance?.Cleanup();
            LoggerDockableWindow.Release();
            iLogicBrowserDockableWindow.DestroyDockableWindow();
        }

        // frees the main objects used in the iLogicAddin
        private void SetObjectsToNull()
        {
            // Emptying the dictionary lets a later Activate add the same internal names again
            // without a duplicate-key exception.
            m_commandButtonsByInternalName.Clear();
            m_addinEvents = null;
            mobjUserInterfaceEvts = null;
            m_customBrowserPanes = null;
            m_nonModalDlgs = null;
            m_componentCatcher = null;
            m_rulesBrowserUpdateTrigger = null;
            m_eventsFireRulesMessageDisplayer = null;
        }
        #endregion


        // forwarding iLogicAddin functions and properties
        public IiLogicAutomation ExternalApi
        {
            get { return iLogicCentral.ExternalApi; }
        }

        /// <summary>
        /// Static, so it is shared by every instance of this class. Activate sets it and Deactivate
        /// clears it.
        /// </summary>
        static bool _isActive;

        private void SettingsInitialize()
        {
            // The settings of this add-in and its parts are kept in a per-version
            // folder under the local application data folder.
            string localAppDataDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            string versionYear = Autodesk.iLogic.Common.InventorUtils.VersionYear.GetVersionYear(m_application as InventorServer);
            string localSettingsDirectory = System.IO.Path.Combine(localAppDataDirectory, "Autodesk", "Inventor " + versionYear, "iLogicSettings");
            System.IO.Directory.CreateDirectory(localSettingsDirectory);

            Bluegrams.Application.PortableSettingsProviderBase.SettingsDirectory = localSettingsDirectory;
            Bluegrams.Application.PortableSettingsProvider.SettingsFileName = "user.config";

            // The provider is applied to this add-in's settings and, further down, to the iCopy
            // and UiBuilder settings. FormSettings gets the delegate so it can apply the provider
            // later.
            SettingsProviderApply(Properties.Settings.Default);

            FormSettings.ApplyProvider = SettingsProviderApply;

            SettingsProviderApply(iCopy.Properties.Settings.Default);
            SettingsProviderApply(Autodesk.iLogic.UiBuilder.Properties.Settings.Default);
        }

        /// <summary>
        /// Returns true only when the HKCU key exists and TestButtonsOn is a non-zero DWORD. Any
        /// exception is treated as false. The registry is read again on every call.
        /// </summary>
        static bool TestButtonsWanted()
        {
            RegistryKey key = null;
            try
            {
                key = Registry.CurrentUser.OpenSubKey(@"Software\Autodesk\iLogic", false);
                if (key == null) return false;

                const string valueName = "TestButtonsOn";
                // GetValueKind throws when the value is missing, and the catch below turns that
                // into false. A DWORD 1 gives true. A string "1" gives false because its kind is
                // not DWord.
                if (key.GetValueKind(valueName) == RegistryValueKind.DWord &&
                    Convert.ToInt32(key.GetValue(valueName)) != 0)
                {
                    return true;
                }
            }
            catch
            {
                // No key, or value unavailable - treat as disabled.
            }
            finally
            {
                // Runs on every path, including the early return when the key is present.
                key?.Close();
            }
            return false;
        }
    }
}
