namespace UiaTools.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Threading;
    using Autodesk.Inventor.UiaModel;
    using Autodesk.UiaSupport;
    using Host;
    using Inventor;
    using Xunit;

    /// <summary>
    /// The player as the host runs it: Host.exe constructs its ModuleInterface at start, then the host's typed commands
    /// (`send InvUia ...`, `idle`) reach its term. The term is made once a process and keeps the first channel, so
    /// every session writes to one output.
    /// </summary>
    public class P048_AutodeskInventorUiaPlayerTests
    {
        static readonly StringWriter Output = new StringWriter();
        static readonly string Data = Path.Combine(Path.GetDirectoryName(new Uri(typeof(P048_AutodeskInventorUiaPlayerTests).Assembly.CodeBase).LocalPath), "Data");

        static P048_AutodeskInventorUiaPlayerTests()
        {
            // What Host.exe does at start (UiModules).
            new Autodesk.Inventor.UiaPlayer.ModuleInterface();
        }

        /// <summary>The host's commands on this (the host's main) thread, with its dispatcher; what they printed.</summary>
        static string Session(params string[] lines)
        {
            _ = Dispatcher.CurrentDispatcher;
            int start = Output.GetStringBuilder().Length;
            new CommandLoop(new ApplicationObject(), new List<ApplicationAddInServer>(), Output).Run(new StringReader(string.Join("\n", lines)));
            return Output.ToString().Substring(start);
        }

        [Fact]
        public void Case_is_played_between_the_start_and_end_told_to_the_host()
        {
            string output = Session("send InvUia PlayUIAFile " + Path.Combine(Data, "Sample.uic") + " bool:false", "idle 1500");
            string[] told = output.Split('\n').Where(l => l.StartsWith("host got")).Select(l => l.Split(' ')[2]).ToArray();
            Assert.Equal(new[] { "PlayTranscriptFileStarted", "ClearMRUs", "PlayTranscriptFileEnded", "ClearMRUs" }, told);
            // The case is loaded by WPF's XAML reader, which mono lacks: the replay records the failure.
            Assert.Contains("PresentationFramework", CaseResult.Current.Items.OfType<ErrorResult>().Single().Error);
            Assert.False(UIASupport.IsUIAReplayingEnabled);

            // The scoped validations' timers go to the host on its thread.
            new Autodesk.Inventor.UiaPlayer.ModuleInterface();
            ModuleInterface.PlayerBridge.StartPerformanceTimer("open");
            Assert.Contains("host got StartPerformanceTimer from InvUia (12 argument bytes)", Output.ToString());
        }

        [Fact]
        public void Debugging_a_case_initializes_030s_debugger_on_the_hosts_thread()
        {
            Session("send InvUia DebugUIAFile " + Path.Combine(Data, "Sample.uic"));

            // The debugger keeps the host thread's dispatcher and active window (user32's, stubs/HostNative); its window
            // is WPF's, which mono lacks.
            Assert.True(Autodesk.Inventor.UiaIDE.ModuleInterface.Debugger.Initialized);
            Assert.Same(Dispatcher.CurrentDispatcher, Autodesk.Inventor.UiaIDE.ModuleInterface.TargetDispatcher);
        }

        [Fact]
        public void Recording_flags_key_down_and_sync_events_reach_the_support_library()
        {
            Assert.Contains("reply to OnStartRecording (0 bytes)", Session("send InvUia OnStartRecording"));
            Assert.True(UIASupport.IsUIARecordingEnabled);

            // A control syncs with the recorder: the host is asked, and its confirmation lets the control go on.
            var sync = UIASupport.SyncRecordingEvent();
            Assert.Contains("host got RaiseSyncRecordingEvent", Output.ToString());
            Assert.False(sync.IsCompleted);
            Session("send InvUia ConfirmSyncRecordingEvent");
            Assert.True(sync.Wait(2000));

            using (new UIAKeyDown(VirtualKeyShort.CONTROL))
            {
                Assert.Contains("reply to IsKeyDownFlagOn (1 bytes): 01", Session("send InvUia IsKeyDownFlagOn int:17"));
            }
            Assert.Contains("reply to IsKeyDownFlagOn (1 bytes): 00", Session("send InvUia IsKeyDownFlagOn int:17"));
            // The recorder is a tool of its own, not here: it does not start.
            Assert.Contains("reply to StartRecorder (1 bytes): 00", Session("send InvUia StartRecorder"));

            Session("send InvUia OnStopRecording");
            Assert.False(UIASupport.IsUIARecordingEnabled);
        }
    }
}
