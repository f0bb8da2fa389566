using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;

namespace Autodesk.Inventor.UiaModel
{
    /// <summary>
    /// Static helpers for the recorder and replay; the only helper here starts the external sign-in
    /// tool and reads its output.
    /// </summary>
    public static class UiaUtils
    {
        /// <summary> AutoSignIn tool that is used to CFE sign in </summary>
        private const string NameOfAutoSignInTool = "AutoSignIn.exe";

        /// <summary> The folder of the tool for validation and replay </summary>
        private const string FolderOfTool = "AutoSignIn";

        /// <summary> The backup path of the tool in case it doesn't work in the local disk </summary>
        private const string PathOfToolInDiskQ = @"Q:\transcripts\regression\GlobalFiles\UIA\Tools\";

        /// <summary> The time that the tool handles the login operation </summary>
        private const int LoginTimeOut = 5000;

        /// <summary> Start AutoSignIn tool to sign in CFE </summary>
        /// <param name="email">the username of the CFE account</param>
        /// <param name="password">the password of the CFE account</param>
        /// <param name="server">the server of the CFE account (Staging or Production)</param>
        /// <param name="idp">the IdP type of CFE account</param>
        /// <param name="token">the token of the CFE account that signs in using trust token</param>
        /// <param name="isReplay">Determine if this method is called from UiaTestExec</param>
        /// <returns>Return signed in or not</returns>
        public static bool AutoSignIn(string email, string password, string server, string idp, string token, bool isReplay = false)
        {
            // Credentials are required before anything else; in replay a missing value throws
            // instead of showing a dialog, so unattended runs fail rather than block on UI.
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
            {
                string errorMsg = "Please input your email and password";
                if (isReplay)
                {
                    throw new Exception(errorMsg);
                }
                MessageBox.Show(errorMsg, "Error", MessageBoxButton.OK);
                return false;
            }
                
            // Find the tool from main module directory
            string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), FolderOfTool, NameOfAutoSignInTool);
            // The copy next to this assembly wins; the fixed Q drive folder is tried only when the
            // local copy does not exist.
            if (!File.Exists(path))
            {
                // Find the backup tool from Q disk
                string backup = Path.Combine(PathOfToolInDiskQ, FolderOfTool, NameOfAutoSignInTool);
                if (!File.Exists(backup))
                {
                    string errorMsg = $"Please check the tool is located at {path} or {backup}";
                    if (isReplay)
                    {
                        throw new Exception(errorMsg);
                    }
                    MessageBox.Show(errorMsg, "Error", MessageBoxButton.OK);
                    return false;
                }

                path = backup;
            }

            // Both start empty so the success check below works even if the tool writes nothing.
            string message = string.Empty;
            string err = string.Empty;

            using (Process exe = new Process())
            {
                // Prepare startup arguments
                List<string> arguments = new List<string> { "--login", "-u", email, "-p", password, "-s", server ?? string.Empty };
                // Token and IdP switches are appended only when given, so an empty value never
                // reaches the tool as an empty option.
                if (!string.IsNullOrEmpty(token))
                {
                    arguments.Add($"--trust_token={token}");
                }

                if (!string.IsNullOrEmpty(idp))
                {
                    arguments.Add($"--idp_type={idp}");
                }

                // Start failures (bad path, access denied) surface here; replay rethrows with only
                // the message, dropping the original stack.
                try
                {
                    // Execute the tool and get the running message
                    exe.StartInfo = new ProcessStartInfo()
                    {
                        FileName = path,
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        RedirectStandardInput = true,
                        CreateNoWindow = false,
                    };
                    // ArgumentList quotes each entry separately, so an email or password with
                    // spaces or quotes stays one argument.
                    foreach (string argument in arguments)
                    {
                        exe.StartInfo.ArgumentList.Add(argument);
                    }

                    exe.Start();
                    // Both streams are read to the end before waiting, so the call blocks until
                    // the tool closes them; the timeout on WaitForExit only applies after that.
                    // Reading stdout fully first can stall if the tool fills the stderr buffer.
                    message = exe.StandardOutput.ReadToEnd();
                    err = exe.StandardError.ReadToEnd();
                    exe.WaitForExit(LoginTimeOut);
                }
                catch (Exception ex)
                {
                    if (isReplay)
                    {
                        throw new Exception(ex.Message);
                    }
                    MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK);
                    return false;
                }
            }

            // The info box shows stderr then stdout, and only outside replay.
            if (!isReplay) // Do not show UI if called from UiaTestExec
            {
                MessageBox.Show(err + "\r\n" + message, "Info", MessageBoxButton.OK);
            }

            // Determine error message
            if (message.Contains("Successfully logged in.") || message.Contains("Already logged in"))
            {
                return true;
            }
            return false;
        }
    }
}
