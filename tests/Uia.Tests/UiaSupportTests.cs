/*
 * Checks the process-wide switches and helpers of UIASupport and UIAKeyDown. These cover telling
 * observers that a replay started, how Invoke defers its work while replaying, the wait for the
 * recorder during sync recording, and counted key-down flags. The switches are static, so each
 * test sets them back in a finally block.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.UiaSupport;
using Xunit;

namespace Uia.Tests
{
    public class UiaSupportTests
    {
        /// <summary>
        /// The test never registers this observer, so constructing it is enough for it to be told
        /// about replays.
        /// </summary>
        private class CountingObserver : UiaReplayObserver
        {
            public int Started;

            public override void OnReplayingStarted()
            {
                Started++;
            }
        }

        private class QueueingContext : SynchronizationContext
        {
            /// <summary>
            /// Keeps posted callbacks instead of running them, so the test decides when they run.
            /// </summary>
            public readonly Queue<(SendOrPostCallback, object)> Posted = new Queue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                Posted.Enqueue((d, state));
            }
        }

        [Fact]
        public void Observers_are_told_once_when_a_replay_starts()
        {
            var observer = new CountingObserver();
            try
            {
                UIASupport.IsUIAReplayingEnabled = true;
                // Setting true while already true tells nobody. Only a false-to-true change
                // counts, so the count stays 1.
                UIASupport.IsUIAReplayingEnabled = true;
                Assert.Equal(1, observer.Started);

                UIASupport.IsUIAReplayingEnabled = false;
                // Off then on again is a new start, so the count reaches 2.
                UIASupport.IsUIAReplayingEnabled = true;
                Assert.Equal(2, observer.Started);
            }
            finally
            {
                UIASupport.IsUIAReplayingEnabled = false;
            }
        }

        [Fact]
        public void Invoke_runs_at_once_but_after_the_current_call_while_replaying()
        {
            var context = new QueueingContext();
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                int runs = 0;
                UIASupport.Invoke(() => runs++);
                // While not replaying, Invoke runs the action before it returns.
                Assert.Equal(1, runs);

                UIASupport.IsUIAReplayingEnabled = true;
                UIASupport.Invoke(() => runs++, "Button1");
                // While replaying, the action is posted to the current context instead, so nothing
                // has run yet.
                Assert.Equal(1, runs);
                var (callback, state) = context.Posted.Dequeue();
                callback(state);
                Assert.Equal(2, runs);
            }
            finally
            {
                UIASupport.IsUIAReplayingEnabled = false;
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        [Fact]
        public async Task Sync_recording_waits_for_the_recorder_only_while_recording()
        {
            int asked = 0;
            System.Action recorder = () =>
            {
                asked++;
                // The recorder signals the reset event 50 ms later, and SyncRecordingEvent's await
                // completes only then.
                Task.Delay(50).ContinueWith(_ => UIASupport.RaiseSyncRecordingEventResetEvent.Set());
            };
            UIASupport.RaiseSyncRecordingEvent += recorder;
            try
            {
                await UIASupport.SyncRecordingEvent();
                // While not recording, the recorder is not asked at all.
                Assert.Equal(0, asked);

                UIASupport.IsUIARecordingEnabled = true;
                await UIASupport.SyncRecordingEvent();
                Assert.Equal(1, asked);
                // WaitOne(0) shows the event is still set after the await has returned.
                Assert.True(UIASupport.RaiseSyncRecordingEventResetEvent.WaitOne(0));
            }
            finally
            {
                UIASupport.IsUIARecordingEnabled = false;
                UIASupport.RaiseSyncRecordingEvent -= recorder;
            }
        }
        [Fact]
        public void A_key_stays_flagged_down_until_its_last_scope_ends()
        {
            Assert.False(UIAKeyDown.IsFlagOn(VirtualKeyShort.CONTROL));
            using (new UIAKeyDown(VirtualKeyShort.CONTROL))
            {
                using (new UIAKeyDown(VirtualKeyShort.CONTROL))
                {
                    // The flag is counted per scope, so leaving the inner scope keeps it on until
                    // the outer one ends.
                    Assert.True(UIAKeyDown.IsFlagOn(VirtualKeyShort.CONTROL));
                }
                Assert.True(UIAKeyDown.IsFlagOn(VirtualKeyShort.CONTROL));
                // Each key has its own flag.
                Assert.False(UIAKeyDown.IsFlagOn(VirtualKeyShort.LBUTTON));
            }
            Assert.False(UIAKeyDown.IsFlagOn(VirtualKeyShort.CONTROL));
        }
    }
}
