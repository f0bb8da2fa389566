using Autodesk.iLogic.Common.Configuration;
using Microsoft.Win32;

namespace iLogic.Security
{
    /// <summary>
    /// The security mode of this session: an administrator's policy (the machine's registry value HighSecurityMode under
    /// Software\Policies\Autodesk\iLogic) wins; without it the user's own setting counts.
    /// </summary>
    internal static class SecurityModeResolver
    {
        private const string PolicyKey = @"Software\Policies\Autodesk\iLogic";
        private const string PolicyValue = "HighSecurityMode";

        internal static ResolvedSecurityMode Resolve(out bool registryValueWasMissing)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(PolicyKey, false))
            {
                object value = key?.GetValue(PolicyValue);
                registryValueWasMissing = value == null;
                bool high = value != null ? System.Convert.ToInt32(value) != 0 : Properties.Settings.Default.HighSecurityMode;
                return high ? ResolvedSecurityMode.High : ResolvedSecurityMode.Standard;
            }
        }
    }
}
