/*
 * Tests the IPC layer through which UI modules exchange binary messages with the native side:
 * handlers bound on comm terms, factories found by name, the host's command loop, ADP facet
 * sending and the binary buffer format. A message is a name written with _WriteString and then
 * arguments written with _Write. The term reads the name, finds the handler registered for it and
 * decodes the remaining bytes into the handler's parameters. RecordingChannel plays the native end
 * and Recorder captures Trace output, so tests can check both replies and diagnostics. Registered
 * factories, ModuleInterface.LastError and Trace listeners are static, so tests set and clear them
 * themselves.
 */
namespace Ipc.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using Autodesk.Inventor.IPC;
    using Autodesk.Inventor.IPC.ADP;
    using Host;
    using Inventor;
    using Xunit;

    public class P028_AutodeskInventorIPCTests
    {
        // A module's term as the UI modules write them: CommTermEx handlers by method name, one CommTerm handler by attribute name.
        private class EchoTerm : CommTermEx
        {
            /// <summary>
            /// Register binds the methods marked MessageHandlerEx. A final BinaryWriter parameter
            /// receives the reply, and the other parameters are decoded in order from the message.
            /// </summary>
            public EchoTerm(IMessageChannel output) : base(output) { Register(); }

            [MessageHandlerEx]
            private void Echo(int number, string text, BinaryWriter reply)
            {
                reply.Write(number * 2);
                reply._WriteString(text + "!");
            }

            /// <summary>
            /// Boom writes no reply. A FileNotFoundException and any other exception are handled
            /// differently, as the failure tests show.
            /// </summary>
            [MessageHandlerEx]
            private void Boom(string what)
            {
                if (what == "missing")
                {
                    throw new FileNotFoundException("gone", "Module.dll");
                }
                throw new InvalidOperationException("broken " + what);
            }
        }

        private class NamedTerm : CommTerm
        {
            /// <summary>
            /// Each handler receives the message name, a reader over the remaining bytes and a
            /// reply writer, so one method can serve several names.
            /// </summary>
            public NamedTerm(IMessageChannel output) : base(output) { Register(); }

            [MessageHandler("First")]
            [MessageHandler("Second")]
            private void Both(string name, BinaryReader input, BinaryWriter output)
            {
                output._WriteString(name + ":" + input.ReadInt32());
            }

            /// <summary>
            /// This method lacks that signature, so it is skipped and a Wrong message finds no
            /// handler.
            /// </summary>
            [MessageHandler("Wrong")]
            private void WrongShape(int x) { }
        }

        private class EchoFactory : CommTermFactory
        {
            /// <summary>
            /// The name given to the base is the one the command loop, Find and Create look up.
            /// </summary>
            public EchoFactory() : base("EchoTerm") { }

            public override IMessageChannel Create(IMessageChannel outputTransfer)
            {
                // The factory returns the term's input channel, which receives the messages meant
                // for the term; outputTransfer goes to the term's constructor.
                return new EchoTerm(outputTransfer).InputMessageTransfer;
            }
        }

        // The native side as a test sees it: records each message and answers GetADPEnabled true.
        private class RecordingChannel : IMessageChannel
        {
            public readonly List<byte[]> Messages = new List<byte[]>();

            /// <summary>
            /// Every message is recorded. Any name other than GetADPEnabled gets an empty reply.
            /// </summary>
            public byte[] SendMessage(byte[] message)
            {
                Messages.Add(message);
                var reply = new MemoryStream();
                if (Reader(message)._ReadString() == "GetADPEnabled")
                {
                    new BinaryWriter(reply).Write(true);
                }
                return reply.ToArray();
            }
        }

        private class Recorder : TraceListener
        {
            public readonly StringBuilder Text = new StringBuilder();
            public override void Write(string message) { Text.Append(message); }
            public override void WriteLine(string message) { Text.AppendLine(message); }
        }

        private static BinaryReader Reader(byte[] bytes)
        {
            return new BinaryReader(new MemoryStream(bytes, false));
        }

        /// <summary>
        /// Encoding.Unicode gives the two-byte characters seen in the expected replies. Flush
        /// pushes buffered bytes into the stream before ToArray.
        /// </summary>
        private static byte[] Message(string name, params object[] args)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream, Encoding.Unicode);
            writer._WriteString(name);
            foreach (object arg in args)
            {
                writer._Write(arg);
            }
            writer.Flush();
            return stream.ToArray();
        }

        [Fact]
        public void HostSend_CreatesTheRegisteredTermOnce_DecodesArgumentsAndPrintsTheReplyOrTheFailure()
        {
            // Factory registration is static; the command loop later creates EchoTerm by this
            // name.
            new EchoFactory().Register();
            var output = new StringWriter();
            IpcTerms.Initialize(output);
            var loop = new CommandLoop(new ApplicationObject(), new List<ApplicationAddInServer>(), output);

            // Six commands: two valid echoes, an unknown term, an unknown handler and the two Boom
            // failures. The int: prefix makes 21 arrive as an integer, as the doubled reply shows.
            loop.Run(new StringReader("send EchoTerm Echo int:21 ab\nsend EchoTerm Echo int:1 c\nsend NoSuchTerm Echo\n" +
                "send EchoTerm Nope\nsend EchoTerm Boom missing\nsend EchoTerm Boom x\n"));

            string text = output.ToString();
            Assert.Contains("initialized Autodesk.Inventor.IPC", text);
            Assert.NotNull(CommTermFactory.Find("ADPManager"));
            // Two sends to EchoTerm print one "created EchoTerm" line, so the term is created once
            // and reused.
            Assert.Single(text.Split('\n'), l => l.StartsWith("created EchoTerm"));
            // 21 * 2 = 42 is 2a as four little-endian bytes. "ab!" is a character count of 3
            // followed by two bytes per character, so 4 + 4 + 6 = 14 bytes.
            Assert.Contains("reply to Echo (14 bytes): 2a 00 00 00 03 00 00 00 61 00 62 00 21 00", text);
            // 1 * 2 = 2, then "c!" as a count of 2 and four character bytes: 4 + 4 + 4 = 12 bytes.
            Assert.Contains("reply to Echo (12 bytes): 02 00 00 00 02 00 00 00 63 00 21 00", text);
            Assert.Contains("no comm term factory is registered as NoSuchTerm", text);
            string[] lines = text.Replace("\r", "").Split('\n');
            // An unknown handler name is reported through LastError and the loop carries on.
            Assert.Contains("LastError: Can't find the message handler for: Nope", lines);
            // A module that failed to load: an empty reply and the failure that 028 traced.
            int boom = Array.IndexOf(lines, "reply to Boom (0 bytes)");
            Assert.Contains("message=Boom", lines[boom + 1]);
            Assert.Contains("exceptionType=System.IO.FileNotFoundException", lines[boom + 1]);
            // The final LastError line is empty, so the closing Boom x failure left LastError
            // cleared, unlike an unknown name.
            Assert.Equal("LastError: ", lines.Last(l => l.StartsWith("LastError:")));
        }

        [Fact]
        public void CommTerm_BindsEachAttributeNameAndSkipsMethodsOfAnotherShape()
        {
            IMessageChannel input = new NamedTerm(new RecordingChannel()).InputMessageTransfer;

            Assert.Equal("First:7", Reader(input.SendMessage(Message("First", 7)))._ReadString());
            Assert.Equal("Second:8", Reader(input.SendMessage(Message("Second", 8)))._ReadString());
            // Wrong was never bound, so it takes the unknown-name path.
            Assert.Throws<NotImplementedException>(() => input.SendMessage(Message("Wrong", 1)));
        }

        [Fact]
        public void Unregister_RemovesTheHandlersThatRegisterAdded()
        {
            var named = new NamedTerm(new RecordingChannel());
            var echo = new EchoTerm(new RecordingChannel());
            // After Unregister, both kinds of term throw for names they handled before.
            named.Unregister();
            echo.Unregister();

            Assert.Throws<NotImplementedException>(() => named.InputMessageTransfer.SendMessage(Message("First", 7)));
            Assert.Throws<NotImplementedException>(() => echo.InputMessageTransfer.SendMessage(Message("Echo", 1, "a")));
        }

        [Fact]
        public void UnknownName_SetsLastErrorAndThrows_FailingHandlerIsRecorded()
        {
            IMessageChannel input = new EchoTerm(new RecordingChannel()).InputMessageTransfer;
            var recorder = new Recorder();
            Trace.Listeners.Add(recorder);
            try
            {
                // The exception's message and the static LastError hold the same text.
                var unknown = Assert.Throws<NotImplementedException>(() => input.SendMessage(Message("Nope")));
                Assert.Equal("Can't find the message handler for: Nope", ModuleInterface.LastError);
                Assert.Equal(ModuleInterface.LastError, unknown.Message);

                // Other handler exceptions reach the caller wrapped in TargetInvocationException
                // and are also traced with the message name and exception message.
                var thrown = Assert.Throws<TargetInvocationException>(() => input.SendMessage(Message("Boom", "x")));
                Assert.IsType<InvalidOperationException>(thrown.InnerException);
                Assert.Contains("[InvIPC] message handler failed. message=Boom", recorder.Text.ToString());
                Assert.Contains("exceptionMessage=broken x", recorder.Text.ToString());

                // A module that fails to load is recorded only; the caller gets an empty reply.
                Assert.Empty(input.SendMessage(Message("Boom", "missing")));
                Assert.Contains("exceptionType=System.IO.FileNotFoundException", recorder.Text.ToString());
            }
            finally
            {
                Trace.Listeners.Remove(recorder);
            }
        }

        [Fact]
        public void AdpTerm_AsksEnabledOnce_CachesTheFacetUntilNotified()
        {
            ModuleInterface.Initialize(new HostInterOper());
            var native = new RecordingChannel();
            IMessageChannel input = CommTermFactory.Create("ADPManager", native);

            // RecordingChannel answers GetADPEnabled with true. After this check and a facet send,
            // only one message has gone out, so the facet is held back.
            Assert.Equal(ADPEnableState.eEnabled, ADPUtility.EnableState);
            ADPUtility.SendADPComponentFacet("Clicked", new Dictionary<string, string> { { "Link", "Help" } });
            Assert.Single(native.Messages);

            input.SendMessage(Message("NotifyADPIndication"));
            input.SendMessage(Message("NotifyADPIndication"));

            // Two notifications add exactly one message, so the held facet is sent once and the
            // second notification sends nothing more.
            Assert.Equal(2, native.Messages.Count);
            BinaryReader facet = Reader(native.Messages[1]);
            Assert.Equal("SendADPComponentFacet", facet._ReadString());
            Assert.Equal("Clicked", facet._ReadString());
            // The dictionary arrives as a flat string array of key then value.
            Assert.Equal(new object[] { "Link", "Help" }, facet._ReadArray(typeof(string)));
        }

        [Fact]
        public void Buffer_WritesCollectionsAsCountThenItems_AndStringsAsCharacterCount()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream, Encoding.Unicode);
            // The dictionary is written as a count and then each key and value, each read back as
            // the type it was written as.
            writer._Write(new Dictionary<string, int> { { "a", 1 } });
            writer._Write("");
            writer._Write(2.5);
            writer.Flush();

            BinaryReader reader = Reader(stream.ToArray());
            Assert.Equal(1, reader._Read(typeof(int)));
            Assert.Equal("a", reader._Read(typeof(string)));
            Assert.Equal(1, reader._Read(typeof(int)));
            // The empty string is a character count of zero with no characters after it.
            Assert.Equal("", reader._ReadString());
            Assert.Equal(2.5, reader._Read(typeof(double)));
        }
    }
}
