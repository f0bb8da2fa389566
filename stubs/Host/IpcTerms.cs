// Stand-in for the CAD host program: the comm terms it has created, and the typed command `send <term> <message> [args...]`.
namespace Host
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Autodesk.Inventor.IPC;

    public class IpcTerms
    {
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>
        {
            { "bool", typeof(bool) }, { "byte", typeof(byte) }, { "short", typeof(short) }, { "int", typeof(int) },
            { "long", typeof(long) }, { "ushort", typeof(ushort) }, { "uint", typeof(uint) }, { "ulong", typeof(ulong) },
            { "double", typeof(double) }, { "string", typeof(string) },
        };

        private readonly Dictionary<string, IMessageChannel> m_terms = new Dictionary<string, IMessageChannel>();

        /// <summary>The host's side of the IPC module's entry point, called once at start.</summary>
        public static void Initialize(TextWriter output)
        {
            bool initialized = ModuleInterface.Initialize(new HostInterOper());
            output.WriteLine(initialized ? "initialized Autodesk.Inventor.IPC" : "Autodesk.Inventor.IPC did not initialize");
        }

        /// <summary>
        /// `send <term> <message> [args...]`: an argument is `type:value` (bool, byte, short, int, long, ushort,
        /// uint, ulong, double, string) or plain text for a string. The term is created by its factory on its
        /// first message.
        /// </summary>
        public void Send(string argument, TextWriter output)
        {
            string[] words = argument.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length < 2)
            {
                throw new ArgumentException("send takes <term> <message> [args...]");
            }
            if (!m_terms.TryGetValue(words[0], out IMessageChannel input))
            {
                input = CommTermFactory.Create(words[0], new NativeChannel(words[0], output))
                    ?? throw new ArgumentException("no comm term factory is registered as " + words[0]);
                m_terms.Add(words[0], input);
                output.WriteLine("created " + words[0]);
            }

            var message = new MemoryStream();
            var writer = new BinaryWriter(message, Encoding.Unicode);
            writer._WriteString(words[1]);
            foreach (string word in words.Skip(2))
            {
                writer._Write(Parse(word));
            }
            writer.Flush();
            // A handler's failure that 028 catches is only traced: the host shows the trace's first line.
            var traced = new StringWriter();
            var listener = new System.Diagnostics.TextWriterTraceListener(traced);
            System.Diagnostics.Trace.Listeners.Add(listener);
            ModuleInterface.LastError = null;
            try
            {
                byte[] reply = input.SendMessage(message.ToArray());
                output.WriteLine("reply to " + words[1] + " (" + reply.Length + " bytes)" + Hex(reply));
            }
            catch (Exception ex)
            {
                output.WriteLine("failed: " + Describe(ex));
                output.WriteLine("LastError: " + ModuleInterface.LastError);
            }
            finally
            {
                System.Diagnostics.Trace.Listeners.Remove(listener);
                listener.Flush();
            }
            if (traced.GetStringBuilder().Length > 0)
            {
                output.WriteLine("traced: " + traced.ToString().Split('\n')[0].TrimEnd());
            }
        }

        internal static string Hex(byte[] bytes)
        {
            return bytes.Length == 0 ? "" : ": " + string.Join(" ", bytes.Select(b => b.ToString("x2")));
        }

        private static object Parse(string word)
        {
            int colon = word.IndexOf(':');
            if (colon < 0 || !s_types.TryGetValue(word.Substring(0, colon), out Type type))
            {
                return word;
            }
            return Convert.ChangeType(word.Substring(colon + 1), type, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static string Describe(Exception ex)
        {
            string text = ex.GetType().FullName + ": " + ex.Message;
            return ex.InnerException == null ? text : text + " <- " + Describe(ex.InnerException);
        }
    }
}
