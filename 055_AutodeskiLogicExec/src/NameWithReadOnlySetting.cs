/*
 * Serializable pair of a member name and a read-only flag; the parameterless constructor leaves
 * Name null and ReadOnly false.
 */
using System;

namespace Autodesk.iLogic.Exec
{
    [Serializable]
    public class NameWithReadOnlySetting
    {
        public NameWithReadOnlySetting()
        {
        }
        public NameWithReadOnlySetting( string name, bool readonlyA )
        {
            Name = name;
            ReadOnly = readonlyA;
        }
        public string Name { get; private set; }
        public bool ReadOnly { get; private set; }
    }
}
