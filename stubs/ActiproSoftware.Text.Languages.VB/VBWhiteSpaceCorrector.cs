// Stand-in for the Actipro syntax editor's .NET/VB language add-on: a VB language service that tidies the blanks of a line: none at its end.
namespace ActiproSoftware.Text.Scanners
{
    public class VBWhiteSpaceCorrector
    {
        public string Correct(string line) => line.TrimEnd(' ', '\t');
    }
}
