// Stand-in for the word processor's interop: creates the application (the word processor's COM class).
namespace Microsoft.Office.Interop.Word
{
    using System.Collections.Generic;

    public class ApplicationClass : Application
    {
        /// <summary>The texts that the proofing dialogs of this process were given, in order.</summary>
        public static List<string> ProofedTexts { get; } = new List<string>();

        /// <summary>The user at the proofing dialog: given the text shown, answers the corrected text (null or empty keeps it).</summary>
        public static System.Func<string, string> Proofreader { get; set; }
    }
}
