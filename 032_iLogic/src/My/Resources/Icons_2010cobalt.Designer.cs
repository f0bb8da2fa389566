namespace iLogic.My.Resources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Icons_2010cobalt
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Icons_2010cobalt()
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("iLogic.Resources.Icons-2010cobalt", typeof(Icons_2010cobalt).Assembly);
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
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon about => ((System.Drawing.Icon)(ResourceManager.GetObject("about", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon addForm_16 => ((System.Drawing.Icon)(ResourceManager.GetObject("addForm_16", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon addForm_32 => ((System.Drawing.Icon)(ResourceManager.GetObject("addForm_32", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon addRule_16 => ((System.Drawing.Icon)(ResourceManager.GetObject("addRule_16", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon addRule_32 => ((System.Drawing.Icon)(ResourceManager.GetObject("addRule_32", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon copy => ((System.Drawing.Icon)(ResourceManager.GetObject("copy", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon deleteAllRules_16 => ((System.Drawing.Icon)(ResourceManager.GetObject("deleteAllRules_16", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon deleteAllRules_32 => ((System.Drawing.Icon)(ResourceManager.GetObject("deleteAllRules_32", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon freeILogicMemory => ((System.Drawing.Icon)(ResourceManager.GetObject("freeILogicMemory", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon geometryNameAssign => ((System.Drawing.Icon)(ResourceManager.GetObject("geometryNameAssign", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon geometryNameDelete => ((System.Drawing.Icon)(ResourceManager.GetObject("geometryNameDelete", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon geometryNameEdit => ((System.Drawing.Icon)(ResourceManager.GetObject("geometryNameEdit", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon iLogicBrowser => ((System.Drawing.Icon)(ResourceManager.GetObject("iLogicBrowser", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon iLogicConfiguration_16 => ((System.Drawing.Icon)(ResourceManager.GetObject("iLogicConfiguration_16", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon iLogicConfiguration_32 => ((System.Drawing.Icon)(ResourceManager.GetObject("iLogicConfiguration_32", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon measureDistance => ((System.Drawing.Icon)(ResourceManager.GetObject("measureDistance", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon parameters => ((System.Drawing.Icon)(ResourceManager.GetObject("parameters", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon placeComponent => ((System.Drawing.Icon)(ResourceManager.GetObject("placeComponent", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon properties => ((System.Drawing.Icon)(ResourceManager.GetObject("properties", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon regenAllRules_16 => ((System.Drawing.Icon)(ResourceManager.GetObject("regenAllRules_16", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon regenAllRules_32 => ((System.Drawing.Icon)(ResourceManager.GetObject("regenAllRules_32", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon TestRule => ((System.Drawing.Icon)(ResourceManager.GetObject("TestRule", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon trigger_16 => ((System.Drawing.Icon)(ResourceManager.GetObject("trigger_16", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon trigger_32 => ((System.Drawing.Icon)(ResourceManager.GetObject("trigger_32", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon triggerEvents => ((System.Drawing.Icon)(ResourceManager.GetObject("triggerEvents", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon updateMassProperties => ((System.Drawing.Icon)(ResourceManager.GetObject("updateMassProperties", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon utilities => ((System.Drawing.Icon)(ResourceManager.GetObject("utilities", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon XmlExport_16 => ((System.Drawing.Icon)(ResourceManager.GetObject("XmlExport_16", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon XmlExport_32 => ((System.Drawing.Icon)(ResourceManager.GetObject("XmlExport_32", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon XmlImport_16 => ((System.Drawing.Icon)(ResourceManager.GetObject("XmlImport_16", resourceCulture)));

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon XmlImport_32 => ((System.Drawing.Icon)(ResourceManager.GetObject("XmlImport_32", resourceCulture)));
    }
}
