namespace Autodesk.iLogic.Interfaces
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Inventor;

    /// <summary>
    ///To query and set user properties in any open document or component in Autodesk Inventor.</summary>

    public interface IiProperties
    {

        /// <summary>
        /// IndexerNameAttribute makes this indexer compile to a property named Expression with
        /// get_Expression and set_Expression accessors, not the default Item. Languages that use
        /// named indexed properties see it as Expression. Renaming the attribute changes that
        /// public name.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerNameAttribute("Expression")]
        string this[string setName, string propertyName] { 
            get;
            set;
        }

        /// <summary>
        /// This overload shares the Expression name with the two-key indexer and differs only by
        /// its leading componentOrDocName argument. Both overloads must keep the same IndexerName,
        /// because indexers on one type cannot carry different names.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerNameAttribute("Expression")]
        string this[object componentOrDocName, string setName, string propertyName] { 
            get;
            set;
        }

        
        /// <summary>
        /// SpecialName flags this method like a property accessor, so consumers that honour the
        /// flag can treat the get_Value and set_Value pair as an indexed property named Value. The
        /// setter takes the getter's parameters plus a trailing Value argument. Keep both parameter
        /// lists in step, or the pair no longer matches.
        /// </summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        object get_Value(string setName, string propertyName);
        
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_Value(string setName, string propertyName, object Value);
        
        /// <summary>
        /// Same accessor pair as the two-key Value, with a leading document or component argument.
        /// It is typed object, so the shown contract does not restrict it to a name string.
        /// </summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        object get_Value(object componentOrDocName, string setName, string propertyName);
        
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_Value(object componentOrDocName, string setName, string propertyName, object Value);
        
        /// <summary>
        /// ValueInDoc takes the document as a string, while ValueInCompo and ValueInComponent take
        /// the component as object. Keep each getter's key types identical to those of its setter.
        /// </summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        object get_ValueInDoc(string docName, string setName, string propertyName);
        
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_ValueInDoc(string docName, string setName, string propertyName, object Value);
        
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        object get_ValueInCompo(object compoName, string setName, string propertyName);
        
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_ValueInCompo(object compoName, string setName, string propertyName, object Value);
        /// <summary>
        ///Gets or sets a named property of a component.
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        object get_ValueInComponent(object compoName, string setName, string propName);
        /// <summary>
        ///Gets or sets a named property of a component.
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_ValueInComponent(object compoName, string setName, string propName, object Value);
        
        /// <summary>
        /// InstanceValue and InstanceExpression take only a property name, with no property set
        /// name, unlike the Value accessors.
        /// </summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        object get_InstanceValue(object componentName, string propertyName);
        
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_InstanceValue(object componentName, string propertyName, object Value);
        
        /// <summary>
        /// This returns the expression as a string, while InstanceValue returns an object. The two
        /// are separate accessor pairs over the same property name.
        /// </summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        string get_InstanceExpression(object componentName, string propertyName);
        
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_InstanceExpression(object componentName, string propertyName, string Value);
        
        /// <summary>
        /// This is a getter with no setter, so it surfaces as a read-only indexed
        /// CustomPropertyExists. The overload with componentName must keep the same result type.
        /// </summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        bool get_CustomPropertyExists(string propertyName);
        
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        bool get_CustomPropertyExists(object componentName, string propertyName);
        
        /// <summary>
        /// The result is a System.TypeCode, which reports the stored kind of a custom property
        /// without returning its value.
        /// </summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        System.TypeCode get_CustomPropertyType(string propertyName);
        
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        System.TypeCode get_CustomPropertyType(object componentName, string propertyName);
        /// <summary>
        ///The material of the current document or component.
        ///</summary>
        string Material {
            get;
            set;
        }
        /// <summary>
        ///The material of a document or component.
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        string get_Material(object componentOrDocName);
        /// <summary>
        ///The material of a document or component.
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_Material(object componentOrDocName, string Value);
        /// <summary>
        ///The part color of the current document or component.
        ///</summary>
        string PartColor {
            get;
            set;
        }
        /// <summary>
        ///The material of the passed document.
        ///example:
        ///iProperties.MaterialOfDoc("MyPart")
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        string get_MaterialOfDoc(string docName);
        /// <summary>
        ///The material of the passed document.
        ///example:
        ///iProperties.MaterialOfDoc("MyPart")
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_MaterialOfDoc(string docName, string Value);
        /// <summary>
        ///The material of the passed component.
        ///example:
        ///iProperties.MaterialOfCompo("MyComponentName")
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        string get_MaterialOfCompo(object compoName);
        /// <summary>
        ///The material of the passed component.
        ///example:
        ///iProperties.MaterialOfCompo("MyComponentName")
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_MaterialOfCompo(object compoName, string Value);
        /// <summary>
        ///Gets or sets the material of a component.
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        string get_MaterialOfComponent(object compoName);
        /// <summary>
        ///Gets or sets the material of a component.
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_MaterialOfComponent(object compoName, string Value);
        /// <summary>
        ///All available materials in current document.
        ///</summary>
        IEnumerable Materials {
            // The non-generic IEnumerable yields each material as object, so callers must cast
            // every element themselves.
            get;
        }
        /// <summary>
        ///The mass of the current document or component.
        ///</summary>
        double Mass {
            get;
            set;
        }
        /// <summary>
        ///The mass of the passed document or component.
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        double get_Mass(object componentOrDocName);
        /// <summary>
        ///The mass of the passed document or component.
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_Mass(object componentOrDocName, double Value);
        /// <summary>
        ///The volume of the current document or component.
        ///</summary>
        double Volume {
            get;
            set;
        }
        /// <summary>
        ///The volume of the passed document or component.
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        double get_Volume(object componentOrDocName);
        /// <summary>
        ///The volume of the passed document or component.
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_Volume(object componentOrDocName, double Value);
        /// <summary>
        ///The center of gravity of the current document or component. Return
        ///value is an Inventor.Point type with x,y,z coordinates
        ///</summary>
        Point CenterOfGravity {
            // Read-only and typed as Inventor.Point. Unlike Mass and Volume, there is no setter
            // for this value.
            get;
        }
        /// <summary>
        ///The center of gravity of the passed document or component.
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        Point get_CenterOfGravity(object componentOrDocName);
        /// <summary>
        ///The area of the current document or component.
        ///</summary>
        double Area {
            // Area is read-only here and in get_Area, while Mass and Volume also expose setters.
            get;
        }
        /// <summary>
        ///The area of the passed document or component.
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        double get_Area(object componentOrDocName);
        /// <summary>
        ///The mass of the passed document.
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        double get_MassOfDoc(string docName);
        /// <summary>
        ///The mass of the passed document.
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_MassOfDoc(string docName, double Value);
        /// <summary>
        ///The volume of the passed document.
        ///example:
        ///iProperties.VolumeOfDoc("MyAssembly")
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        double get_VolumeOfDoc(string docName);
        /// <summary>
        ///The volume of the passed document.
        ///example:
        ///iProperties.VolumeOfDoc("MyAssembly")
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_VolumeOfDoc(string docName, double Value);
        /// <summary>
        ///The mass of the passed component.
        ///example:
        ///iProperties.MassOfCompo("Component1:1")
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        double get_MassOfCompo(object compoName);
        /// <summary>
        ///The mass of the passed component.
        ///example:
        ///iProperties.MassOfCompo("Component1:1")
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_MassOfCompo(object compoName, double Value);
        /// <summary>
        ///Gets or sets the mass of a component.
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        double get_MassOfComponent(object compoName);
        /// <summary>
        ///Gets or sets the mass of a component.
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_MassOfComponent(object compoName, double Value);
        /// <summary>
        ///The volume of the passed component.
        ///example:
        ///iProperties.VolumeOfCompo("Component1:1")
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        double get_VolumeOfCompo(object compoName);
        /// <summary>
        ///The volume of the passed component.
        ///example:
        ///iProperties.VolumeOfCompo("Component1:1")
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_VolumeOfCompo(object compoName, double Value);
        /// <summary>
        ///The volume of the passed component.
        ///example:
        ///iProperties.VolumeOfComponent("Component1:1")
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        double get_VolumeOfComponent(object compoName);
        /// <summary>
        ///The volume of the passed component.
        ///example:
        ///iProperties.VolumeOfComponent("Component1:1")
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        void set_VolumeOfComponent(object compoName, double Value);
        /// <summary>
        ///The center of gravity of the passed component.
        ///example:
        ///iProperties.CenterOfGravityOfComponent("Component1:1")
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        Point get_CenterOfGravityOfComponent(object compoName);
        /// <summary>
        ///The area of the passed component.
        ///</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        double get_AreaOfComponent(object compoName);
        /// <summary>
        ///Use English style names.
        ///</summary>
        bool StylesInEnglish {
            // This flag is read-write, and it affects how style names are presented to rules
            // through this interface.
            get;
            set;
        }
        /// <summary>
        /// This property is write-only, so callers can assign the scope but never read it back.
        /// Adding a getter changes the contract for every implementer.
        /// </summary>
        Inventor.MemberEditScopeEnum MemberEditScope {
            set;
        }
    }

    /// <summary>
    ///Represents the delegate for the input radio box command hook.</summary>

    public delegate bool InputRadioBoxHookDelegate(string prompt, string button1Label, string button2Label, bool chooseButton1, string title);
    
    /// <summary>
    ///Represents the delegate for the input list box command hook.</summary>

    public delegate object InputListBoxHookDelegate(string prompt, IEnumerable listItems, object defaultValue, string title, string listName, int height, int width);

    /// <summary>
    ///Xml save option.</summary>

    public enum XmlSaveOption
    {
        
        /// <summary>
        ///Do not save to XML.</summary>
        None,
        
        /// <summary>
        ///Save the keys only.</summary>
        KeysOnly,
        
        /// <summary>
        ///Save to XML.</summary>
        All,

        /// <summary>
        ///The names that callers use for the same options.</summary>
        NoParameters = None,
        KeyParameters = KeysOnly,
        AllParameters = All,
        kAll = All,
        ParametersWithValue = All,
        ParametersWithValueInRules = KeysOnly,
    }

    /// <summary>
    ///Position of the sheet origin.</summary>

    public enum SheetCorner
    {
        /// <summary>
        /// Automatic is declared first, so it has the underlying value 0 and is what an unassigned
        /// SheetCorner holds. Reordering the members changes every underlying value.
        /// </summary>
        Automatic,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    }

    /// <summary>
    ///View camera options.</summary>

    public enum ViewCameraOption
    {
        
        /// <summary>
        ///No camera change.</summary>
        None,
        
        /// <summary>
        /// SetExtents, FitExtents and NoChangeExtents follow None in declaration order and take the
        /// values 1, 2 and 3.
        /// </summary>
        SetExtents,
        
        FitExtents,
        
        NoChangeExtents,
    }

    /// <summary>
    ///Logging levels.</summary>

    public enum LogLevel
    {
        
        /// <summary>
        /// The levels take the values 0 through 6 in declaration order, from None up to Fatal. Any
        /// comparison of a message level against the threshold depends on this order, so new levels
        /// must be placed by severity, not simply appended.
        /// </summary>
        None,
        
        Trace,
        
        Debug,
        
        Info,
        
        Warn,
        
        Error,
        
        Fatal,

        /// <summary>
        ///The name that callers use for None.</summary>
        Off = None,
    }

    /// <summary>
    /// The Log method's args parameter defaults to null, so a call with only a level and a message
    /// is valid. Level and RuleEntryExitMessageLevel share the LogLevel scale.
    /// </summary>
    public interface LogControl
    {
        
        /// <summary>
        ///Options to delete the log file when iLogic exits.</summary>
        bool AutoDelete { get; set; }
        
        /// <summary>
        ///The logging threshold.</summary>
        LogLevel Level { get; set; }
        
        /// <summary>
        ///Folder location where the log file should be created.</summary>
        string Folder { get; set; }
        
        /// <summary>
        ///(Read Only) The currently used log file including folder path.</summary>
        string FullFileName { get; }
        
        /// <summary>
        ///Setting the log level to use for logging iRule start, stop and execution time.</summary>
        LogLevel RuleEntryExitMessageLevel { get; set; }
        
        /// <summary>
        ///Batch update mode.</summary>
        bool BatchUpdateMode { get; set; }
        
        /// <summary>
        ///Save the current log into a new log file. This must be specified by
        ///a full file name.</summary>
        void SaveLogAs(string path);
        
        /// <summary>
        ///Log a message at the given level.</summary>
        void Log(LogLevel messageLevel, string message, object[] args = null);
    }

    /// <summary>
    /// Entities are reached by a string name, and the same name set also appears as an
    /// Inventor.NameValueMap.
    /// </summary>
    public interface NamedEntities
    {

        /// <summary>
        /// The map type is Inventor.NameValueMap, not a .NET dictionary.
        /// </summary>
        Inventor.NameValueMap Entities { get; }

        bool NameExists(string name);

        /// <summary>
        /// FindEntity and TryGetEntity have the same signature and are told apart only by name.
        /// Keep both, because callers choose between them.
        /// </summary>
        object FindEntity(string name);

        object TryGetEntity(string name);

        string GetName(object entity);

        /// <summary>
        /// Naming works in both directions: GetName maps an entity to its name, and SetName and
        /// DeleteName change it. NameExists tests only the name side.
        /// </summary>
        void SetName(object entity, string name);

        void DeleteName(object entity);
    }

    /// <summary>
    /// Both members are read-only, so a rule parameter cannot be renamed or have its read-only
    /// state changed through this interface.
    /// </summary>
    public interface ParameterInRule
    {
        
        /// <summary>
        ///The read-only name of a rule parameter, for example, "width."</summary>
        string Name { get; }
        
        /// <summary>
        ///The read-only setting of whether the parameter is read-only.</summary>
        bool IsReadOnly { get; }
    }

    /// <summary>
    /// Count and Parameters describe the same collection. ParametersAreAvailable lets a caller
    /// check availability before enumerating.
    /// </summary>
    public interface ParametersInRule
    {
        
        /// <summary>
        ///Returns true if rule parameters are available.</summary>
        bool ParametersAreAvailable { get; }
        
        /// <summary>
        ///The amount of parameters within the collection.</summary>
        int Count { get; }
        
        /// <summary>
        ///The collection of parameters.</summary>
        IEnumerable Parameters { get; }
    }

    /// <summary>
    ///Specifies whether rules run in the legacy order or in the browser order.</summary>

    public enum RuleRunningOrder
    {
        
        /// <summary>
        /// Legacy is declared first, so it has the value 0 and is the default for an unassigned
        /// RuleRunningOrder.
        /// </summary>
        Legacy,
        
        Browser,
    }

    /// <summary>
    /// A rule held in the document is checked through its iLogicRule object. An external rule is
    /// identified only by its name string.
    /// </summary>
    public interface RuleSecurityChecker
    {

        /// <summary>
        /// The result reports whether compilation is needed and lists issues as strings. An empty
        /// SecurityIssues list is still a valid result.
        /// </summary>
        RuleSecurityCheckerResult CheckRule(iLogicRule rule);

        RuleSecurityCheckerResult CheckExternalRule(string ruleName);
    }

    public interface RuleSecurityCheckerResult
    {

        /// <summary>
        /// CompileRequired is reported alongside the issue list, and the two are independent
        /// values.
        /// </summary>
        bool CompileRequired { get; }

        IList<string> SecurityIssues { get; }
    }

    /// <summary>
    ///Security modes.</summary>

    public enum iLogicSecurityMode
    {
        
        /// <summary>
        /// Standard has the value 0, so an unassigned iLogicSecurityMode holds Standard, not
        /// HighSecurity.
        /// </summary>
        Standard,
        
        HighSecurity,
    }

    /// <summary>
    /// Every member here except ClassifyAddReference is read-only. The mode and the trusted lists
    /// can be read but not changed through this interface.
    /// </summary>
    public interface iLogicSecurityOptions
    {
        
        /// <summary>
        ///Reflects the active security mode.</summary>
        iLogicSecurityMode SecurityMode { get; }

        /// <summary>
        ///Indicates if the security mode is set by policy.</summary>
        bool SecurityModeControlledByPolicy { get; }

        /// <summary>
        ///The number of trusted assembly folders.</summary>
        int TrustedAssemblyFolderCount { get; }

        /// <summary>
        ///Returns a collection of trusted assembly folders.</summary>
        IEnumerable TrustedAssemblyFolders { get; }

        /// <summary>
        ///The number of trusted publishers.</summary>
        int TrustedPublisherCount { get; }

        /// <summary>
        ///Returns a collection of trusted publishers.</summary>
        IEnumerable TrustedPublishers { get; }

        /// <summary>
        ///Classifies an assembly reference of a rule.</summary>
        DllReferenceClassification ClassifyAddReference(Document document, string addReference);
    }

    /// <summary>
    /// EditorBrowsableState.Never hides the type from editor completion lists, but it stays public
    /// and callable.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum RuleSourceType
    {
        
        /// <summary>
        ///Inside rule text (not external).</summary>
        Main,
        
        /// <summary>
        ///External rule file.</summary>
        ExternalFile,
        
        /// <summary>
        ///Another VB rule.</summary>
        OtherVbRule,

        /// <summary>
        ///The names that the rule compiler uses for the same sources: the rule itself (None
        ///where no external source is named), an external source file, another VB rule.</summary>
        None = Main,
        Local = Main,
        ExternalSource = ExternalFile,
        ExternalRule = OtherVbRule,
    }

    /// <summary>
    /// Name, IsActive and Text are read-write. IsCodeblocks and ParametersInRule are read-only
    /// views derived from the rule.
    /// </summary>
    public interface iLogicRule
    {
        
        /// <summary>
        ///The name of the rule.</summary>
        string Name { get; set; }
        
        /// <summary>
        ///Reflects whether the rule is active or not.</summary>
        bool IsActive { get; set; }
        
        /// <summary>
        ///If true, then changes to parameters in this rule will cause rules with a dependency
        ///on this rule to fire immediately when this rule is run.</summary>
        bool FireDependentImmediately { get; set; }
        
        /// <summary>
        ///If true, the rule will run when triggered by a change of a parameter value
        ///associated with the rule. If false, the rule will not run when there is a change
        ///of a parameter value associated with the rule.</summary>
        bool AutomaticOnParamChange { get; set; }
        
        /// <summary>
        ///If true, no dialog will be shown during the rule execution.</summary>
        bool SilentOperation { get; set; }
        
        /// <summary>
        ///A read-only setting of whether the rule text has codeblocks.</summary>
        bool IsCodeblocks { get; }
        
        /// <summary>
        ///The text of the rule</summary>
        string Text { get; set; }
        
        /// <summary>
        ///The collection of rule parameters.</summary>
        ParametersInRule ParametersInRule { get; }
    }

    /// <summary>
    ///Document events that can trigger rules.</summary>

    public enum TriggerEvent
    {
        
        /// <summary>
        ///Triggers an iLogic rule after opening a document.</summary>
        AfterDocumentOpen = 1,
        
        /// <summary>
        ///Triggers an iLogic rule before document close.</summary>
        BeforeDocumentClose = 2,
        
        /// <summary>
        ///Triggers an iLogic rule before document save.</summary>
        BeforeDocumentSave = 4,
        
        /// <summary>
        ///Triggers an iLogic rule after document save.</summary>
        AfterDocumentSave = 5,
        
        /// <summary>
        ///Triggers an iLogic rule after a change of any model parameter.</summary>
        AfterAnyModelParameterChange = 7,
        
        /// <summary>
        ///Triggers an iLogic rule after changing the part geometry.</summary>
        AfterPartGeometryChange = 9,
        
        /// <summary>
        ///Triggers an iLogic rule after changing a material.</summary>
        AfterMaterialChange = 11,
        
        /// <summary>
        ///Triggers an iLogic rule after changing an iProperty</summary>
        AfterAnyiPropertyChange = 13,
        
        /// <summary>
        ///Triggers an iLogic rule after a drawing view update.</summary>
        AfterDrawingViewUpdate = 15,
        
        /// <summary>
        ///Triggers an iLogic rule after a change of the feature suppression state.</summary>
        AfterFeatureSuppressionChange = 17,
        
        /// <summary>
        ///Triggers an iLogic rule after a change of the component suppression state.</summary>
        AfterComponentSuppressionChange = 19,
        
        /// <summary>
        ///Triggers an iLogic rule after a component replace.</summary>
        AfterComponentReplace = 21,
        
        /// <summary>
        ///Triggers an iLogic rule after a creation of a new document.</summary>
        AfterDocumentNew = 23,
        
        /// <summary>
        ///Triggers an iLogic rule after activating model state.</summary>
        AfterModelStateActivated = 25,
        
        /// <summary>
        ///Triggers an iLogic rule after a change of any user parameter.</summary>
        AfterAnyUserParameterChange = 27,
        
        /// <summary>
        ///Triggers an iLogic rule before vault check in.</summary>
        BeforeVaultCheckIn = 28,
    }

    /// <summary>
    /// A triggered rule is identified by its name together with the IsExternal flag. The same name
    /// can therefore refer to either a document rule or an external rule.
    /// </summary>
    public interface TriggeredRule
    {
        
        /// <summary>
        ///Read-only name of the iRule triggered, for example, "MyTest".</summary>
        string RuleName { get; }
        
        /// <summary>
        ///Whether the iRule is external or not.</summary>
        bool IsExternal { get; }
    }

    /// <summary>
    /// The indexer is keyed by TriggerEvent, and a whole RulesOnOneTrigger list can be assigned to
    /// it. RemoveRulesForTrigger returns a bool result.
    /// </summary>
    public interface RulesOnAllTriggers
    {
        
        /// <summary>
        ///The rules bound to a trigger.</summary>
        RulesOnOneTrigger this[TriggerEvent triggerEvent] { get; set; }
        
        /// <summary>
        ///Test whether a rule exists for a trigger.</summary>
        bool HasRulesForTrigger(TriggerEvent triggerEvent);
        
        /// <summary>
        ///Returns flag indicating if any event contains one or more rules to run.</summary>
        bool HasAnyRules { get; }
        
        /// <summary>
        ///Removes all rules for a trigger.</summary>
        bool RemoveRulesForTrigger(TriggerEvent triggerEvent);
    }

    /// <summary>
    /// The list keeps order and allows duplicates: Add appends, Insert places a rule at an index,
    /// and RemoveDuplicates exists to thin them out. RemoveAll returns an int count, while
    /// RemoveDuplicates reports only a bool.
    /// </summary>
    public interface RulesOnOneTrigger
    {
        
        /// <summary>
        ///Trigger event that has rules to run</summary>
        TriggerEvent TriggerEvent { get; }
        
        /// <summary>
        ///Count of rules for the trigger event.</summary>
        int Count { get; }
        
        /// <summary>
        ///Indexer to rules for the trigger event.</summary>
        TriggeredRule this[int index] { get; set; }
        
        /// <summary>
        ///Add a rule to be triggered.</summary>
        void Add(TriggeredRule triggeredRule);
        
        /// <summary>
        ///Insert a rule to be triggered.</summary>
        void Insert(int index, TriggeredRule triggeredRule);
        
        /// <summary>
        ///Erase duplicate rules.</summary>
        bool RemoveDuplicates();
        
        /// <summary>
        ///Remove the rule at the given index.</summary>
        void RemoveAt(int index);
        
        /// <summary>
        ///Remove all entries of the given rule.</summary>
        int RemoveAll(TriggeredRule triggeredRule);
        
        /// <summary>
        ///Return true if the rule is in the list.</summary>
        bool Contains(TriggeredRule triggeredRule);
        
        /// <summary>
        ///Replace all triggered rules.</summary>
        void ReplaceAll(TriggeredRule[] triggeredRules);
    }

    /// <summary>
    /// ExternalRuleDirectories is assigned as a whole string array, so changing one folder means
    /// setting the full array.
    /// </summary>
    public interface iLogicFileOptions
    {
        
        /// <summary>
        ///Specifies the folder for add-in assemblies.</summary>
        string AddinDirectory { get; set; }
        
        /// <summary>
        ///Specifies the folders for libraries of iLogic external rules.</summary>
        string[] ExternalRuleDirectories { get; set; }
    }

    /// <summary>
    /// The interface and each of its members are hidden from editor completion, yet they remain
    /// public. Value is read-only, while Name, Comment, MultiValues and IsKey are writable.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface iLogicParameter
    {
        
        /// <summary>
        ///Read-write. The name of the parameter.</summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        string Name { get; set; }
        
        /// <summary>
        ///Read-only. True if a parameter of type boolean.</summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        bool IsBoolean { get; }
        
        /// <summary>
        ///Read-only. The parameter value.</summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        object Value { get; }
        
        /// <summary>
        ///Read-write. The parameter comment.</summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        string Comment { get; set; }

        /// <summary>
        ///Read-write. The list of values of the parameter.
        ///</summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        string[] MultiValues { get; set; }

        /// <summary>
        ///Read-write. True if the parameter is a key parameter.
        ///</summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        bool IsKey { get; set; }
    }
}
