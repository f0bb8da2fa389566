/*
 * Replaces SyntaxEditor's built-in UI strings with this assembly's strings, once per process. Keys
 * are enumerated from the embedded resources stream, and each value is looked up through the
 * generated ResourceManager. Each pair is handed to SR.SetCustomString. A flag makes later calls
 * return at once.
 */
using ActiproSoftware.Products.SyntaxEditor;
using System;
using System.Collections;
using System.IO;
using System.Resources;

namespace Autodesk.iLogic.RuleEditor
{
    internal class SyntaxEditorLocalizer
    {
        internal static void Localize()
        {
            if (_doneLocalization)
                return;

            // Load the resources.
            System.Type assemblyType = typeof(SyntaxEditorLocalizer);
            using (Stream s = assemblyType.Assembly
                .GetManifestResourceStream(@"iLogic.Resources.SyntaxEditorStrings.resources"))
            {
                // If the embedded resource is missing, no strings are set, but the flag below
                // still marks the work done, so no retry happens.
                if (s != null)
                {
                    ResourceManager rm = global::iLogic.Resources.SyntaxEditorStrings.ResourceManager;
                    using (var resReader = new ResourceReader(s))
                    {
                        IDictionaryEnumerator idenum = resReader.GetEnumerator();
                        while (idenum.MoveNext())
                        {
                            if (idenum.Key != null)
                            {
                                string key = idenum.Key.ToString();
                                // The value comes from the ResourceManager rather than the reader,
                                // so it follows the current UI culture's resources, while the
                                // reader only supplies the list of keys.
                                string value = rm.GetString(key);
                                SR.SetCustomString(key, value);
                            }
                        }
                    }
                }
            }
            _doneLocalization = true;
        }

        private static bool _doneLocalization;
    }
}
