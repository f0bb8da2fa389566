// The tests' hand on message boxes: the text of the first one that an action shows, which is then closed.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ToolAddins.Tests
{
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;

    internal static class MessageBoxes
    {
        public static string CloseFirst(Action action)
        {
            string text = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                if (box != null)
                {
                    timer.Stop();
                    // Mono's message box keeps its text in this field.
                    text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                    box.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return text;
        }
    }
}
