/*
 * Keeps the wizard's settings under a DRTW subkey of the current user's Inventor registry key for
 * one registry version, and reads Inventor's application font from its display preferences. The
 * constructor opens or creates those keys once. Each Read and Write method then works on the
 * stored keys. When a key could not be opened, the methods return a default, an empty string or
 * false, and they swallow registry and conversion errors the same way.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using System;

namespace Drawing_Resource_Transfer_Wizard
{
    internal class RegistryUtil
    {
        /// <summary>
        /// Filled with the major and minor registry version: for example, 26 and 0 give
        /// Software\Autodesk\Inventor\RegistryVersion26.0 under HKEY_CURRENT_USER.
        /// </summary>
        private const string cInvRegistryKeyFormat = @"Software\Autodesk\Inventor\RegistryVersion{0}.{1}";
        private const string cDRTWSubKey = @"System\Preferences\DRTW";

        private const string cSourceFilename = "SourceFilename";
        private const string cSourceInitialFolder = "SourceInitialFolder";
        private const string cTargetInitialFolder = "TargetInitialFolder";

        private const string cInitialWaitTime = "InitialWaitTime";
        private const string cMaxWaitTime = "MaxWaitTime";
        private const string cDisabledPauseDialog = "DisablePauseDialog";

        /// <summary>
        /// Fallbacks used when a stored wait time is missing, zero, negative or unreadable.
        /// </summary>
        private const int cDefValueInitialWaitTime = 2;
        private const int cDefValueMaxWaitTime = 90;

        private const string cInventorDisplayPrefsSubKey = @"System\Preferences\Display";
        private const string cInventorFontName = "Application Font";
        private const string cInventorFontSize = "Application Font Size";

        private RegistryKey DRTWKey;
        private RegistryKey InvDisplayPrefsKey;

        /// <summary>
        /// Opens the Inventor key for writing; if it is absent, both stored keys stay null. The
        /// DRTW subkey is opened for writing or created. The display preferences key is opened
        /// read-only, and only after DRTW is available, so a failed DRTW creation also leaves
        /// InvDisplayPrefsKey null.
        /// </summary>
        public RegistryUtil(int InvRegMajor, int InvRegMinor)
        {
            RegistryKey? InvKey = null;
            try
            {
                // open Inventor settings
                string SubKeyText = string.Format(cInvRegistryKeyFormat, InvRegMajor, InvRegMinor);
                InvKey = Registry.CurrentUser.OpenSubKey(SubKeyText, true);

                if (InvKey is null)
                    return;

                // open DRTW entry
                DRTWKey = InvKey.OpenSubKey(cDRTWSubKey, true);
                if (DRTWKey is null)
                {
                    DRTWKey = InvKey.CreateSubKey(cDRTWSubKey);
                    if (DRTWKey is null)
                    {
                        return;
                    }
                }

                InvDisplayPrefsKey = InvKey.OpenSubKey(cInventorDisplayPrefsSubKey, false);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                ProjectData.ClearProjectError();
            }
            finally
            {
                // Runs on every path, including the early returns; the subkeys opened from this
                // key keep their own handles after it is closed.
                InvKey?.Close();
            }
        }


        // Options ================================================================
        public bool ReadDisabledPauseDialog()
        {
            var DisablePause = false;

            try
            {
                if (DRTWKey is null)
                    return DisablePause;

                // A missing value converts to 0, so only a stored value converting to 1 turns the
                // option on. A value that cannot convert throws and leaves the result false.
                if (Conversions.ToInteger(DRTWKey.GetValue(cDisabledPauseDialog)) == 1)
                {
                    DisablePause = true;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                ProjectData.ClearProjectError();
            }

            return DisablePause;
        }

        public string ReadSourceFilename()
        {
            var InitFilename = string.Empty;

            try
            {
                if (DRTWKey is null)
                    return string.Empty;

                InitFilename = Conversions.ToString(DRTWKey.GetValue(cSourceFilename));
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                ProjectData.ClearProjectError();
            }

            return InitFilename;
        }

        /// <summary>
        /// Returns false without writing when the constructor could not open or create the DRTW
        /// key.
        /// </summary>
        public bool WriteSourceFilename(string Value)
        {
            try
            {
                if (DRTWKey is null)
                    return false;

                DRTWKey.SetValue(cSourceFilename, Value);
                return true;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                ProjectData.ClearProjectError();
                return false;
            }
        }

        public string ReadSourceInitialFolder()
        {
            var InitFolder = string.Empty;

            try
            {
                if (DRTWKey is null)
                    return string.Empty;

                InitFolder = Conversions.ToString(DRTWKey.GetValue(cSourceInitialFolder));
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                ProjectData.ClearProjectError();
            }

            return InitFolder;
        }

        public bool WriteSourceInitialFolder(string Value)
        {
            try
            {
                if (DRTWKey is null)
                    return false;

                DRTWKey.SetValue(cSourceInitialFolder, Value);
                return true;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                ProjectData.ClearProjectError();
                return false;
            }
        }


        public string ReadTargetInitialFolder()
        {
            var InitFolder = string.Empty;

            try
            {
                if (DRTWKey is null)
                    return string.Empty;

                InitFolder = Conversions.ToString(DRTWKey.GetValue(cTargetInitialFolder));
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                ProjectData.ClearProjectError();
            } 

            return InitFolder;
        }

        public bool WriteTargetInitialFolder(string Value)
        {
            try
            {
                if (DRTWKey is null)
                    return false;

                DRTWKey.SetValue(cTargetInitialFolder, Value);
                return true;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                ProjectData.ClearProjectError();
                return false;
            }
        }

        public int ReadInitialWaitTime()
        {
            var WaitTime = cDefValueInitialWaitTime;

            try
            { 
                if (DRTWKey is null)
                    return WaitTime;

                // A missing value converts to 0 and is replaced by the default below, so an absent
                // InitialWaitTime reads as 2. A value that fails to convert throws before the
                // assignment, so the default also survives that case.
                WaitTime = Conversions.ToInteger(DRTWKey.GetValue(cInitialWaitTime));

                if (WaitTime <= 0)
                {
                    WaitTime = cDefValueInitialWaitTime;
                }

            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                ProjectData.ClearProjectError();
            }

            return WaitTime;
        }

        public int ReadMaxWaitTime()
        {
            var MaxTime = cDefValueMaxWaitTime;

            try
            {
                if (DRTWKey is null)
                    return MaxTime;

                // Same rules as ReadInitialWaitTime, with a default of 90.
                MaxTime = Conversions.ToInteger(DRTWKey.GetValue(cMaxWaitTime));

                if (MaxTime <= 0)
                {
                    MaxTime = cDefValueMaxWaitTime;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                ProjectData.ClearProjectError();
            }

            return MaxTime;
        }

        /// <summary>
        /// Fills both ref parameters and returns true even when a value is missing; an absent size
        /// converts to 0. If the size cannot be converted, false is returned, but InvFontName may
        /// already have been overwritten.
        /// </summary>
        public bool ReadInventorFont(ref string InvFontName, ref int InvFontSize)
        {
            if (InvDisplayPrefsKey is null)
            {
                return false;
            }

            try
            {
                InvFontName = Conversions.ToString(InvDisplayPrefsKey.GetValue(cInventorFontName));
                InvFontSize = Conversions.ToInteger(InvDisplayPrefsKey.GetValue(cInventorFontSize));
                return true;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                ProjectData.ClearProjectError();
                return false;
            }
        }
    }
}
