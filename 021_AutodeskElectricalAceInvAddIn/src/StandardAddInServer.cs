/*
 * Hooks the catalog feature into the host when the add-in loads and unhooks it when it unloads.
 * Activate stores the host in a static field, builds the insert component command, and wires its
 * button's execute and help events to it. It creates the catalog browser only when an ACE OLE DB
 * provider is registered. Environment change events then tell that browser when an assembly-type
 * environment is entered or left.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Autodesk.Electrical.AceInvAddIn.Resources;

namespace Autodesk.Electrical.AceInvAddIn
{
    /// <summary>
    /// The add-in that the host loads: it registers the catalog's dialog hosts, creates the insert component command
    /// and its button, the catalog browser (when the database engine is there), and tells the browser when an
    /// assembly environment is activated or left.
    /// </summary>
    [Guid("517E36AC-C29A-4A01-8372-5CE09CFBAC2C")]
    [ProgId("Autodesk.Electrical.AceInvAddIn.StandardAddInServer")]
    public class StandardAddInServer : Inventor.ApplicationAddInServer
    {
        /// <summary>
        /// Static so that code without a reference to this object can reach the host; Activate sets
        /// it and Deactivate clears it.
        /// </summary>
        private static Inventor.Application s_application;
        private InsertComponentCmd m_insertComponentCmd;
        private Inventor.ButtonDefinition m_insertComponentButton;
        private Inventor.UserInterfaceEvents m_userInterfaceEvents;

        public static Inventor.Application Application
        {
            get { return s_application; }
        }

        public static string CLSIDString
        {
            // Gives the class's Guid attribute in braces and upper case,
            // {517E36AC-C29A-4A01-8372-5CE09CFBAC2C}; it is the client id of the button and of the
            // command category.
            get { return "{" + typeof(StandardAddInServer).GUID.ToString().ToUpperInvariant() + "}"; }
        }

        /// <summary>
        /// The catalog is an Access database: its engine's OLE DB provider must be registered.
        /// </summary>
        public static bool IsAceDriverInstalled()
        {
            // The 16.0 provider is looked up before 12.0, and either one is enough. OpenSubKey
            // gives null for a missing key, and a found key is disposed before returning.
            foreach (string provider in new[] { "Microsoft.ACE.OLEDB.16.0", "Microsoft.ACE.OLEDB.12.0" })
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(provider))
                {
                    if (key != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public object Automation
        {
            get { return null; }
        }

        public void Activate(Inventor.ApplicationAddInSite addInSiteObject, bool firstTime)
        {
            // Set first, because CreateFileDialogHost reads this field and the constructors below
            // are given it.
            s_application = addInSiteObject.Application;
            new TaskDialogInvHost(s_application);
            new AssociateSymbolInvHost();
            // The file dialog host's signature names a WPF window: where WPF is missing (mono) the catalog has no file dialog.
            if (Type.GetType("System.Windows.Window, PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") != null)
            {
                CreateFileDialogHost();
            }

            // The command must exist before the button so its OnExecute and OnHelp can be
            // attached; both use the name Constants.INSERT_COMP_CMD.
            m_insertComponentCmd = new InsertComponentCmd(s_application, Constants.INSERT_COMP_CMD);
            Inventor.CommandManager commandManager = s_application.CommandManager;
            m_insertComponentButton = commandManager.ControlDefinitions.AddButtonDefinition(StringResource.CatalogBrowserRibbonBtnTitle,
                Constants.INSERT_COMP_CMD, Inventor.CommandTypesEnum.kShapeEditCmdType, CLSIDString,
                StringResource.InsertComponent, StringResource.CatalogBrowserTooltips);
            m_insertComponentButton.ProgressiveToolTip.ExpandedDescription = StringResource.CatalogBrowserExtendedDesc;
            m_insertComponentButton.OnExecute += m_insertComponentCmd.OnExecute;
            m_insertComponentButton.OnHelp += m_insertComponentCmd.OnHelp;
            if (firstTime)
            {
                commandManager.CommandCategories.Add(StringResource.InsertComponent, Constants.INSERT_COMP_CATEGORY, CLSIDString);
            }

            // Kept in a field so Deactivate detaches the handler from the same events object.
            m_userInterfaceEvents = s_application.UserInterfaceManager.UserInterfaceEvents;
            m_userInterfaceEvents.OnEnvironmentChange += UserInterfaceEvents_OnEnvironmentChange;

            // With no provider no browser is made; the environment handler and Deactivate test
            // CatalogBrowserHost.Instance for null, so they still run.
            if (IsAceDriverInstalled())
            {
                CatalogBrowserHost.Create(s_application, m_insertComponentCmd);
            }
        }

        public void Deactivate()
        {
            // Handlers are detached before the fields are nulled, since these lines read those
            // fields.
            m_userInterfaceEvents.OnEnvironmentChange -= UserInterfaceEvents_OnEnvironmentChange;
            CatalogBrowserHost.Instance?.OnAddinDeactivate();
            m_insertComponentButton.OnExecute -= m_insertComponentCmd.OnExecute;
            m_insertComponentButton.OnHelp -= m_insertComponentCmd.OnHelp;
            m_userInterfaceEvents = null;
            m_insertComponentButton = null;
            m_insertComponentCmd = null;
            s_application = null;
        }

        public void ExecuteCommand(int commandID)
        {
        }

        /// <summary>
        /// NoInlining keeps FileDialogInvHost out of Activate's compiled body, so its type is
        /// loaded only when this method runs, which happens only after System.Windows.Window was
        /// found.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CreateFileDialogHost()
        {
            new FileDialogInvHost(s_application);
        }

        /// <summary>
        /// The catalog browser goes with the assembly environments (assembly, cable and harness, weldment).
        /// </summary>
        private void UserInterfaceEvents_OnEnvironmentChange(Inventor.Environment environment, Inventor.EnvironmentStateEnum environmentState,
            Inventor.EventTimingEnum beforeOrAfter, Inventor.NameValueMap context, ref Inventor.HandlingCodeEnum handlingCode)
        {
            string name = environment.InternalName;
            // Only the after-timing call, with a browser present, in one of the three named
            // environments gets past this test.
            if (beforeOrAfter != Inventor.EventTimingEnum.kAfter || CatalogBrowserHost.Instance == null
                || (name != Constants.ASSEMBLY_ENV && name != Constants.CANDH_ENV && name != Constants.WELDMENT_ENV))
            {
                return;
            }
            // Any state other than activate is treated as the environment being left.
            if (environmentState == Inventor.EnvironmentStateEnum.kActivateEnvironmentState)
            {
                CatalogBrowserHost.Instance.OnEnvironmentActivate();
            }
            else
            {
                CatalogBrowserHost.Instance.OnEnvironmentDeactivate();
            }
        }
    }
}
