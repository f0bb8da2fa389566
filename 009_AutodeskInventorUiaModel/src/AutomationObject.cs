/*
 * This class describes one UI element as captured for automation: its identity strings, state,
 * source kind, owning application, and links to its parent and window ancestor. Properties marked
 * Hidden are never written. The public ShouldSerialize methods, which serializers find by name,
 * forward to protected virtual checks so that subclasses can change the rules. Parent and window
 * ancestor ids and names are written only when they are non-empty and the source kind or framework
 * calls for that context.
 */
using System.ComponentModel;

#nullable enable
namespace Autodesk.Inventor.UiaModel
{
    public class AutomationObject
    {
        /// <summary>
        /// The parent is optional. With a null parent the parent-info check returns false, so the
        /// parent id and name are not serialized.
        /// </summary>
        public AutomationObject(AutomationObject? parent = null)
        {
            Parent = parent;
        }

        public string? AutomationId { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string? ClassName { get; set; }

        public string? Name { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string? Framework { get; set; }

        public bool IsEnabled { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasKeyboardFocus { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string? LocalizedControlType { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ControlType { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AutomationObject? Parent { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AutomationObject? WindowAncestor { get; set; }

        public AutomationObjectSource UISource { get; set; }

        public string? ParentAutomationId { get; set; }

        public string? ParentName { get; set; }

        public string? WindowAncestorAutomationId { get; set; }

        public string? WindowAncestorName { get; set; }

        public ApplicationType Application { get; set; }

        /// <summary>
        /// This compares five identity strings by ordinal equality, and two nulls count as equal.
        /// IsEnabled, ControlType, Parent and source kind are not compared. A null obj throws.
        /// </summary>
        protected bool _IsSameObject(AutomationObject obj)
        {
            return string.Equals(AutomationId, obj.AutomationId)
                && string.Equals(ClassName, obj.ClassName)
                && string.Equals(LocalizedControlType, obj.LocalizedControlType)
                && string.Equals(Name, obj.Name)
                && string.Equals(Framework, obj.Framework);
        }

        // Serialization
        
        public bool ShouldSerializeAutomationId()  => _ShouldSerializeAutomationId();
        public bool ShouldSerializeName()          => _ShouldSerializeName();
        public bool ShouldSerializeUISource()      => _ShouldSerializeUISource();
        public bool ShouldSerializeIsEnabled()     => _ShouldSerializeIsEnabled();
        public bool ShouldSerializeParentAutomationId() => _ShouldSerializeParentAutomationId();
        public bool ShouldSerializeParentName()         => _ShouldSerializeParentName();
        public bool ShouldSerializeWindowAncestorAutomationId() => _ShouldSerializeWindowAncestorAutomationId();
        public bool ShouldSerializeWindowAncestorName()         => _ShouldSerializeWindowAncestorName();
        public bool ShouldSerializeApplication()   => _ShouldSerializeApplication();

        // Serialization condition checks
        protected virtual bool _ShouldSerializeAutomationId()
            => !string.IsNullOrEmpty(AutomationId);
        
        protected virtual bool _ShouldSerializeName()
            => !string.IsNullOrEmpty(Name);

        protected virtual bool _ShouldSerializeUISource()
            => UISource != default(AutomationObjectSource);

        /// <summary>
        /// This always returns false, so IsEnabled is never written unless a subclass overrides the
        /// method.
        /// </summary>
        protected virtual bool _ShouldSerializeIsEnabled()
            => false;

        protected virtual bool _ShouldSerializeParentAutomationId()
            => !string.IsNullOrEmpty(ParentAutomationId) && _ShouldSerializeParentInfo();
        
        protected virtual bool _ShouldSerializeParentName()
            => !string.IsNullOrEmpty(ParentName) && _ShouldSerializeParentInfo();

        protected virtual bool _ShouldSerializeWindowAncestorAutomationId()
            => !string.IsNullOrEmpty(WindowAncestorAutomationId) && _ShouldSerializeWindowAncestorInfo();
        
        protected virtual bool _ShouldSerializeWindowAncestorName()
            => !string.IsNullOrEmpty(WindowAncestorName) && _ShouldSerializeWindowAncestorInfo();
        
        /// <summary>
        /// This decides whether the parent is recorded. It returns true for combo-box sources, for
        /// property-panel elements whose parent has control type 50003, and for Win32 elements or
        /// Win32 parents with one of three listed control types. Otherwise it returns false.
        /// </summary>
        protected virtual bool _ShouldSerializeParentInfo()
        {
            if(Parent == null)
                return false;

            // Example: a PropertyPanel source whose parent has ControlType 50003 returns true
            // here. The same source with any other parent type falls through to the Win32 check.
            if(UISource == AutomationObjectSource.ComboBox
                || UISource == AutomationObjectSource.RibbonComboBox
                || (UISource == AutomationObjectSource.PropertyPanel && Parent.ControlType == 50003))
            {
                return true;
            }

            // Either side being Win32 is enough. Parent is already known to be non-null here, so
            // the null-conditional is only a guard.
            if(Framework == "Win32" || Parent?.Framework == "Win32")
            {
                if(ControlType == 50007
                    || ControlType == 50024
                    || ControlType == 50019)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This depends only on UISource: the five listed source kinds get the window ancestor id
        /// and name written, and no others do. Unlike the parent check, a null WindowAncestor does
        /// not block it.
        /// </summary>
        protected virtual bool _ShouldSerializeWindowAncestorInfo()
        {
            if(UISource == AutomationObjectSource.Dialog
                || UISource == AutomationObjectSource.MFGInteropPanel
                || UISource == AutomationObjectSource.CCEditor
                || UISource == AutomationObjectSource.ProteinDialog
                || UISource == AutomationObjectSource.Qt)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The same default rule applies as for UISource: the default ApplicationType is left out,
        /// and a reader gets the default back.
        /// </summary>
        protected virtual bool _ShouldSerializeApplication()
        {
            return Application != default(ApplicationType);
        }
    }
}
