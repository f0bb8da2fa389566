// Stand-in for the CAD host program: the native end of a comm term's channel, which takes the messages the term sends to the host.
namespace Host
{
    using System.IO;
    using System.Linq;
    using System.Text;
    using Autodesk.Inventor.IPC;

    public class NativeChannel : IMessageChannel
    {
        private readonly string m_term;
        private readonly TextWriter m_output;

        public NativeChannel(string term, TextWriter output)
        {
            m_term = term;
            m_output = output;
        }

        /// <summary>
        /// Prints the message; GetADPEnabled is answered false (the stand-in sends no ADP data), any other
        /// message with an empty reply.
        /// </summary>
        public byte[] SendMessage(byte[] message)
        {
            var reader = new BinaryReader(new MemoryStream(message, false));
            string name = reader._ReadString();
            byte[] arguments = reader.ReadBytes(message.Length);
            m_output.WriteLine("host got " + name + " from " + m_term + " (" + arguments.Length + " argument bytes)" + IpcTerms.Hex(arguments));
            var reply = new MemoryStream();
            var writer = new BinaryWriter(reply, Encoding.Unicode);
            if (name == "GetADPEnabled")
            {
                writer.Write(false);
            }
            writer.Flush();
            return reply.ToArray();
        }
    }
}
