namespace Mcp.Tests
{
    using System;
    using System.Threading;
    using System.Windows.Threading;
    using Autodesk.Inventor.McpFramework;
    using Inventor;
    using Xunit;

    // InventorContext keeps the first dispatcher for the whole process, so every test shares this one
    // host main thread, which pumps its dispatcher as the host's UI thread does.
    internal static class HostThread
    {
        public static readonly ApplicationObject Application = new ApplicationObject();
        public static readonly System.Collections.Concurrent.ConcurrentQueue<string> ToUi = new System.Collections.Concurrent.ConcurrentQueue<string>();

        static HostThread()
        {
            // Locals only: the thread must not wait on this type's initializer, which waits for it.
            ApplicationObject application = Application;
            var toUi = ToUi;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                InvMcpFramework.Initialize(application, message => { toUi.Enqueue(message); return "ok"; });
                ready.Set();
                Dispatcher.Run();
            }) { IsBackground = true, Name = "host main" };
            thread.Start();
            ready.Wait();
        }

        public static void Start() { }
    }
}
