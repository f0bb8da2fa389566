/*
 * Plays utility actions that are not tied to a UI control: waits, sign-in, clipboard text and
 * launching a separate program. Play tests the action's runtime type in turn and returns at the
 * first match. An action of none of these types, or a launch action with neither a name nor an
 * automation id, returns false. LaunchApp starts the process and blocks until it is idle for
 * input, then waits one more second.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Inventor.UiaModel;
using static Autodesk.Inventor.UiaPlayer.UiaPlayer;

namespace Autodesk.Inventor.UiaPlayer
{
    internal static class UtilityActionPlayer
    {
        #region internal class methods

        internal static bool Play(ActionUtility action)
        {
                   
            if (action is ActionDelay)
            {
                Thread.Sleep(((ActionDelay)action).DelayTime);
                return true;

            }
            
            // Password and Token are stored as Base64 and are decoded with the system default
            // encoding before AutoSignIn receives them; its result is returned unchanged.
            if (action is ActionLogin)
            {
                return UiaUtils.AutoSignIn(((ActionLogin)action).Email,
                            Encoding.Default.GetString(Convert.FromBase64String(((ActionLogin)action).Password)),
                            ((ActionLogin)action).Server,((ActionLogin)action).Idp, 
                            Encoding.Default.GetString(Convert.FromBase64String(((ActionLogin)action).Token)), true);
            }
            
            if (action is ActionClipboard)
            {
                // The clipboard is set through InventorDispatcher, so the call runs on that
                // dispatcher's thread rather than the player's.
                InventorDispatcher.Invoke(new Action(() => Clipboard.SetText(((ActionClipboard)action).Text)));
                return true;
            }

            if (action is ActionLaunchStandaloneApp) 
            {
                // Name, when not empty, is used as the full path. Otherwise AutomationId names an
                // exe in the player's folder, so an AutomationId of Tool becomes that folder plus
                // \Tool.exe.
                if (!string.IsNullOrEmpty(action.Name))
                {
                    return LaunchApp(action.Name);
                }
                else if (action.AutomationId != null)
                {
                    // need build full app path from the player's own folder
                    var uiaPlayerPath = System.IO.Path.GetDirectoryName(
                        Process.GetCurrentProcess().MainModule.FileName);
                    return LaunchApp(uiaPlayerPath + @"\" + action.AutomationId + ".exe");
                }
            }

            return false;
        }

        private static bool LaunchApp(string path)
        {
            ProcessStartInfo procInfo = new ProcessStartInfo
            {
                FileName = path,
                UseShellExecute = false,
                CreateNoWindow = false,
                RedirectStandardOutput = false,
                RedirectStandardError = false
            };

            Process _newProc = new Process { StartInfo = procInfo, EnableRaisingEvents = true };

            bool rtnValue = false;

            // Any start failure, whether thrown or a false return, becomes a PlayerException
            // naming the path, so this method never returns false.
            try
            {
                rtnValue = _newProc.Start();
            }
            catch (Exception ex)
            {
                throw new PlayerException("Cannot start process: " + path, ex);
            }

            if (!rtnValue)
            {
                throw new PlayerException("Cannot start process: " + path);
            }

            // Wait for the new process to be ready for input
            _newProc.WaitForInputIdle();
            // The WaitForInputIdle call above has no timeout and throws InvalidOperationException
            // for a process without a graphical interface; this sleep adds one second after it
            // returns.
            Thread.Sleep(1000);
			
	        return true;

        }

        #endregion 
    }
}
