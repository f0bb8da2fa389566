using System;

namespace Autodesk.InventorAddins.Common
{
    /// <summary>
    /// Describes the command button of an add-in command.
    /// Each class supports the following named properties
    /// 
    /// internalName  name unique to this command
    /// 
    /// iconRes  resource name of the icon to be displayed for this button on the Inventor user interface
    /// 
    /// commandType  an Inventor.CommandTypesEnum value for the command
    /// 
    /// runtimeOnly  indicates if the button is only shown during runtime
    /// 
    /// isTestButton indicates if this command should be added to the test button
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddinCommandAttribute : Attribute
    {
        /// <summary>
        /// Only the internal name is required; every other property starts at a default that
        /// callers may override as named arguments.
        /// </summary>
        public AddinCommandAttribute(string internalName)
        {
            InternalName = internalName;
            IconRes = string.Empty;
            // Buttons default to the query-only command type unless the attribute names another.
            CommandType = Inventor.CommandTypesEnum.kQueryOnlyCmdType;
            RuntimeOnly = false;
            IsTestButton = false;
            HelpId = string.Empty;
        }

        /// <summary>
        /// Set once by the constructor, so the name cannot be changed after the attribute is built.
        /// </summary>
        public string InternalName { get; private set; }

        public string IconRes { get; set; }

        /// <summary>
        /// Marked non-CLS-compliant because its type comes from the Inventor interop enum.
        /// </summary>
        [CLSCompliant(false)]
        public Inventor.CommandTypesEnum CommandType { get; set; }

        public bool RuntimeOnly { get; set; }

        public bool IsTestButton { get; set; }

        public string HelpId { get; set; }
    }
}
