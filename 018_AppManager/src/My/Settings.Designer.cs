#pragma warning disable 1591

namespace AppManager.My {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal sealed partial class MySettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static MySettings defaultInstance = ((MySettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new MySettings())));
        
        private static bool addedHandler;
        
        private static object addedHandlerLockObject = new object();
        
        public MySettings() {
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static void AutoSaveSettings(global::System.Object sender, global::System.EventArgs e) {
            if (global::AppManager.My.MyProject.Application.SaveMySettingsOnExit) {
                global::AppManager.My.MySettingsProperty.Settings.Save();
            }
        }
        
        public static MySettings Default {
            get {
                if ((addedHandler == false)) {
                    object settingsLock = addedHandlerLockObject;
                    global::Microsoft.VisualBasic.CompilerServices.ObjectFlowControl.CheckForSyncLockOnValueType(settingsLock);
                    bool lockTaken = false;
                    try {
                        global::System.Threading.Monitor.Enter(settingsLock, ref lockTaken);
                        if ((addedHandler == false)) {
                            global::AppManager.My.MyProject.Application.Shutdown += new global::Microsoft.VisualBasic.ApplicationServices.ShutdownEventHandler(MySettings.AutoSaveSettings);
                            addedHandler = true;
                        }
                    } finally {
                        if (lockTaken) {
                            global::System.Threading.Monitor.Exit(settingsLock);
                        }
                    }
                }
                return defaultInstance;
            }
        }
    }
}

namespace AppManager.My {
    
    [global::Microsoft.VisualBasic.CompilerServices.StandardModuleAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::Microsoft.VisualBasic.HideModuleNameAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed class MySettingsProperty {
        
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Settings")]
        internal static global::AppManager.My.MySettings Settings {
            get {
                return global::AppManager.My.MySettings.Default;
            }
        }
    }
}

#pragma warning restore 1591
