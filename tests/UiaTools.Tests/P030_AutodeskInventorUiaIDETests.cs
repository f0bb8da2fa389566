namespace UiaTools.Tests
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Autodesk.Inventor.UiaIDE;
    using Xunit;

    /// <summary>
    /// The debugger's line model (Script, CodeLine and the two parsers) as its window drives it; the
    /// window itself (WPF) does not load under mono. One class: Script.Instance is one per process.
    /// </summary>
    public class P030_AutodeskInventorUiaIDETests
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static readonly Assembly Ide = typeof(ECodeLineType).Assembly;
        static readonly string Data = Path.Combine(Path.GetDirectoryName(new Uri(typeof(P030_AutodeskInventorUiaIDETests).Assembly.CodeBase).LocalPath), "Data");

        static Type IdeType(string name) => Ide.GetType("Autodesk.Inventor.UiaIDE." + name, true);

        static object Call(object target, string name, params object[] args)
        {
            var type = target as Type ?? target.GetType();
            return type.GetMethod(name, Any).Invoke(target is Type ? null : target, args);
        }

        static object Get(object target, string name) => target.GetType().GetProperty(name, Any).GetValue(target);

        static void Set(object target, string name, object value) => target.GetType().GetProperty(name, Any).SetValue(target, value);

        /// <summary>
        /// What MainWindow.LoadFile does: a fresh line list filled from the file, one CodeLine a line
        /// numbered from 1 (as Script.LoadCodeFile does; that method and ScriptCodeParser.ParseFile hold
        /// a MessageBox call, so mono does not compile them).
        /// </summary>
        static (object script, IList lines, string[] text) Load(string file)
        {
            var script = IdeType("Script").GetProperty("Instance", Any).GetValue(null);
            Call(script, "Initialize");
            var lines = (IList)Get(script, "CodeLines");
            var text = File.ReadAllLines(Path.Combine(Data, file));
            for (int i = 0; i < text.Length; i++)
            {
                var line = Activator.CreateInstance(IdeType("CodeLine"), true);
                Set(line, "Code", text[i]);
                Set(line, "LineNumber", i + 1);
                lines.Add(line);
            }
            return (script, lines, text);
        }

        [Fact]
        public void TranscriptLinesAreClassifiedAndTheIPStepsOverTheNonExecutable()
        {
            // ParseFile's loop: each line classified and handed on as a ScriptSource keyed by its number.
            var (script, lines, text) = Load("Sample.tf");
            var parsed = new SortedDictionary<int, object>();
            for (int i = 1; i <= text.Length; i++)
            {
                var type = Call(IdeType("SCRIPT.ScriptCodeParser"), "_GetCodeLineType", text[i - 1]);
                parsed.Add(i, Activator.CreateInstance(IdeType("SCRIPT.ScriptSource"), Any, null, new[] { i, type, text[i - 1] }, null));
            }
            Assert.Equal(new[] { ECodeLineType.COMMENT, ECodeLineType.WORKFLOW, ECodeLineType.SCRIPT_BLOCK, ECodeLineType.SCRIPT,
                ECodeLineType.EMPTY, ECodeLineType.COMMENT, ECodeLineType.WORKFLOW, ECodeLineType.SCRIPT },
                parsed.Values.Select(x => ((ITypedSourceObject)x).CodeLineType).ToArray());

            Call(script, "ConnectSource", parsed);
            var parser = Activator.CreateInstance(IdeType("SCRIPT.ScriptCodeParser"), true);
            Assert.Equal(new[] { false, true, true, false, false, false, true, false },
                lines.Cast<object>().Select(x => (bool)Call(parser, "CanToggleBreakPoint", x)));

            // F9 on line 7, as CodeUserControl.ToggleBreakpoint does; the player reads it back by source.
            Set(lines[6], "HasBreakPoint", true);
            Assert.True(((ICodeLineSetting)Call(script, "GetDebuggerSetting", parsed[7])).HasBreakPoint);
            Assert.False(((ICodeLineSetting)Call(script, "GetDebuggerSetting", parsed[3])).HasBreakPoint);

            // The engine takes line 3 and the IP moves on over the script, empty and comment lines to 7.
            Assert.Same(lines[1], Call(script, "MoveIPToFirstExecutable"));
            Assert.Same(parsed[2], Call(script, "GetIP"));
            Assert.Same(parsed[3], Call(script, "GetIP"));
            Assert.Same(lines[6], Call(script, "GetIPSetting"));

            // An abort on the last instruction marks the line before the IP and clears the IP.
            Call(script, "SetRuntimeErrorOnLast");
            Assert.True((bool)Get(lines[5], "HasRuntimeError"));
            Assert.Null(Call(script, "GetIPSetting"));
        }

        [Fact]
        public void CaseFileTakesBreakpointsOnActionLinesAndTheIPFollowsTheAction()
        {
            var (script, lines, _) = Load("Sample.uic");
            var parser = Activator.CreateInstance(IdeType("UIA.UiaCodeParser"), true);
            // Not on the root, the comment or closing tags; attribute lines of the root are not told apart.
            Assert.Equal(new[] { false, true, false, true, true, true, true, false, true, true, true, false, false },
                lines.Cast<object>().Select(x => (bool)Call(parser, "CanToggleBreakPoint", x)));

            // The player connects element lines to its actions; lines keep the executable type.
            object invoke = new object(), key = new object();
            Call(script, "ConnectSource", new SortedDictionary<int, object> { { 4, invoke }, { 9, key } });
            Assert.True((bool)Get(lines[8], "IsExecutable"));

            Assert.Same(lines[3], Call(parser, "SetIP", invoke, lines));
            Assert.Same(lines[8], Call(parser, "SetIP", key, lines));
            Assert.False((bool)Get(lines[3], "IsIP"));
            Assert.Null(Call(parser, "SetIP", new object(), lines));

            // OnDone sets no source: no line keeps the IP.
            Call(parser, "SetIP", key, lines);
            Call(parser, "SetIP", null, lines);
            Assert.Null(Call(script, "GetIPSetting"));
        }
    }
}
