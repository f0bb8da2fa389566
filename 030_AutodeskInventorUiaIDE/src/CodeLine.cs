/*
 * One line of a loaded script as shown in the code list: its text, 1-based number, type,
 * breakpoint, runtime-error and instruction-pointer flags, and the debugger object it maps to.
 * Each flag setter raises PropertyChanged through _Fire only when the value really changes, so the
 * bound list redraws just the affected line. Script creates the lines, ConnectSource later fills
 * Source and CodeLineType, and the parsers and Script then move IsIP between lines.
 */
using System.ComponentModel;

namespace Autodesk.Inventor.UiaIDE
{
    internal class CodeLine : INotifyPropertyChangedImpl, ICodeLineSetting, ITypedSourceObject
    {
        #region INotifyPropertyChanged implementation
        /// <summary>
        /// Names passed to _Fire; they must match the property names exactly or bindings will not
        /// refresh.
        /// </summary>
        public const string CodePropertyName = "Code";
        public const string HasBreakPointPropertyName = "HasBreakPoint";
        public const string CodeLineTypePropertyName = "CodeLineType";
        public const string HasRuntimeErrorPropertyName = "HasRuntimeError";
        public const string IsIPPropertyName = "IsIP";
        #endregion

        #region ICodeLine Members
        public int LineNumber { get; set; }
        
        private string _Code = "";
        public string Code 
        { 
            get => _Code; 
            set
            {
                // string.Equals compares ordinally, so only a real text change notifies.
                if (!string.Equals(_Code, value))
                {
                    _Code = value; 
                    _Fire(CodePropertyName);
                }
            } 
        }

        private bool _HasBreakPoint = false;
        public bool HasBreakPoint 
        {
            get => _HasBreakPoint;
            set
            {
                if (_HasBreakPoint != value)
                {
                    _HasBreakPoint = value;
                    _Fire(HasBreakPointPropertyName);
                }
            }
        }

        private ECodeLineType _CodeLineType;
        public ECodeLineType CodeLineType 
        { 
            get => _CodeLineType;
            set
            {
                if (_CodeLineType != value)
                {
                    _CodeLineType = value;
                    _Fire(CodeLineTypePropertyName);
                }
            }
        }


        private bool _HasRuntimeError = false;
        public bool HasRuntimeError 
        { 
            get => _HasRuntimeError;
            set
            {
                if (_HasRuntimeError != value)
                {
                    _HasRuntimeError = value;
                    _Fire(HasRuntimeErrorPropertyName);
                }
            }
        }

        /// <summary>
        /// Computed on each read from the type; setting CodeLineType raises only the CodeLineType
        /// notification, not one for IsExecutable.
        /// </summary>
        public bool IsExecutable => _CodeLineType == ECodeLineType.EXECUTABLE || _CodeLineType == ECodeLineType.WORKFLOW || _CodeLineType == ECodeLineType.SCRIPT_BLOCK;

        private bool _IsIP = false;
        public bool IsIP 
        {
            get => _IsIP;
            set
            {
                if (_IsIP != value)
                {
                    _IsIP = value;
                    _Fire(IsIPPropertyName);
                }
            }
        }
        #endregion


        #region ITypedSourceObject Members
        /// <summary>
        /// Matched by reference in Script and the parsers, so the debugger must hand back the same
        /// object instance.
        /// </summary>
        public object Source { get; set; }
        #endregion
    }
}
