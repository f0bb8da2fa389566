// Stand-in for the CAD host program: the application options that it keeps for the user between sessions, as far as the
// add-ins read them: the iLogic options' external rule folders and files, under the per-user key Software\Host\iLogic
// (mono's registry). Read before the add-ins are activated, written after they are deactivated.
namespace Host
{
    using Inventor;
    using Microsoft.Win32;

    internal static class HostOptions
    {
        private const string ILogicKey = @"Software\Host\iLogic";

        internal static void Load(Application application)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ILogicKey))
            {
                if (key == null)
                {
                    return;
                }
                application.iLogicOptions.ExternalRuleDirectories = key.GetValue("ExternalRuleDirectories") as string[] ?? new string[0];
                application.iLogicOptions.ExternalRuleFileNames = key.GetValue("ExternalRuleFileNames") as string[] ?? new string[0];
            }
        }

        internal static void Save(Application application)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ILogicKey))
            {
                key.SetValue("ExternalRuleDirectories", application.iLogicOptions.ExternalRuleDirectories, RegistryValueKind.MultiString);
                key.SetValue("ExternalRuleFileNames", (string[])application.iLogicOptions.ExternalRuleFileNames, RegistryValueKind.MultiString);
            }
        }
    }
}
