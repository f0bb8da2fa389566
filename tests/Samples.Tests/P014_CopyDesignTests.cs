/*
 * Drives the design-copy form end to end. MakeDesign scripts a small design through the host's
 * command loop, and CopyDesign fills in the form, clicks OK and captures any message boxes. The
 * tests then inspect the copied folder and the XML of the saved assembly. The design holds a shaft
 * part, a housing part linked to a spreadsheet, and an assembly of both that links the spreadsheet
 * and a notes file. It also holds a drawing of the assembly and a stray .dwg, which the copy must
 * leave out. MakeDesign is reused by the pack-and-go test.
 */
namespace Samples.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using Host;
    using Inventor;
    using WindowsApplication1;
    using Xunit;
    using File = System.IO.File;

    public class P014_CopyDesignTests
    {
        /// <summary>Makes root/Pump with a drawing of an assembly of two parts, the assembly and one part linked to a spreadsheet.</summary>
        internal static string MakeDesign(string root)
        {
            string design = Path.Combine(root, "Pump");
            Directory.CreateDirectory(design);
            File.WriteAllText(Path.Combine(design, "Pump-Data.xlsx"), "Flow,Head\n10,5\n");
            File.WriteAllText(Path.Combine(design, "Pump-Notes.txt"), "notes");
            File.WriteAllText(Path.Combine(design, "Foreign.dwg"), "not a drawing of the host");
            string F(string name) => Path.Combine(design, name);
            // Commands run in order, so each file is saved before a later document places it by
            // path; each "new" starts the document that the following lines act on.
            string session = string.Join("\n",
                "new part", "save " + F("Pump-Shaft.ipt"),
                "new part", "link " + F("Pump-Data.xlsx"), "save " + F("Pump-Housing.ipt"),
                "new assembly", "place " + F("Pump-Shaft.ipt"), "place " + F("Pump-Housing.ipt"), "link " + F("Pump-Data.xlsx"), "link " + F("Pump-Notes.txt"), "save " + F("Pump.iam"),
                "new drawing", "place " + F("Pump.iam"), "save " + F("Pump.idw"), "quit");
            // The loop gets a new host, no add-ins and a throwaway writer; only the files it saves
            // matter here.
            new CommandLoop(new ApplicationObject(), new List<ApplicationAddInServer>(), new StringWriter()).Run(new StringReader(session));
            return design;
        }

        /// <summary>Fills in the form, clicks OK and returns the messages shown (each message box is closed as it opens).</summary>
        private static List<string> CopyDesign(string existingDesign, string newName, bool prefix)
        {
            // The timer's handler fills this list while OK's handler is still showing a box, so
            // the list is complete once the form is disposed.
            var messages = new List<string>();
            using (var form = new Form1())
            using (var closer = new Timer { Interval = 50 })
            {
                closer.Tick += (s, e) =>
                {
                    // Every open form other than the main one is treated as a message box. ToList
                    // takes a copy first, because closing a form changes OpenForms while it is
                    // being walked.
                    foreach (Form box in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    {
                        // The text is read from a private msgbox_text field when the box's type
                        // has one; otherwise the form's Text is used.
                        messages.Add((string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(box) ?? box.Text);
                        box.Close();
                    }
                };
                form.Show();
                form.Controls["txtDirectoryPath"].Text = existingDesign;
                form.Controls["txtNewName"].Text = newName;
                ((CheckBox)form.Controls["chkPrependDesignNameToFileNames"]).Checked = prefix;
                // The timer starts before the click because the click may not return until the box
                // it opens is closed.
                closer.Start();
                ((Button)form.Controls["btnOK"]).PerformClick();
            }
            return messages;
        }

        [Fact]
        public void CopyDesign_WithPrefix_SavesRenamedCopiesThatReferToEachOther()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string existing = MakeDesign(root);
            string copy = Path.Combine(root, "Valve");

            List<string> messages = CopyDesign(existing, "Valve", true);

            Assert.Equal(new[] { "Finished copying design." }, messages);
            // With the prefix ticked, Pump in each name becomes Valve and then "Valve_" is put in
            // front, so Pump-Data.xlsx becomes Valve_Valve-Data.xlsx. The notes file and
            // Foreign.dwg are absent from the copy. Ordinal ordering keeps the comparison
            // independent of culture.
            Assert.Equal(new[] { "Valve_Valve-Data.xlsx", "Valve_Valve-Housing.ipt", "Valve_Valve-Shaft.ipt", "Valve_Valve.iam", "Valve_Valve.idw" },
                Directory.GetFiles(copy).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            XElement assembly = XDocument.Load(Path.Combine(copy, "Valve_Valve.iam")).Root;
            // References and occurrences in the copied assembly must point at the renamed parts in
            // the new folder, in the order the parts were placed.
            Assert.Equal(new[] { Path.Combine(copy, "Valve_Valve-Shaft.ipt"), Path.Combine(copy, "Valve_Valve-Housing.ipt") },
                assembly.Elements("Reference").Select(r => (string)r.Attribute("file")));
            Assert.Equal(new[] { Path.Combine(copy, "Valve_Valve-Shaft.ipt"), Path.Combine(copy, "Valve_Valve-Housing.ipt") },
                assembly.Descendants("Occurrence").Select(o => (string)o.Attribute("file")));
            // The spreadsheet link follows the copy, but the notes link still points into the
            // original folder, since the notes file was not copied.
            Assert.Equal(new[] { Path.Combine(copy, "Valve_Valve-Data.xlsx"), Path.Combine(existing, "Pump-Notes.txt") },
                assembly.Elements("LinkedFile").Select(l => (string)l.Attribute("file")));
            // The original assembly must still link its own spreadsheet; copying must not rewrite
            // the source.
            Assert.Equal(Path.Combine(existing, "Pump-Data.xlsx"),
                (string)XDocument.Load(Path.Combine(existing, "Pump.iam")).Root.Element("LinkedFile").Attribute("file"));
        }
    
        [Fact]
        public void CopyDesign_PrefixUnticked_KeepsTheRenamedFileNames()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string existing = MakeDesign(root);

            List<string> messages = CopyDesign(existing, "Valve", false);

            Assert.Equal(new[] { "Finished copying design." }, messages);
            // Without the prefix only the rename applies: Pump-Data.xlsx becomes Valve-Data.xlsx.
            Assert.Equal(new[] { "Valve-Data.xlsx", "Valve-Housing.ipt", "Valve-Shaft.ipt", "Valve.iam", "Valve.idw" },
                Directory.GetFiles(Path.Combine(root, "Valve")).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
        }

        [Fact]
        public void CopyDesign_ExistingDesignMissing_SaysSoAndCopiesNothing()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            // root is a fresh random path that is never created, so the existing design cannot
            // exist.
            List<string> messages = CopyDesign(Path.Combine(root, "Pump"), "Valve", true);

            Assert.Equal(new[] { "The specified path to the existing design does not exist." }, messages);
            Assert.False(Directory.Exists(Path.Combine(root, "Valve")));
        }
    }
}
