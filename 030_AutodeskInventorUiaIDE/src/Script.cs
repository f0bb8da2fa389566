/*
 * Singleton that owns the loaded script's lines as an observable collection bound to the code
 * list, and keeps the instruction pointer and error marks on them. Initialize must create the
 * collection before LoadCodeFile, ConnectSource or CodeLines are used, and every call reaches it
 * on the IDE window's thread. After loading, ConnectSource attaches the debugger's objects by line
 * number, and GetIP, MoveIPTo and SetRuntimeErrorOnLast move the pointer and marks as execution
 * proceeds.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace Autodesk.Inventor.UiaIDE
{
    internal class Script
    {
        private ObservableCollection<CodeLine> _CodeLines;
        private static Script _instance = new Script();
        public static Script Instance => _instance;

        public void Initialize()
        {
            _CodeLines = new ObservableCollection<CodeLine>();
        }

        public bool LoadCodeFile(string filePath)
        {
            try
            {
                // Clearing before reading means a failed read leaves an empty list.
                _CodeLines.Clear();
                var lines = File.ReadAllLines(filePath);
                int lineNumber = 1;
                foreach (var line in lines)
                {
                    _CodeLines.Add(new CodeLine()
                    {
                        Code = line,
                        LineNumber = lineNumber,
                    });
                    ++lineNumber;
                }
                return true;
            }
            catch (System.Exception ex)
            {
                string error = ex.Message + "\n" + ex.StackTrace;
                MessageBox.Show("Failed to load the file: " + filePath + "\n\n" + error , "Error reading file", MessageBoxButton.OK, MessageBoxImage.Stop);
                return false;
            }
        }

        public void ConnectSource(SortedDictionary<int, object> lineInfo)
        {
            foreach (var it in _CodeLines)
            {
                if (lineInfo.TryGetValue(it.LineNumber, out var src))
                {
                    // Lines with no entry keep their previous Source and type; the type is copied
                    // only when the source object carries one.
                    it.Source = src;
                    if (src is ITypedSourceObject typedSrc)
                    {
                        it.CodeLineType = typedSrc.CodeLineType;
                    }
                }
            }
        }

        public ICodeLineSetting GetDebuggerSetting(object source)
        {
            foreach (var it in _CodeLines)
            {
                // Reference comparison; a null source matches the first line whose Source was
                // never set.
                if (it.Source == source)
                {
                    return it;
                }
            }

            return null;
        }

        public ICodeLineSetting GetIPSetting()
        {
            return _CodeLines.FirstOrDefault(x => x.IsIP);
        }

        public object GetIP()
        {
            var cur = _CodeLines.FirstOrDefault(x => x.IsIP);
            if (cur == null)
            {
                return null;
            }

            // Hands out the current line and advances: with IP at index 2 (executable), index 3 a
            // comment and index 4 a workflow, index 4 gets IP and index 2's Source is returned;
            // with no later executable line, no line keeps IP.
            cur.IsIP = false;

            int i = _CodeLines.IndexOf(cur);
            while (i+1 < _CodeLines.Count)
            {
                var nxt = _CodeLines[i + 1];

                if (nxt.CodeLineType == ECodeLineType.EXECUTABLE ||
                    nxt.CodeLineType == ECodeLineType.WORKFLOW || 
                    nxt.CodeLineType == ECodeLineType.SCRIPT_BLOCK)
                {
                    nxt.IsIP = true;
                    break;
                }

                ++i;
            }

            return cur.Source;
        }

        public void SetRuntimeErrorOnLast()
        {
            // Counts lines before the IP line and marks the one just before it: IP at index 4
            // marks index 3; with no IP the count equals the list size, so the last line is
            // marked; IP at index 0 marks nothing.
            int lastIP = 0;
            foreach (var it in _CodeLines)
            {
                if (it.IsIP)
                {
                    it.IsIP = false;
                    break;
                }
                ++lastIP;
            }

            if(lastIP-1 >= 0 && lastIP-1 < _CodeLines.Count)
            {
                _CodeLines[lastIP - 1].HasRuntimeError = true;
            }
        }

        public CodeLine MoveIPToFirstExecutable()
        {
            var cur = _CodeLines.FirstOrDefault(x => x.IsExecutable);
            MoveIPTo(cur);
            return cur;
        }

        public void MoveIPTo(CodeLine line)
        {
            if (line == null)
            {
                return;
            }

            if (line != null && line.IsIP)
            {
                return;
            }

            var cur = _CodeLines.FirstOrDefault(x => x.IsIP);
            if (cur!=null)
            {
                cur.IsIP = false;
            }

            line.IsIP = true;
            // Moving the pointer clears every runtime-error mark.
            foreach (var it in _CodeLines)
            {
                if (it.HasRuntimeError)
                {
                    it.HasRuntimeError = false;
                }
            }
        }


        public ObservableCollection<CodeLine> CodeLines => _CodeLines;
    }
}
