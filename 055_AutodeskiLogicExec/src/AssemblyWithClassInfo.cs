/*
 * Scans a DLL for public classes whose fields or properties match a list of valid names, and
 * stores the result in the current AppDomain's ScannedNames slot. Callers set FileName and the
 * valid names first, then call ScanDll. Matching is ordinal and case-sensitive, and a class with
 * no matching member is left out.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Autodesk.iLogic.Exec
{
    [Serializable]
    public class AssemblyWithClassInfo
    {
        public string FileName { get; set; }
        public IClassesReceiver Receiver { get; set; }
        public IList<NameWithReadOnlySetting> ValidNames { get; private set; }
        public void SetValidNames( List<NameWithReadOnlySetting> value )
        {
            ValidNames = value;
        }

        public void ScanDll()
        {
            var classes = new List<ClassWithFieldNames>();
            ScanDllInner(FileName, ValidNames, classes);
            // The list is stored even when empty, including after a failed load.
            AppDomain.CurrentDomain.SetData( "ScannedNames", classes );
        }

        private static void ScanDllInner(string dllName, IEnumerable<NameWithReadOnlySetting> validNames, ICollection<ClassWithFieldNames> classes)
        {
            try
            {
                // The file is loaded into the current domain. Any exception here, in GetTypes or
                // in the loop ends the scan and keeps the classes added so far.
                var asss = Assembly.LoadFrom(dllName);
                
                var asTypes = asss.GetTypes();
                foreach (var thisType in asTypes)
                {
                    if (!thisType.IsPublic)
                        continue;
                    if (!thisType.IsClass)
                        continue;

                    var classMembers = thisType.GetMembers();
                    var classInfo = new ClassWithFieldNames();
                    classInfo.ClassName = thisType.Name;
                    classInfo.ClassFullName = thisType.FullName;
                    classInfo.SetFieldNames( new List<NameWithReadOnlySetting>() );
                    foreach (var thisClassMember in classMembers)
                    {
                        // Members are filtered by the name of their MemberTypes value, so methods,
                        // events, constructors and nested types are ignored.
                        var memberType = thisClassMember.MemberType.ToString();
                        if ( (memberType == "Field") || (memberType == "Property") )
                        {
                            var name = FindValidName(thisClassMember.Name, validNames);
                            if (name != null)
                                classInfo.FieldNames.Add(name);
                        }
                    }
                    if (classInfo.FieldNames.Count > 0)
                        classes.Add(classInfo);
                }
            }
            catch
            {
                // somehow couldn't even find/read dll, so just return empty list
            }
        }

        /// <summary>
        /// Returns the first entry whose Name equals fieldName exactly, keeping its ReadOnly flag;
        /// null if none matches.
        /// </summary>
        private static NameWithReadOnlySetting FindValidName( string fieldName, IEnumerable<NameWithReadOnlySetting> validNames )
        {
            foreach (var vName in validNames)
            {
                if (string.Equals( fieldName, vName.Name, StringComparison.Ordinal ))
                    return vName;
            }
            return null;
        }

    }
}
