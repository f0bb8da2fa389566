/*
 * Maps member names that rule code may reach through late binding to an owner name used when
 * reporting them, with one table for properties and one for methods. The assembly checker tests
 * ldstr operands against both tables and reports a hit as the owner and name joined by a dot.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.iLogic.Exec.Security
{
	class UnsafeDynamicMembers
	{
		private const string InventorApplication = "Inventor.Application";
		private const string InventorFileManager = "Inventor.FileManager";

		/// <summary>
		/// Both tables ignore case on lookup, so a string in any casing matches an entry.
		/// </summary>
		private readonly Dictionary<string, string> propertyNamesDict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, string> methodNamesDict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// The entries are fixed here; neither table can be changed afterwards.
		/// </summary>
		internal UnsafeDynamicMembers()
		{
			propertyNamesDict["VBAProjects"] = InventorApplication;
			propertyNamesDict["VBE"] = InventorApplication;
			propertyNamesDict["Application"] = "GoExcel";
			propertyNamesDict["ExcelWorkSheet"] = "Inventor.iFeatureTable";
			propertyNamesDict["WorkSheet"] = "Inventor.ParameterTable";
			propertyNamesDict["FileSystemObject"] = InventorFileManager;
			propertyNamesDict["EnableRuleSecurityInspection"] = "Inventor.iLogicOptions";
			propertyNamesDict["EventTriggersFilter"] = "Inventor.iLogicOptions";

			methodNamesDict["DeleteFile"] = InventorFileManager;
			methodNamesDict["MoveFile"] = InventorFileManager;
			methodNamesDict["Launch"] = "ThisDoc";
			methodNamesDict["RunMacro"] = "iLogicVb";
			methodNamesDict["StartExecutable"] = "Inventor.CommandManager";
			methodNamesDict["GetInterfaceObject"] = InventorApplication;
			methodNamesDict["GetInterfaceObject32"] = InventorApplication;
		}

		internal bool ContainsProperty(string name)
		{
			return propertyNamesDict.ContainsKey(name);
		}

		internal bool ContainsMethod(string name)
		{
			return methodNamesDict.ContainsKey(name);
		}

		internal string GetMethodFullName(string name)
		{
			return GetFullName(methodNamesDict, name);
		}

		internal string GetPropertyFullName(string name)
		{
			return GetFullName(propertyNamesDict, name);
		}

		/// <summary>
		/// The caller's spelling is kept: "deletefile" gives the owner of DeleteFile followed by
		/// ".deletefile". An unknown name is returned unchanged.
		/// </summary>
		private static string GetFullName(Dictionary<string, string> dict, string name)
		{
			if (dict.TryGetValue(name, out string result))
			{
				return result + "." + name;
			}
			else
			{
				return name;
			}
		}
	}
}
