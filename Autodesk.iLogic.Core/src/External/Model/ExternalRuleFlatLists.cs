namespace Autodesk.iLogic.Core.EventsFireRules.Model
{
    using System.Collections.Generic;

    /// <summary>The external rules as lists: one a rule folder of the options (all its rules, at any depth), and those added one by one.</summary>
    public class ExternalRuleFlatLists
    {
        public List<ExternalRuleFlatList> StandardFolders { get; } = new List<ExternalRuleFlatList>();
        public List<string> ManuallyAdded { get; } = new List<string>();
    }

    /// <summary>The full paths of the rules under one rule folder.</summary>
    public class ExternalRuleFlatList
    {
        public ExternalRuleFlatList(string rootPath)
        {
            RootPath = rootPath;
        }

        public string RootPath { get; }
        public List<string> FilePaths { get; } = new List<string>();
    }
}
