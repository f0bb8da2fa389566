// Reports a failed expectation to the trace.
namespace Autodesk.Inventor.InvAIRLookContent
{
    public static class AssertUtil
    {
        public static void WriteLine(string message)
        {
            System.Diagnostics.Trace.WriteLine(">> " + message);
        }
    }
}
