namespace iLogic
{
    using System.Text.RegularExpressions;

    /// <summary>Component names: the host names a component after its document and an instance number ("Bolt:2").</summary>
    public static class CadComponentName
    {
        public static string RemoveInstanceNumber(string name) => Regex.Replace(name ?? "", @":\d+$", "");
    }
}
