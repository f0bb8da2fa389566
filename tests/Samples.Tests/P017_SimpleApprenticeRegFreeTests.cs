/*
 * Parallel runs are disabled for the whole test assembly, because these tests swap process-wide
 * state: Console.Out, Console.In and environment variables. RunMain runs a console program's entry
 * point in this process with scripted input and captures what it prints. The test checks the exact
 * lines a document-info program prints for a missing file followed by a saved part.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Samples.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using Host;
    using Inventor;
    using Xunit;

    public class P017_SimpleApprenticeRegFreeTests
    {
        /// <summary>Runs a program's Main on the given input; returns what it printed and the exception it ended with.</summary>
        internal static (string Output, Exception Failure) RunMain(Assembly program, string input)
        {
            TextWriter stdout = Console.Out;
            TextReader stdin = Console.In;
            var output = new StringWriter();
            try
            {
                Console.SetOut(output);
                Console.SetIn(new StringReader(input));
                MethodInfo main = program.EntryPoint;
                // Main may be declared with or without a string[] parameter; an empty array is
                // passed when it takes one.
                main.Invoke(null, main.GetParameters().Length == 0 ? null : new object[] { new string[0] });
                return (output.ToString(), null);
            }
            catch (TargetInvocationException ex)
            {
                // Invoke wraps whatever Main throws, so the inner exception is returned along with
                // the output printed before it.
                return (output.ToString(), ex.InnerException);
            }
            finally
            {
                // Restored in finally so that a failing Main still leaves the console as it was.
                Console.SetOut(stdout);
                Console.SetIn(stdin);
            }
        }

        [Fact]
        public void Main_PrintsADocumentsNameAndVersion_AndGoesOnAfterAFileThatIsNotThere()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string part = Path.Combine(folder, "Bracket.ipt"), missing = Path.Combine(folder, "Missing.ipt");
            new CommandLoop(new ApplicationObject(), new List<ApplicationAddInServer>(), new StringWriter()).Run(new StringReader("new part\nsave " + part));

            // The input gives the missing path, then the real part, then n; after the failure the
            // program must ask again rather than stop.
            var (output, failure) = RunMain(typeof(SimpleApprenticeRegFreeVB.InventorUtilities).Assembly, missing + "\n" + part + "\nn\n");

            Assert.Null(failure);
            // The last empty item comes from the newline that ends the output.
            Assert.Equal(new[]
            {
                @"Loading Apprentice Server from: C:\Program Files\Autodesk\Inventor 2027\Bin", "Successfully loaded Apprentice Server, version: 2027.2",
                "Inventor file to be loaded: ", "Failed to open file: " + missing,
                "Inventor file to be loaded: ", "Display Name: Bracket.ipt", "Created in version: Major=31, Minor=2", "Continue (y/n) ?: ", "",
            }, output.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None));
        }
    }
}
