[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Samples.Tests
{
    using System;
    using System.IO;
    using System.Reflection;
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
                main.Invoke(null, main.GetParameters().Length == 0 ? null : new object[] { new string[0] });
                return (output.ToString(), null);
            }
            catch (TargetInvocationException ex)
            {
                return (output.ToString(), ex.InnerException);
            }
            finally
            {
                Console.SetOut(stdout);
                Console.SetIn(stdin);
            }
        }

        [Fact]
        public void Main_LoadsTheApprenticeServerFromTheFixedWindowsFolder_WhichFailsHere()
        {
            var (output, failure) = RunMain(typeof(SimpleApprenticeRegFreeVB.InventorUtilities).Assembly, "");

            Assert.Equal(@"Loading Apprentice Server from: C:\Program Files\Autodesk\Inventor 2027\Bin" + Environment.NewLine, output);
            Assert.IsType<DllNotFoundException>(failure);
        }
    }
}
