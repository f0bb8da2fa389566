/*
 * Starts the InvAIRLookContent module and talks to its ribbon term in the same byte format the
 * host's messages use. Send writes the message name and then each argument with a Unicode
 * BinaryWriter, and reads the term's reply back the same way. Each test calls
 * ModuleInterface.Initialize and ignores whatever it throws, then checks what was registered
 * before that point. The version test relies on the host handler that P062 registers with
 * GlobalCommandHandler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Inventor.InvAIRLookResources;
using Autodesk.Inventor.IPC;
using Xunit;

namespace Ribbon.Tests
{
    public class P047_InvAIRLookContentTests
    {
        /// <summary>
        /// Channel given to each term as its host side; it answers every message with an empty
        /// reply.
        /// </summary>
        private sealed class HostChannel : IMessageChannel
        {
            public byte[] SendMessage(byte[] message) { return new byte[0]; }
        }

        /// <summary>
        /// Builds a message as the term reads it, with the name first and then the arguments in
        /// order, and returns a reader over the term's reply.
        /// </summary>
        private static BinaryReader Send(IMessageChannel term, string name, params object[] args)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream, Encoding.Unicode);
            writer._WriteString(name);
            foreach (object arg in args)
            {
                writer._Write(arg);
            }
            // Flush pushes the buffered bytes into the stream before ToArray copies them.
            writer.Flush();
            return new BinaryReader(new MemoryStream(term.SendMessage(stream.ToArray())), Encoding.Unicode);
        }

        [Fact]
        public void Initialize_RegistersTheRibbonDocTabToolbarAndFileDialogTerms()
        {
            // Under mono the start stops at the prompter's output (041's ModuleInterface holds WPF types), after the factories.
            try
            {
                // The exception is expected, and the factories are registered before it is thrown,
                // so the asserts below still hold.
                Autodesk.Inventor.InvAIRLookContent.ModuleInterface.Initialize();
            }
            catch (Exception)
            {
            }
            foreach (string name in new[] { "InvRibbon", "InvDocTab", "InvToolbar", "InvFileDialog" })
            {
                // Find must return a factory for each term name, with its own Name matching.
                Assert.Equal(name, CommTermFactory.Find(name).Name);
            }
        }

        [Fact]
        public void TheHostsCustomizationFolder_IsWhere060KeepsItsSettings_AndAResetLayoutForgetsThePanelsDisplayStates()
        {
            try
            {
                Autodesk.Inventor.InvAIRLookContent.ModuleInterface.Initialize();
            }
            catch (Exception)
            {
            }
            // A fresh folder under the temp path keeps this run's settings files apart from any
            // other run's.
            string folder = Path.Combine(Path.GetTempPath(), "ribbon-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IMessageChannel term = CommTermFactory.Create("InvRibbon", new HostChannel());

            // The reply is not read; the effect is checked through AdUIConfig's file paths.
            Send(term, "SetUICustomizationFolder", folder);
            Assert.Equal(Path.Combine(folder, "CommandSettings.xml"), Autodesk.UIModel.AdUIConfig.CommandSettingsFile);
            Assert.Equal(Path.Combine(folder, "PresetSettings.xml"), Autodesk.UIModel.AdUIConfig.PresetSettingsFile);
            string states = Path.Combine(folder, "UIDisplayStates.xml");
            Assert.Equal(states, Autodesk.UIModel.AdUIConfig.UIStatesFile);

            // The term's ResetLayout resets the ribbon of the host's page (WPF) first, then raises the event.
            File.WriteAllText(states, "<UIDisplayStates />");
            // Raising the reset deletes the display-states file, so its absence shows that the
            // panels' saved states are forgotten.
            Autodesk.Inventor.InvAIRLookContent.UIGlobal.fire_UI_ResetLayout();
            Assert.False(File.Exists(states));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void RibbonTerm_KeepsCommandVersions_AndTheComparisonVersionTheHostSelects()
        {
            // Reading s_handler runs P062's static constructor. Initialize keeps the first handler
            // it is given, so the host version and year below come from that shared handler.
            GlobalCommandHandler.Initialize(P062_InvAIRLookResourcesTests.s_handler);
            try
            {
                Autodesk.Inventor.InvAIRLookContent.ModuleInterface.Initialize();
            }
            catch (Exception)
            {
            }
            IMessageChannel term = CommTermFactory.Create("InvRibbon", new HostChannel());

            Send(term, "SetRibbonCommandItemIntroducedInVersion", "PartExtrudeCmd", "2025.1");
            Send(term, "SetRibbonCommandItemLastUpdatedVersion", "PartExtrudeCmd", "2026.2");
            Assert.Equal("2025.1", Send(term, "GetRibbonCommandItemIntroducedInVersion", "PartExtrudeCmd")._ReadString());
            Assert.Equal("2026.2", Send(term, "GetRibbonCommandItemLastUpdatedVersion", "PartExtrudeCmd")._ReadString());
            // An unknown command's version comes back as an empty string, not an error.
            Assert.Equal("", Send(term, "GetRibbonCommandItemIntroducedInVersion", "PartUnknownCmd")._ReadString());

            BinaryReader reply = Send(term, "GetAvailableComparisonVersions");
            // The reply is a count followed by that many strings.
            var versions = Enumerable.Range(0, reply.ReadInt32()).Select(i => reply._ReadString()).ToList();
            // The host's handler answers version 31.2 of the year 2027: this year's earlier minors, then the last two years.
            Assert.Equal(new[] { VersionInfo.ToRawString(2027, 1, 0), VersionInfo.ToRawString(2027, 0, 0), VersionInfo.ToRawString(2026, 9, 0), VersionInfo.ToRawString(2025, 9, 0) }, versions);
            // Setting a version taken from the offered list returns true and is then read back.
            Assert.True(Send(term, "SetHighlightNewVersion", versions[1]).ReadBoolean());
            Assert.Equal(versions[1], Send(term, "GetHighlightNewVersion")._ReadString());
            // A version not among those offered is refused.
            Assert.False(Send(term, "SetHighlightNewVersion", "1999.1").ReadBoolean());
        }
    }
}
