namespace iLogic.My.Resources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CommandResources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CommandResources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan is null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("iLogic.Resources.CommandResources", typeof(CommandResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Licensing information.
        /// </summary>
        internal static string About_Description
        {
            get
            {
                return ResourceManager.GetString("About_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;About.
        /// </summary>
        internal static string About_DisplayName
        {
            get
            {
                return ResourceManager.GetString("About_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A.
        /// </summary>
        internal static string About_Keytip
        {
            get
            {
                return ResourceManager.GetString("About_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to About iLogic.
        /// </summary>
        internal static string About_Tooltip
        {
            get
            {
                return ResourceManager.GetString("About_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Creates a new form that will include iLogic buttons..
        /// </summary>
        internal static string AddForm_Description
        {
            get
            {
                return ResourceManager.GetString("AddForm_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add F&amp;orm.
        /// </summary>
        internal static string AddForm_DisplayName
        {
            get
            {
                return ResourceManager.GetString("AddForm_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to F.
        /// </summary>
        internal static string AddForm_Keytip
        {
            get
            {
                return ResourceManager.GetString("AddForm_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Create a new form.
        /// </summary>
        internal static string AddForm_Tooltip
        {
            get
            {
                return ResourceManager.GetString("AddForm_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Add Group.
        /// </summary>
        internal static string AddParameterGroup_DisplayName
        {
            get
            {
                return ResourceManager.GetString("AddParameterGroup_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to G.
        /// </summary>
        internal static string AddParameterGroup_Keytip
        {
            get
            {
                return ResourceManager.GetString("AddParameterGroup_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add &amp;Rule.
        /// </summary>
        internal static string AddRule_DisplayName
        {
            get
            {
                return ResourceManager.GetString("AddRule_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to R.
        /// </summary>
        internal static string AddRule_Keytip
        {
            get
            {
                return ResourceManager.GetString("AddRule_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A&amp;ssign Name.
        /// </summary>
        internal static string AssignName_DisplayName
        {
            get
            {
                return ResourceManager.GetString("AssignName_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to N.
        /// </summary>
        internal static string AssignName_Keytip
        {
            get
            {
                return ResourceManager.GetString("AssignName_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Clears the paste board used for iCopy..
        /// </summary>
        internal static string ClearCodeClipboard_Description
        {
            get
            {
                return ResourceManager.GetString("ClearCodeClipboard_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Clear iCopy Paste Board.
        /// </summary>
        internal static string ClearCodeClipboard_DisplayName
        {
            get
            {
                return ResourceManager.GetString("ClearCodeClipboard_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to C.
        /// </summary>
        internal static string ClearCodeClipboard_Keytip
        {
            get
            {
                return ResourceManager.GetString("ClearCodeClipboard_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Clear iCopy paste board..
        /// </summary>
        internal static string ClearCodeClipboard_Tooltip
        {
            get
            {
                return ResourceManager.GetString("ClearCodeClipboard_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confi&amp;guration.
        /// </summary>
        internal static string Configuration_DisplayName
        {
            get
            {
                return ResourceManager.GetString("Configuration_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to G.
        /// </summary>
        internal static string Configuration_Keytip
        {
            get
            {
                return ResourceManager.GetString("Configuration_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete all iLogic rules and forms..
        /// </summary>
        internal static string DeleteAllRules_Description
        {
            get
            {
                return ResourceManager.GetString("DeleteAllRules_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to D&amp;elete All Rules.
        /// </summary>
        internal static string DeleteAllRules_DisplayName
        {
            get
            {
                return ResourceManager.GetString("DeleteAllRules_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to D.
        /// </summary>
        internal static string DeleteAllRules_Keytip
        {
            get
            {
                return ResourceManager.GetString("DeleteAllRules_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete all iLogic rules and forms..
        /// </summary>
        internal static string DeleteAllRules_Tooltip
        {
            get
            {
                return ResourceManager.GetString("DeleteAllRules_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to De&amp;lete Name.
        /// </summary>
        internal static string DeleteName_DisplayName
        {
            get
            {
                return ResourceManager.GetString("DeleteName_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to E.
        /// </summary>
        internal static string DeleteName_Keytip
        {
            get
            {
                return ResourceManager.GetString("DeleteName_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Generates code for drawing document actions. Detailed information can be found in the iLogic documentation..
        /// </summary>
        internal static string DrawingGenerateCode_Description
        {
            get
            {
                return ResourceManager.GetString("DrawingGenerateCode_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Drawing Actions.
        /// </summary>
        internal static string DrawingGenerateCode_DisplayName
        {
            get
            {
                return ResourceManager.GetString("DrawingGenerateCode_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to R.
        /// </summary>
        internal static string DrawingGenerateCode_Keytip
        {
            get
            {
                return ResourceManager.GetString("DrawingGenerateCode_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Generate code for drawing document actions.
        /// </summary>
        internal static string DrawingGenerateCode_Tooltip
        {
            get
            {
                return ResourceManager.GetString("DrawingGenerateCode_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edi&amp;t Name.
        /// </summary>
        internal static string EditName_DisplayName
        {
            get
            {
                return ResourceManager.GetString("EditName_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T.
        /// </summary>
        internal static string EditName_Keytip
        {
            get
            {
                return ResourceManager.GetString("EditName_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to E&amp;dit Rule.
        /// </summary>
        internal static string EditRule_DisplayName
        {
            get
            {
                return ResourceManager.GetString("EditRule_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to E.
        /// </summary>
        internal static string EditRule_Keytip
        {
            get
            {
                return ResourceManager.GetString("EditRule_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event Trigger Properties.
        /// </summary>
        internal static string EventTriggers_Description
        {
            get
            {
                return ResourceManager.GetString("EventTriggers_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event Triggers.
        /// </summary>
        internal static string EventTriggers_DisplayName
        {
            get
            {
                return ResourceManager.GetString("EventTriggers_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T.
        /// </summary>
        internal static string EventTriggers_Keytip
        {
            get
            {
                return ResourceManager.GetString("EventTriggers_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Event Trigger Properties.
        /// </summary>
        internal static string EventTriggers_Tooltip
        {
            get
            {
                return ResourceManager.GetString("EventTriggers_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Clean memory used by iLogic and shut down Visual Studio for Applications environment..
        /// </summary>
        internal static string FreeILogicMemory_Description
        {
            get
            {
                return ResourceManager.GetString("FreeILogicMemory_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Free &amp;Memory.
        /// </summary>
        internal static string FreeILogicMemory_DisplayName
        {
            get
            {
                return ResourceManager.GetString("FreeILogicMemory_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to V.
        /// </summary>
        internal static string FreeILogicMemory_Keytip
        {
            get
            {
                return ResourceManager.GetString("FreeILogicMemory_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Hide Label.
        /// </summary>
        internal static string HideLabel_DisplayName
        {
            get
            {
                return ResourceManager.GetString("HideLabel_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to H.
        /// </summary>
        internal static string HideLabel_Keytip
        {
            get
            {
                return ResourceManager.GetString("HideLabel_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Hide Labels.
        /// </summary>
        internal static string HideLabels_DisplayName
        {
            get
            {
                return ResourceManager.GetString("HideLabels_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to iCo&amp;py.
        /// </summary>
        internal static string iCopy_DisplayName
        {
            get
            {
                return ResourceManager.GetString("iCopy_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to P.
        /// </summary>
        internal static string iCopy_Keytip
        {
            get
            {
                return ResourceManager.GetString("iCopy_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to I.
        /// </summary>
        internal static string iLogic_RibbonPanelSlideout_Keytip
        {
            get
            {
                return ResourceManager.GetString("iLogic_RibbonPanelSlideout_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to S.
        /// </summary>
        internal static string iLogic_RibbonPanelSlideoutAlternate_Keytip
        {
            get
            {
                return ResourceManager.GetString("iLogic_RibbonPanelSlideoutAlternate_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to P&amp;arameter Editor.
        /// </summary>
        internal static string ParameterEditor_DisplayName
        {
            get
            {
                return ResourceManager.GetString("ParameterEditor_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Place Component.
        /// </summary>
        internal static string PlaceComponent_DisplayName
        {
            get
            {
                return ResourceManager.GetString("PlaceComponent_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to P.
        /// </summary>
        internal static string PlaceComponent_Keytip
        {
            get
            {
                return ResourceManager.GetString("PlaceComponent_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Regenerate all iLogic rules in the document, including drawing views..
        /// </summary>
        internal static string RegenAllRules_Description
        {
            get
            {
                return ResourceManager.GetString("RegenAllRules_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Regen&amp;erate All Rules.
        /// </summary>
        internal static string RegenAllRules_DisplayName
        {
            get
            {
                return ResourceManager.GetString("RegenAllRules_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to E.
        /// </summary>
        internal static string RegenAllRules_Keytip
        {
            get
            {
                return ResourceManager.GetString("RegenAllRules_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Regenerate all iLogic rules in this document..
        /// </summary>
        internal static string RegenAllRules_Tooltip
        {
            get
            {
                return ResourceManager.GetString("RegenAllRules_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rule Browser.
        /// </summary>
        internal static string RuleBrowser_Description
        {
            get
            {
                return ResourceManager.GetString("RuleBrowser_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rule Browse&amp;r.
        /// </summary>
        internal static string RuleBrowser_DisplayName
        {
            get
            {
                return ResourceManager.GetString("RuleBrowser_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to R.
        /// </summary>
        internal static string RuleBrowser_Keytip
        {
            get
            {
                return ResourceManager.GetString("RuleBrowser_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Show Label.
        /// </summary>
        internal static string ShowLabel_DisplayName
        {
            get
            {
                return ResourceManager.GetString("ShowLabel_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to W.
        /// </summary>
        internal static string ShowLabel_Keytip
        {
            get
            {
                return ResourceManager.GetString("ShowLabel_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to S&amp;how Labels.
        /// </summary>
        internal static string ShowLabels_DisplayName
        {
            get
            {
                return ResourceManager.GetString("ShowLabels_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Test &amp;Parameter.
        /// </summary>
        internal static string TestParameter_DisplayName
        {
            get
            {
                return ResourceManager.GetString("TestParameter_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Test R&amp;ule.
        /// </summary>
        internal static string TestRule_DisplayName
        {
            get
            {
                return ResourceManager.GetString("TestRule_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Runs iLogic rules based on Vault lifecycle events..
        /// </summary>
        internal static string Trigger_Description
        {
            get
            {
                return ResourceManager.GetString("Trigger_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Triggers.
        /// </summary>
        internal static string Trigger_DisplayName
        {
            get
            {
                return ResourceManager.GetString("Trigger_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to T.
        /// </summary>
        internal static string Trigger_Keytip
        {
            get
            {
                return ResourceManager.GetString("Trigger_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Utilities.
        /// </summary>
        internal static string Utilities_DisplayName
        {
            get
            {
                return ResourceManager.GetString("Utilities_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to U.
        /// </summary>
        internal static string Utilities_Keytip
        {
            get
            {
                return ResourceManager.GetString("Utilities_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export iLogic rules and forms to XML..
        /// </summary>
        internal static string XmlExport_Description
        {
            get
            {
                return ResourceManager.GetString("XmlExport_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export To &amp;XML.
        /// </summary>
        internal static string XmlExport_DisplayName
        {
            get
            {
                return ResourceManager.GetString("XmlExport_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to X.
        /// </summary>
        internal static string XmlExport_Keytip
        {
            get
            {
                return ResourceManager.GetString("XmlExport_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export iLogic rules and forms to XML..
        /// </summary>
        internal static string XmlExport_Tooltip
        {
            get
            {
                return ResourceManager.GetString("XmlExport_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import iLogic rules and forms from XML..
        /// </summary>
        internal static string XmlImport_Description
        {
            get
            {
                return ResourceManager.GetString("XmlImport_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import From X&amp;ML.
        /// </summary>
        internal static string XmlImport_DisplayName
        {
            get
            {
                return ResourceManager.GetString("XmlImport_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to M.
        /// </summary>
        internal static string XmlImport_Keytip
        {
            get
            {
                return ResourceManager.GetString("XmlImport_Keytip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import iLogic rules and forms from XML..
        /// </summary>
        internal static string XmlImport_Tooltip
        {
            get
            {
                return ResourceManager.GetString("XmlImport_Tooltip", resourceCulture);
            }
        }
    }
}
