/*
 * Immutable description of one script line, its 1-based index, type and text, created by
 * ScriptCodeParser.ParseFile; the setters are private, so only the constructor fills it.
 */
using System;
using System.Windows;

namespace Autodesk.Inventor.UiaIDE.SCRIPT
{
    internal class ScriptSource : ITypedSourceObject
    {
        public ScriptSource(int nIndex, ECodeLineType codeLineType, string code)
        {
            Index = nIndex;
            CodeLineType = codeLineType;
            Code = code;
        }

        public int Index { get; private set; }
        public ECodeLineType CodeLineType { get; private set; }
        public string Code { get; private set; }
    }
}
