// Stand-in for the Actipro syntax editor's .NET/VB language add-on: classifies VB words: keywords, the host's parameter names, iLogic's types and members (the host says which through its hooks), other identifiers.
namespace ActiproSoftware.Text.Languages.VB.Implementation
{
    using System;
    using System.Collections.Generic;

    public class VBTokenTagger
    {
        private static readonly HashSet<string> s_keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "AddHandler", "And", "AndAlso", "As", "Boolean", "ByRef", "ByVal", "Call", "Case", "Catch", "Class", "Const", "Dim", "Do",
            "Double", "Each", "Else", "ElseIf", "End", "Exit", "False", "Finally", "For", "Function", "Get", "If", "Imports", "In",
            "Integer", "Is", "IsNot", "Loop", "Me", "Mod", "Module", "New", "Next", "Not", "Nothing", "Of", "Or", "OrElse", "Private",
            "Property", "Public", "Return", "Select", "Set", "Shared", "String", "Sub", "Then", "To", "True", "Try", "While", "With",
        };

        public static Func<string, bool> IsInventorParameterName { get; set; }

        public static Func<string, bool> IsiLogicTypeName { get; set; }

        public static Func<string, string, bool> IsiLogicMemberName { get; set; }

        // The classification key of a word; typeName is the type of which it is a member, if any.
        public string Classify(string word, string typeName)
        {
            if (s_keywords.Contains(word))
            {
                return "Keyword";
            }
            if (IsInventorParameterName?.Invoke(word) == true)
            {
                return "InventorParameter";
            }
            bool iLogic = typeName == null ? IsiLogicTypeName?.Invoke(word) == true : IsiLogicMemberName?.Invoke(typeName, word) == true;
            return iLogic ? "Identifier_iLogic" : "Identifier";
        }
    }
}
