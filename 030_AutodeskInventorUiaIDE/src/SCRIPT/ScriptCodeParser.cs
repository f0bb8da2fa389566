/*
 * Parser for .tf script files: it classifies each line by its leading marker and builds a map from
 * 1-based line number to a ScriptSource, while breakpoint and IP rules come unchanged from
 * CodePaserBase.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace Autodesk.Inventor.UiaIDE.SCRIPT
{
    internal class ScriptCodeParser : CodePaserBase
    {
        public const string COMMENT = "#";
        public const string WORKFLOW = "'";
        public const string SCRIPT_BLOCK = "' ";


        public static SortedDictionary<int, object> ParseFile(string file)
        {
            SortedDictionary<int, object> ret = new SortedDictionary<int, object>();
            try
            {
                var lines = System.IO.File.ReadAllLines(file);
                int i = 1;
                foreach (var line in lines)
                {
                    // Keys start at 1, matching the LineNumber values Script assigns, so the map
                    // fits Script.ConnectSource.
                    ret.Add(i, new ScriptSource(i, _GetCodeLineType(line), line));
                    ++i;
                }
            }
            catch (Exception ex)
            {
                // On a read error the message is shown and the map is returned empty.
                MessageBox.Show(ex.Message, "Initialize Failed", MessageBoxButton.OK, MessageBoxImage.Stop);
            }


            return ret;
        }

        private static ECodeLineType _GetCodeLineType(string line)
        {
            // Markers are tested after trimming: "  ' step" is SCRIPT_BLOCK, "'step" is WORKFLOW,
            // and any other non-empty line without a marker is SCRIPT.
            var s = line.Trim();

            if (string.IsNullOrEmpty(s))
            {
                return ECodeLineType.EMPTY;
            }

            if (s.StartsWith(COMMENT))
            {
                return ECodeLineType.COMMENT;
            }
            // Must be tested before WORKFLOW, since every script-block line also starts with a
            // single quote.
            if (s.StartsWith(SCRIPT_BLOCK))
            {
                return ECodeLineType.SCRIPT_BLOCK;
            }
            if (s.StartsWith(WORKFLOW))
            {
                return ECodeLineType.WORKFLOW;
            }

            return ECodeLineType.SCRIPT;
        }


    }

}
