/*
 * Runs a bool-returning function and shows any exception it throws through the add-in's error
 * message. It then returns the given default instead.
 */
using AddinNETFramework;
using System;
using System.Text.Json;


namespace SharedViews
{
    static class TryCatchHelper
    {
        // a helper to display error message for unexpected exception.
        public static bool TryCatch(Func<bool> function, bool defaultResult)
        {
            try
            {
                return function();
            }
            catch (Exception e)
            {
                SharedViewsAddInServer.Instance.ShowErrorMessage(e);
            }
            return defaultResult;
        }
    }
}
