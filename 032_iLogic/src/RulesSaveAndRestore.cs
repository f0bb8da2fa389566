/*
 * Saves every rule of a document as a text file in a user-chosen folder, and restores rules from
 * such a folder. Both operations first ask for the folder through GetRulesDir and stop when it
 * returns an empty string. Rule names map to file names, so a save followed by a restore
 * round-trips by name.
 */
using Autodesk.iLogic.Automation;
using Autodesk.iLogic.CommonUI.UI;
using Inventor;
using System.Windows.Forms;

using Path = System.IO.Path;
using iLogicAutoRule = Autodesk.iLogic.Interfaces.iLogicRule;

namespace iLogic;

static class RulesSaveAndRestore
{
    public static void RulesSave(StandardAddInServer iLogicAddin, Document doc)
    {
        string dir = GetRulesDir(doc, iLogicAddin.Application, My.Resources.StringsA1.SaveRulesToDirectoryAsTextFiles);
        if (string.IsNullOrEmpty(dir))
            return;
        iLogicAutomationNonCOM api = new(iLogicAddin.ExternalApi);
        IEnumerable<iLogicAutoRule> q;
        // Rules are taken from the automation API and cast to iLogicRule one by one.
        q = from iLogicAutoRule iter in api.get_Rules(doc) select iter;

        foreach (iLogicAutoRule rule in q)
        {
            // The file is named after the rule, for example rule "Main" becomes Main.txt.
            // CreateText overwrites an existing file of that name.
            string fileName = Path.Combine(dir, rule.Name + ".txt");
            SaveRule(fileName, rule);
        }

    }

    /// <summary>
    /// Splitting on '\n' and writing each piece with WriteLine turns every line ending into
    /// System.Environment.NewLine. A trailing '\n' in the rule text leaves one extra empty line at the end
    /// of the file.
    /// </summary>
    public static void SaveRule(string fileName, iLogicAutoRule rule)
    {
        using System.IO.TextWriter s = System.IO.File.CreateText(fileName);
        string[] ss = rule.Text.Split('\n');
        foreach (string line in ss)
            s.WriteLine(line);
    }

    public static void RulesRestore(StandardAddInServer iLogicAddin, Document doc)
    {
        string dir = GetRulesDir(doc, iLogicAddin.Application, My.Resources.StringsA1.ReadRulesFromDirectory);
        if (string.IsNullOrEmpty(dir))
            return;
        iLogicAutomationNonCOM api = new(iLogicAddin.ExternalApi);
        // Every .txt file in the folder becomes a rule named after the file without its extension.
        // The whole file content, line endings included, becomes the rule text.
        string[] ruleFiles = System.IO.Directory.GetFiles(dir, "*.txt");
        foreach (string ruleFile in ruleFiles)
        {
            string name = Path.GetFileNameWithoutExtension(ruleFile);
            string text = ReadRuleFile(ruleFile);
            api.AddRule(doc, name, text);
        }
    }

    public static string ReadRuleFile(string fileName)
    {
        return System.IO.File.ReadAllText(fileName);
    }

    /// <summary>
    /// Prompts the user to select a directory.
    /// </summary>
    public static string? GetRulesDir(Document? doc, Inventor.Application app, string prompt)
    {
        // The dialog starts in the document's folder when the document has a file name longer than
        // one character. Otherwise it starts in the application's workspace.
        string? path = null;
        if (doc.FullFileName.Length > 1)
            path = Path.GetDirectoryName(doc.FullFileName);
        else
            path = app.FileLocations.Workspace;

        // Show the FolderBrowserDialog.
        using FolderBrowserDialog folderBrowserDialog = new();
        folderBrowserDialog.Description = prompt;
        folderBrowserDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
        folderBrowserDialog.SelectedPath = path;
        DialogResult result = folderBrowserDialog.ShowDialog();
        // Cancelling returns an empty string rather than null, and both callers treat that as
        // stop.
        return result == DialogResult.OK ? folderBrowserDialog.SelectedPath : string.Empty;
    }
}
