/*
 * Maps member names that getattr/setattr must not reach to the owner name shown in reports. Lookup
 * ignores case and tries the property table before the method table. Both tables produce the same
 * "owner.member" text, so the split only groups the entries.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Inventor.Mcp.Security;

/// <summary>
/// Names of Inventor/VBA/iLogic and Python builtin members that must never
/// appear as the second argument of getattr/setattr.
/// </summary>
internal sealed class PythonUnsafeDynamicMembers
{
    private const string InventorApplication = "Inventor.Application";
    private const string InventorFileManager = "Inventor.FileManager";

    /// <summary>
    /// The key is the member name; the value is the owner shown in the report.
    /// </summary>
    private readonly Dictionary<string, string> m_propertyNames =
        new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, string> m_methodNames =
        new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    internal PythonUnsafeDynamicMembers()
    {
        m_propertyNames["VBAProjects"] = InventorApplication;
        m_propertyNames["VBE"] = InventorApplication;
        // Any getattr on a member called "Application" is reported as "GoExcel.Application",
        // whatever object it is read from.
        m_propertyNames["Application"] = "GoExcel";
        m_propertyNames["ExcelWorkSheet"] = "Inventor.iFeatureTable";
        m_propertyNames["WorkSheet"] = "Inventor.ParameterTable";
        m_propertyNames["FileSystemObject"] = InventorFileManager;
        m_propertyNames["EnableRuleSecurityInspection"] = "Inventor.iLogicOptions";
        m_propertyNames["EventTriggersFilter"] = "Inventor.iLogicOptions";

        m_methodNames["DeleteFile"] = InventorFileManager;
        m_methodNames["MoveFile"] = InventorFileManager;
        m_methodNames["Launch"] = "ThisDoc";
        m_methodNames["RunMacro"] = "iLogicVb";
        m_methodNames["StartExecutable"] = "Inventor.CommandManager";
        m_methodNames["GetInterfaceObject"] = InventorApplication;
        m_methodNames["GetInterfaceObject32"] = InventorApplication;

        m_propertyNames["__globals__"] = "builtins";
        m_propertyNames["__builtins__"] = "builtins";
        m_propertyNames["__subclasses__"] = "builtins";

        m_methodNames["exec"] = "builtins";
        m_methodNames["eval"] = "builtins";
        m_methodNames["compile"] = "builtins";
        m_methodNames["__import__"] = "builtins";

        m_methodNames["system"] = "os";
        m_methodNames["popen"] = "os";
    }

    /// <summary>
    /// Returns the owner joined to the name as the caller spelled it: "vbe" gives
    /// "Inventor.Application.vbe", because the keys ignore case but the input text is kept. A name
    /// found in neither table returns false.
    /// </summary>
    internal bool TryGetForbiddenMember(string memberName, out string displayName)
    {
        if (m_propertyNames.TryGetValue(memberName, out var ns))
        {
            displayName = ns + "." + memberName;
            return true;
        }

        if (m_methodNames.TryGetValue(memberName, out ns))
        {
            displayName = ns + "." + memberName;
            return true;
        }

        displayName = null!;
        return false;
    }
}
