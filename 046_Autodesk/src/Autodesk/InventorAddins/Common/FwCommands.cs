using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Inventor;
using Attribute = System.Attribute;

namespace Autodesk.InventorAddins.Common
{
    /// <summary>
    /// Represents data that can be passed with the FwCmdPressedChanged event.
    /// </summary>
    public class FwCmdBtnPressedChangedEventArgs : EventArgs
    {
        public FwCmdBtnPressedChangedEventArgs(bool pressed)
        {
            this.ButtonPressed = pressed;
        }

        /// <summary>
        /// Gets pressed state of the Inventor's toolbar button.
        /// </summary>
        public bool ButtonPressed { get; private set; }
    }

    /// <summary>
    /// Represents data that can be passed with the FwCmdEnabledChanged event.
    /// </summary>
    public class FwCmdEnabledEventArgs : EventArgs
    {
        public FwCmdEnabledEventArgs(bool enabled)
        {
            this.CommandEnabled = enabled;
        }

        /// <summary>
        /// Gets state of the Inventor command.
        /// </summary>
        public bool CommandEnabled { get; private set; }
    }


    /// <summary>
    /// The exception that is thrown by the Command code. This exception
    /// should be thrown when the Command fails due to any reason.
    /// </summary>
    public class FwCmdAbortedException : Exception
    {
        /// <summary>
        /// The default message is empty, so Message reads "Processing aborted: " with nothing after
        /// the colon.
        /// </summary>
        public FwCmdAbortedException() : this(string.Empty)
        {
        }

        public FwCmdAbortedException(string message)
            : this(message, null)
        {
        }

        public FwCmdAbortedException(string message, Exception innerException)
            : base(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Processing aborted: {0}", message), innerException)
        {
        }
    }

    /// <summary>
    /// The exception that is thrown by the Command code. This exception
    /// should be thrown when the execution is canceled by the user.
    /// </summary>
    public class FwCmdCanceledException : Exception
    {
        /// <summary>
        /// With no argument, Message reads "Processing canceled: by user".
        /// </summary>
        public FwCmdCanceledException() : this("by user")
        {
        }

        public FwCmdCanceledException(string message)
            : this(message, null)
        {
        }

        public FwCmdCanceledException(string message, Exception innerException)
            : base(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Processing canceled: {0}", message), innerException)
        {
        }
    }

    internal class FwCmdNotFoundException : Exception
    {
        public FwCmdNotFoundException(string cmdId)
            : this("Doesn't find the specified command: ID = " + cmdId, null)
        { }

        /// <summary>
        /// The "Processing aborted: " prefix is added on top of the text from the cmdId
        /// constructor.
        /// </summary>
        public FwCmdNotFoundException(string message, Exception innerException)
            : base(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Processing aborted: {0}", message), innerException)
        { }
    }

    /// <summary>Wraps an Inventor's <see cref="ButtonDefinition"/> object.</summary>
    public partial class FwButton
    {
        // Iventor command name
        readonly string CommandId;

        ButtonDefinition m_buttonDefinition;

        /// <summary>Command manager</summary>
        FwCommandMgr CommandManager { get; set; }

        /// <summary>Creates a new instance of the FwButton class.</summary>
        /// <param name="cmdMgr">command manager</param>
        /// <param name="cmdId">command's identifier</param>
        public FwButton(FwCommandMgr cmdMgr, string cmdId)
        {
            CommandManager = cmdMgr;
            CommandId = cmdId;
            // The button definition must exist before registration, because AddButton keys the
            // button by InternalName, and InternalName is null while the definition is unset.
            CreateButtonDefinition();

            CommandManager.AddButton(this);
        }

        /// <summary>Gets Inventor's <see cref="ButtonDefinition"/> object.</summary>
        public ButtonDefinition ButtonDefinition
        {
            get { return m_buttonDefinition; }
        }

        /// <summary>Get internal name of the button.</summary>
        public string InternalName
        {
            // the internal name is the real name
            get { return m_buttonDefinition == null ? null : m_buttonDefinition.InternalName; }
        }

        /// <summary>Gets command factory.</summary>
        private FwCommandFactory CommandFactory
        {
            get { return this.CommandManager.GetCommandFactory(CommandId); }
        }

        internal void UpdateButtonState()
        {
            if (m_buttonDefinition != null)
            {
                // Throws FwCmdNotFoundException if no factory is registered under this command id.
                FwCommandFactory cmdFactory = CommandFactory;
                // Enabled and pressed come from the factory, so a click always reflects the state
                // helper and the manager's active command.
                m_buttonDefinition.Enabled = cmdFactory.IsEnabled;
                m_buttonDefinition.Pressed = cmdFactory.IsPressed;
            }
        }

        internal void UpdateIcon()
        {
            CommandFactory.UpdateButtonIcons(m_buttonDefinition);
        }

        void ButtonDefinition_OnExecute(NameValueMap context)
        {
            // determine a command type and call appropriated command manager method
            if (!CommandFactory.UICommand)
            {
                // it's not a UI command
                CommandManager.ExecuteCommand(CommandId, null);
            }
            else
            {
                // UI command modifies the UI, so it cannot be executed within ExecuteCommand method
                CommandManager.ExecuteCommand2(CommandId, null);
            }
        }

        void ButtonDefinition_OnHelp(NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            // Marked handled before ShowHelp runs, so it stays handled even if showing help
            // throws.
            HandlingCode = HandlingCodeEnum.kEventHandled;

            // show a help message
            CommandManager.ShowHelp(CommandId);
        }
    }

    /// <summary>Based class for a command.</summary>
    public abstract class FwCommand
    {
        protected FwCommand(bool stopActiveCmd = true)
        {
            StopActiveCommand = stopActiveCmd;
        }

        /// <summary>Gets flag indicating whether a command is interactive.</summary>
        /// <remarks>Non-interactive command is terminated immediately after its executes (see the <see cref="FwCommandMgr.ExecuteCommand" /> method).</remarks>
        public bool IsInteractive { get; protected set; }

        /// <summary>Gets or sets the exception raised during the command execution.</summary>
        public Exception CommandExecutionException { get; set; }

        /// <summary>Gets command manager.</summary>
        public FwCommandMgr CommandManager { get; internal set; }

        /// <summary>Gets Inventor command identifier (ID).</summary>
        public string CommandId
        {
            // Throws NullReferenceException if the type does not carry exactly one
            // FwCommandDefAttribute.
            get { return GetCommandDef(GetType()).CommandId; }
        }

        /// <summary>Gets Inventor's help identifier (ID).</summary>
        public virtual string RequestId
        {
            get { return GetCommandDef(GetType()).RequestId; }
        }

        /// <summary>Gets command factory.</summary>
        protected FwCommandFactory CommandFactory
        {
            get { return this.CommandManager.GetCommandFactory(CommandId); }
        }

        /// <summary>Gets definition of a command obtained from <see cref="FwCommandDefAttribute"/> attribute.</summary>
        /// <param name="ClassType">command type</param>
        /// <returns>reference to the class definition if a command is defined using <see cref="FwCommandDefAttribute"/> attribute otherwise returns null</returns>
        public static FwCommandDefAttribute GetCommandDef(Type ClassType)
        {
            // Attributes inherited from base classes count too, so a derived class that declares
            // its own attribute makes two and gets null.
            object[] attributes = ClassType.GetCustomAttributes(typeof(FwCommandDefAttribute), true);
            if (attributes.Length != 1)
                return null;

            return (FwCommandDefAttribute)attributes[0];
        }

        /// <summary>Gets or sets event arguments passed to the command's handler.</summary>
        public EventArgs CmdArgs { get; set; }

        /// <summary>Gets flag indicating whether active command should be stopped before the command is executed.</summary>
        public bool StopActiveCommand { get; protected set; }

        /// <summary>Starts command. It invokes <see cref="OnStart" /> method which must be implemented in derived class.</summary>
        /// <returns></returns>
        public bool Start()
        {
            // press the button associated with the command
            PressButton(true);

            // invoke virtual method which runs the command in derived class
            return OnStart();
        }

        #region dialog code region
        void PressButton(bool pressed)
        {
            // The pressed argument is ignored; the button is always pressed.
            CommandManager.PressButton(CommandId, true);
        }
        #endregion

        /// <summary>Executes command. It invokes <see cref="OnExecute" /> method which must be overriden in derived class.</summary>
        public void Execute()
        {
            string err = string.Empty, warn = string.Empty;
            // A false return stops the command; an error message takes priority over a warning,
            // and both go through the error dialog.
            if (!OnPreExecute(ref warn, ref err))
            {
                if (!string.IsNullOrEmpty(err))
                    FwModalDialogs.ErrorMessage(CommandManager.AddinServer.DisplayName, err);
                else if (!string.IsNullOrEmpty(warn))
                    FwModalDialogs.ErrorMessage(CommandManager.AddinServer.DisplayName, warn);

                return;
            }

            // invoke virtual method which runs the command in derived class
            OnExecute();
            // Post-execute runs only when OnExecute returns normally; an exception skips it.
            OnPostExecute();
        }

        /// <summary>Terminates command. It invokes <see cref="OnTerminate" /> method which must be overriden in derived class if it's needed.</summary>
        public void Terminate()
        {
            // Override cleanup runs first, then ActiveCommand is cleared only if it still points
            // to this command, then every button is refreshed.
            OnTerminate();

            // the command has been terminated
            if (CommandManager.ActiveCommand == this)
                CommandManager.ActiveCommand = null;

            CommandManager.UpdateButtonStates();
        }

        /// <summary>Starts command. This method must be overridden in derived class.</summary>
        protected virtual bool OnStart()
        {
            return true;
        }

        protected virtual bool OnPreExecute(ref string warning, ref string errMsg)
        {
            return true;
        }

        /// <summary>Executes command. This method must be overridden in derived class.</summary>
        protected virtual void OnExecute()
        {
        }

        protected virtual void OnPostExecute()
        { }

        /// <summary>Terminates command. This method can be overridden in derived class.</summary>
        protected virtual void OnTerminate()
        {
        }

        public void ShowHelp()
        {
            ShowHelp(null);
        }

        public void ShowHelp(Control parent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class FwCommandDefAttribute : Attribute
    {
        public FwCommandDefAttribute(string commandId)
        {
            this.CommandId = commandId;
            // RequestId always equals CommandId, because its setter is private.
            this.RequestId = commandId;
            this.CommandType = CommandTypesEnum.kNonShapeEditCmdType;
            this.RuntimeOnly = false;
            this.UICommand = false;
            this.HelpId = string.Empty;
        }

        /// <summary>Gets or sets a command type.</summary>
        public CommandTypesEnum CommandType
        { get; set; }

        /// <summary>Gets or sets a command identifier.</summary>
        public string CommandId
        { get; private set; }

        /// <summary>Gets or sets a help identifier.</summary>
        public string RequestId
        { get; private set; }

        /// <summary>Gets or sets a help identifier (ID).</summary>
        public string HelpId
        { get; set; }

        /// <summary>Gets or sets a resource of icons.</summary>
        public string BitmapRes
        { get; set; }

        /// <summary>Gets flag indicating whether a command is runtime only.</summary>
        public bool RuntimeOnly
        { get; set; }

        /// <summary>Gets flag indicating whether a command directly manipulates Inventor's GUI.</summary>
        public bool UICommand
        { get; set; }

    }

    /// <summary>
    /// This class can be used for the command controlling state
    /// </summary>
    public class FwCommandStateHelper
    {
        /// <summary>
        /// Checks whether a command is available - Client should override this method
        /// </summary>
        public virtual bool IsAvailable
        {
            get { return true; }
        }

        /// <summary>
        /// Checks whether a command is enabled - Client should override this method
        /// </summary>
        public virtual bool IsEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Checks whether a command is pressed - Client should override this method
        /// </summary>
        public virtual bool IsPressed
        {
            get { return false; }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class FwCommandStateHelperAttribute : Attribute
    {
        /// <summary>Gets a command state helper type.</summary>
        public Type StateHelperType { get; private set; }

        public FwCommandStateHelperAttribute(Type stateHelperType)
        {
            StateHelperType = stateHelperType;
        }
    }

    /// <summary>
    /// Represents a command factory.
    /// </summary>
    public class FwCommandFactory
    {
        static internal readonly Size SmallIconSize = new Size(16, 16);
        static internal readonly Size LargeRibbonIconSize = new Size(32, 32);
        static readonly Size LargeClassicIconSize = new Size(24, 24);

        const string DisplayNameSuffix = "_DisplayName";
        const string DescriptionSuffix = "_Description";
        const string TooltipSuffix = "_Tooltip";
        const string KeytipSuffix = "_Keytip";
        const string IconSuffix = "_Icon";
        const string ExpandedDescriptionSuffix = "_ExpandedDescription";
        const string TooltipImageSuffix = "_TooltipImage";
        const string TooltipVideoSuffix = "_TooltipVideo";

        #region extra methods for merging with newer version of the framework

        static FwCommandStateHelper GetStateHelperForType(Type commandType)
        {
            // SingleOrDefault throws if more than one state helper attribute is present.
            var attr = Attribute
            .GetCustomAttributes(commandType)
            .OfType<FwCommandStateHelperAttribute>()
            .SingleOrDefault();

            return attr != null
                ? (FwCommandStateHelper)Activator.CreateInstance(attr.StateHelperType)
                : null;
        }

        string InternalNamePrefix { get { return CommandMgr.InternalNamePrefix; } }
        #endregion
        #region ctor

        /// <summary>Creates a new instance of the FwCommandFactory class.</summary>
        /// <param name="cmdMgr">command manager</param>
        /// <param name="classType">a command class type</param>
        /// <param name="clientIdString">identifier</param>
        public FwCommandFactory(FwCommandMgr cmdMgr, Type classType, string clientIdString)
        {
            CommandMgr = cmdMgr;
            ClassType = classType;
            ClientIdString = clientIdString;
            m_stateHelper = GetStateHelperForType(classType);

            CommandMgr.AddCommandFactory(this);
        }

        internal FwCommand CreateCommand()
        {
            // Command classes need a public parameterless constructor; the command manager is
            // assigned after construction, so constructors cannot use it.
            FwCommand cmd = (FwCommand)Activator.CreateInstance(ClassType);
            cmd.CommandManager = CommandMgr;
            return cmd;
        }
        #endregion

        #region cmd definition properties

        /// <summary>Gets a command class.</summary>
        private Type ClassType { get; set; }

        /// <summary>Gets a command manager.</summary>
        private FwCommandMgr CommandMgr { get; set; }

        /// <summary>Gets add-In GUID string.</summary>
        private string ClientIdString { get; set; }

        /// <summary>Gets the state helper object.</summary>
        public FwCommandStateHelper StateHelper
        {
            get { return m_stateHelper; }
        }

        /// <summary>Gets the command resource manager.</summary>
        private System.Resources.ResourceManager CommandResourceManager
        {
            get { return CommandMgr.CommandResourceMgr; }
        }

        /// <summary>Gets the command type.</summary>
        public CommandTypesEnum CommandType
        {
            get { return CommandDef.CommandType; }
        }

        /// <summary>Gets the command identifier.</summary>
        public string CommandId
        {
            get { return CommandDef.CommandId; }
        }

        /// <summary>Gets flag indicating whether a command directly manipulates Inventor's GUI.</summary>
        public bool UICommand
        {
            get { return CommandDef.UICommand; }
        }
        #endregion

        #region commad resource properties

        /// <summary>Gets the command's internal name.</summary>
        public string InternalName
        {
            // The internal name is the prefix plus the id, for example prefix "Ab." with id "Cmd"
            // gives "Ab.Cmd". Both lookup dictionaries use this key.
            get { return InternalNamePrefix + CommandDef.CommandId; }
        }

        /// <summary>Gets the command's display name.</summary>
        public string DisplayName
        {
            get { return GetCommandString(DisplayNameSuffix, ""); }
        }

        /// <summary>Gets the command's description.</summary>
        public string Description
        {
            get { return GetCommandString(DescriptionSuffix, ""); }
        }

        /// <summary>Gets the command's tooltip text.</summary>
        public string TooltipText
        {
            // Tooltip falls back to the display name, which itself falls back to "".
            get { return GetCommandString(TooltipSuffix, DisplayName); }
        }

        /// <summary>Gets the command's keytip.</summary>
        public string KeyTip
        {
            get { return GetCommandString(KeytipSuffix, ""); }
        }

        /// <summary>Gets the command's expanded description.</summary>
        public string ExpandedDescription
        {
            get { return GetCommandString(ExpandedDescriptionSuffix, ""); }
        }

        string GetCommandString(string suffix, string defaultValue = "")
        {
            var txt = CommandResourceManager.GetString(CommandId + suffix);
            // A missing resource string yields the default instead of null.
            return txt ?? defaultValue;
        }

        void GetCmdPicture(out stdole.IPictureDisp smallPic, out stdole.IPictureDisp largePic)
        {
            // Disposes the resource icon after the small and large copies are built from it.
            using (Icon iconRes = Icon)
            {
                // prefer icons, fallback to bitmaps
                if (iconRes != null)
                {
                    GetPictureFromIcon(iconRes, out smallPic, out largePic);
                    return;
                }

                GetPictureFromBitmap(out smallPic, out largePic);
            }
        }

        internal static void GetPictureFromIcon(Icon icon, out stdole.IPictureDisp smallPic, out stdole.IPictureDisp largePic)
        {
            // Always true, so the large icon is always 32x32 and the 24x24 classic size is never
            // used.
            bool useRibbon = true;
            using (Icon icon16 = new Icon(icon, SmallIconSize))
            {
                smallPic = PictureDispConverter.ToIPictureDisp(icon16);
            }
            using (Icon icon32 = new Icon(icon, useRibbon ? LargeRibbonIconSize : LargeClassicIconSize))
            {
                largePic = PictureDispConverter.ToIPictureDisp(icon32);
            }
        }

        void GetPictureFromBitmap(out stdole.IPictureDisp smallPic, out stdole.IPictureDisp largePic)
        {
            // We expect the 16x16 bitmap to be present
            using (Bitmap img16 = Bitmap16)
            {
                smallPic = img16 != null ? PictureDispConverter.ToIPictureDisp(img16) : null;
            }

            // We expect the 32x32 bitmap to be present
            using (Bitmap img32 = Bitmap32)
            {
                largePic = img32 != null ? PictureDispConverter.ToIPictureDisp(img32) : null;
            }
        }

        /// <summary>Gets icon for a command.</summary>
        /// <returns>icon</returns>
        Icon Icon
        {
            get
            {
                string picResId = CommandId + IconSuffix;
                // The id plus suffix is never empty, so this always queries the resource manager;
                // a missing resource returns null.
                return !string.IsNullOrEmpty(picResId)
                    ? (Icon)CommandResourceManager.GetObject(picResId)
                    : null;

            }
        }

        /// <summary>Gets 16x16 bitmap for a command.</summary>
        Bitmap Bitmap16
        {
            get
            {
                // With BitmapRes null the name becomes "_16", which is never empty, so the lookup
                // still runs.
                string iconName = CommandDef.BitmapRes + @"_16";
                return !string.IsNullOrEmpty(iconName)
                    ? (Bitmap)CommandResourceManager.GetObject(iconName)
                    : null;
            }
        }

        /// <summary>Gets 32x32 bitmap for a command.</summary>
        Bitmap Bitmap32
        {
            get
            {
                string iconName = CommandDef.BitmapRes + @"_32";
                return !string.IsNullOrEmpty(iconName)
                    ? (Bitmap)CommandResourceManager.GetObject(iconName)
                    : null;
            }
        }

        /// <summary>Gets help identifier (ID) for a command.</summary>
        public string HelpId
        {
            get { return CommandDef.HelpId; }
        }

        /// <summary>Gets flag indicating whether a command is runtime only.</summary>
        public bool RuntimeOnly
        {
            get { return CommandDef.RuntimeOnly; }
        }
        #endregion

        #region Command state properties

        public virtual bool IsAvailable
        {
            get
            {
                // With no state helper the command counts as available and enabled.
                return m_stateHelper == null || m_stateHelper.IsAvailable;
            }
        }

        public virtual bool IsEnabled
        {
            get
            {
                return m_stateHelper == null || m_stateHelper.IsEnabled;
            }
        }

        public virtual bool IsPressed
        {
            get
            {
                // && binds tighter than ||, so this means (this command is active) or (helper
                // reports pressed).
                return CommandMgr.ActiveCommand != null
                && CommandMgr.ActiveCommand.CommandId == CommandId
                        || m_stateHelper != null && m_stateHelper.IsPressed;
            }
        }
        #endregion
        #region Private members

        FwCommandStateHelper m_stateHelper;

        // Retrieves the command attribute.
        FwCommandDefAttribute CommandDef
        {
            get { return FwCommand.GetCommandDef(ClassType); }
        }

        #endregion
        #region API button

        Inventor.CommandCategory _addinCommandCategory;
        /// <summary>
        /// The category is created lazily the first time it is read and then cached.
        /// </summary>
        private Inventor.CommandCategory AddinCommandCategory => _addinCommandCategory ?? createCommandCategory();

        private CommandCategory createCommandCategory()
        {
            var commandCategories = FwGlobalUtils.InventorApplication.CommandManager.CommandCategories;
            _addinCommandCategory = commandCategories.Add(
                "Autodesk BelleZo",
                "BelleZo", ClientIdString);
            return _addinCommandCategory;
        }
        public ButtonDefinition AddButtonDefinition()
        {
            // Create a button definition.
            // Get the icon of the command.
            stdole.IPictureDisp smallPic, largePic;
            GetCmdPicture(out smallPic, out largePic);

            ButtonDisplayEnum displayMode = ButtonDisplayEnum.kNoTextWithIcon;

            // Icons may be null when neither an icon nor the bitmaps are found.
            ButtonDefinition buttonDefinition = FwGlobalUtils.InventorCommandManager.ControlDefinitions.AddButtonDefinition(DisplayName,
                InternalName, CommandType, ClientIdString, Description, TooltipText, smallPic, largePic, displayMode);

            // set extended description
            buttonDefinition.ProgressiveToolTip.IsProgressive = true;
            buttonDefinition.ProgressiveToolTip.Title = TooltipText;
            buttonDefinition.ProgressiveToolTip.Description = Description;
            buttonDefinition.ProgressiveToolTip.ExpandedDescription = ExpandedDescription;

            return buttonDefinition;
        }

        public void UpdateButtonIcons(ButtonDefinition buttonDefinition)
        {
            // Get the icon of the command.
            GetCmdPicture(out var smallPic, out var largePic);

            buttonDefinition.StandardIcon = smallPic;
            buttonDefinition.LargeIcon = largePic;
        }
        #endregion
    }

    /// <summary>Command manager which is based class for your own command manager. It's accessible from commands.</summary>
    /// <remarks>It's strictly recommended to use this approach for communication with Inventor.</remarks>
    public class FwCommandMgr : FwManagerBase
    {
        #region private members

        FwCommand m_activeCommand;

        /// <summary>
        /// Gets or sets neutral resource manager which can be used to load icons and initialization strings.
        /// </summary>
        /// <value>String resource manager.</value>
        public System.Resources.ResourceManager CommandResourceMgr { get; set; }

        Dictionary<string, FwButton> m_cmdButtons = new Dictionary<string, FwButton>();
        Dictionary<string, FwCommandFactory> m_cmdFactories = new Dictionary<string, FwCommandFactory>();
        #endregion

        /// <summary>Creates a new instance of the FwCommandMgr class.</summary>
        /// <param name="server">addin server</param>
        public FwCommandMgr(FwAddinServer server)
          : base(server)
        {
            // Set resource manager.
            CommandResourceMgr = server.CommandResources;
        }

        #region internal state properties
        public string InternalNamePrefix { get { return AddinServer.InternalNamePrefix; } }

        internal void Detach()
        {
            // if the command is running, it must be terminated
            if (ActiveCommand != null && IsThisAddinCommand(ActiveCommand.CommandId))
            {
                ActiveCommand.Terminate();
            }

            foreach (FwButton button in m_cmdButtons.Values)
            {
                button.Detach();
            }
        }
        #endregion

        /// <summary>Gets or sets a running command.</summary>
        public FwCommand ActiveCommand
        {
            get { return m_activeCommand; }
            set { m_activeCommand = value; }
        }

        #region command handling methods

        /// <summary>Stops an active command.</summary>
        public void StopActiveCommand()
        {
            // Inventor's own active command is stopped first, then this add-in's command is
            // terminated.
            FwGlobalUtils.InventorCommandManager.StopActiveCommand();

            // terminate a command if it's running
            if (ActiveCommand != null)
                ActiveCommand.Terminate();
        }
        #endregion
        #region command running methods

        /// <summary>Executes specified command. See also the <see cref="FwCommand"/> class and the "Macro Commands"
        /// topic in the Inventor Programming Guide.
        /// <para>This method can be used only for non-UI Inventor commands. A UI command can operate with all Inventor
        /// objects (i.e. edit parts) except the application's UI. The method tries to terminate an active command which
        /// isn't macroable.</para></summary>
        /// <param name="cmdId">command identifier (ID)</param>
        public void ExecuteCommand(string cmdId, EventArgs cmdArgs)
        {
            // the command can be already active
            if (ActiveCommand != null && ActiveCommand.CommandId == cmdId)
                return;

            FwCommandFactory cmdFactory = GetCommandFactory(cmdId);
            // Unknown ids throw FwCmdNotFoundException before the try block, so the exception
            // reaches the caller.
            if (!cmdFactory.IsAvailable)
                return;


            // Create a new command object
            FwCommand cmd = cmdFactory.CreateCommand();
            cmd.CmdArgs = cmdArgs;

            // execute a command
            // N.B. We must execute this method onUI-level
            bool started = false;
            try
            {
                // stop active command if it's allowed
                if (cmd.StopActiveCommand)
                {
                    // StopActiveCommand terminates the previous command, which clears
                    // ActiveCommand, so the new command is assigned afterwards.
                    StopActiveCommand();
                    ActiveCommand = cmd;
                }

                // start a command and do it only if a command start hasn't been canceled
                started = cmd.Start();
                if (started && !cmd.IsInteractive)
                {
                    try
                    {
                        cmd.Execute();
                    }
                    finally
                    {
                        cmd.Terminate();
                    }
                }
            }
            catch (FwCmdAbortedException ex)
            {
                // Aborted and failed commands show a message; cancellation passes silently.
                MessageBox.Show("Command aborted: " + ex.Message, cmdFactory.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (FwCmdCanceledException)
            {
                // Nothing to do here.
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Command failed: " + ex.Message, cmdFactory.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // reset reference to an Inventor exception
                if (cmd.CommandExecutionException != null)
                    cmd.CommandExecutionException = null;
                
                // Cleared when this command is active, unless it is a started interactive command.
                if (ActiveCommand == cmd && !(started && cmd.IsInteractive))
                    ActiveCommand = null;
            }

        }

        // Executes specified command - it's must be UI command
        public void ExecuteCommand2(string cmdId, EventArgs cmdArgs)
        {
            FwCommandFactory cmdFactory = GetCommandFactory(cmdId);
            if (!cmdFactory.IsAvailable)
                return;

            FwCommand cmd = cmdFactory.CreateCommand();
            cmd.CmdArgs = cmdArgs;

            try
            {
                // stop an active command
                if (cmd.StopActiveCommand)
                {
                    StopActiveCommand();
                    ActiveCommand = cmd;
                }

                // start a command
                if (!cmd.Start())
                    ActiveCommand = null;
            }
        // Report a failure and drop the command.
            catch (Exception ex)
            {
                if (ActiveCommand == cmd)
                    ActiveCommand = null;
                MessageBox.Show("Command failed: " + ex.Message, cmdFactory.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        internal void ShowHelp(string cmdId)
        {
            // handle client help
            if (this.ActiveCommand != null && cmdId == ActiveCommand.CommandId)
            {
                // A running command's help runs first, and the add-in server's help is still shown
                // afterwards.
                ActiveCommand.ShowHelp();
            }
            // handle Inventor and addin help
            this.AddinServer.ShowHelp(cmdId);
        }

        public void UpdateButtonStates()
        {
            foreach (FwButton button in m_cmdButtons.Values)
            {
                button.UpdateButtonState();
            }
        }

        internal void UpdateCommandIcons()
        {
            foreach (var button in m_cmdButtons.Values)
                button.UpdateIcon();
        }
        #endregion
        #region command resource methods

        internal FwButton GetCommandButton(string cmdId)
        {
            string internalName = InternalNamePrefix + cmdId;

            if (m_cmdButtons.TryGetValue(internalName, out FwButton button))
                return button;

            // A new button registers itself in m_cmdButtons from its constructor, so later lookups
            // find it.
            return new FwButton(this, cmdId);
        }

        public FwCommandFactory GetCommandFactory(string cmdId)
        {
            string internalName = InternalNamePrefix + cmdId;

            if (m_cmdFactories.TryGetValue(internalName, out FwCommandFactory cmdFactory))
                return cmdFactory;
                
            // Unlike the button lookup, a missing factory is an error and is never created on
            // demand.
            throw new FwCmdNotFoundException(cmdId);

        }

        internal void AddButton(FwButton button)
        {
            if (button != null)
                m_cmdButtons[button.InternalName] = button;
        }
        #endregion

        /// <summary>Presses a command button.</summary>
        /// <param name="cmdId">command identifier</param>
        /// <param name="pressed">pressed state</param>
        public void PressButton(string cmdId, bool pressed)
        {
            FwButton btn = GetCommandButton(cmdId);
            if (btn == null || btn.ButtonDefinition == null)
                return;

            btn.ButtonDefinition.Pressed = pressed;
        }

        public void AddCommandFactory(FwCommandFactory cmdFactory)
        {
            if (cmdFactory != null)
                m_cmdFactories[cmdFactory.InternalName] = cmdFactory;
        }

        public bool IsThisAddinCommand(string cmdId)
        {
            return m_cmdFactories.ContainsKey(cmdId);
        }

        public bool IsInventorCommandRunning()
        {
            // While an add-in command is active this reports false, whatever Inventor is running.
            if (ActiveCommand != null)
                return false;
            return FwGlobalUtils.InventorCommandManager.ActiveCommand != "AppSelectNorthwestArrowCmd";
        }
    } 
}
