/*
 * Two abstract import preference classes, with the second inheriting from the first. The base
 * holds a user-scoped default part colour and the combine-bodies flag. The colour is stored once
 * as a System.Drawing.Color and exposed to the option mapping through three hidden float
 * properties; these carry the R, G and B keys that SetNamedOptions reads.
 * CadFileFormatImportPreferencesWithNonParasolidOptions adds surface, suppressed-entity,
 * attribute, supplemental-geometry and assembly-expansion settings. Each property reads and writes
 * the settings indexer under its own property name and casts the stored object back to its
 * declared type.
 */
using System;
using System.ComponentModel;
using Selmevex.Core.Framework.Preferences;
using Selmevex.Core.Framework.Utility;
using Selmevex.Core.Framework.Utility.Math;

namespace Selmevex.Core.Component.Cad.Implementation.Formats
{
    /// <summary>
    /// Group name for the base class's settings; the derived class declares its own group.
    /// </summary>
    [global::System.Configuration.SettingsGroupName("CadFileFormatImportPreferences")]
    public abstract class CadFileFormatImportPreferences : CoreApplicationSettings
    {
        #region Import Category (alphabetical order)
        protected const string CategoryNameImport        = "Import Preferences";

        /// <summary>
        /// Carries no PreferenceKey, so the preference mapping reaches this colour only through the
        /// three component properties below, while it stays listed under the Import category.
        /// </summary>
        [Category(CategoryNameImport)]
        [DisplayName("Default Part Color")]
        [Description("This color will be used for parts that do not have a color specified.")]
        [global::System.Configuration.DefaultSettingValueAttribute("-6710862")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Drawing.Color ImportDefaultPartColor {
            get {
                return ((global::System.Drawing.Color)(this["ImportDefaultPartColor"]));
            }
            set {
                this["ImportDefaultPartColor"] = value;
            }
        }

        /// <summary>
        /// Hidden from property browsing. The getter converts the stored colour to Color4f on every
        /// read and returns one channel.
        /// </summary>
        [PreferenceKey("Selmevex.Core.CadAdapter.Import.DefaultPartColor.R")]
        [Browsable(false)]
        public float ImportDefaultPartColor_3D_R
        {
            get { return new Selmevex.Core.Framework.Utility.Math.Color4f(ImportDefaultPartColor).R; }
            // Rebuilds the colour from the new red value plus the current green and blue, which
            // are read back through their getters from the stored colour. Setting R, G and B in
            // turn therefore keeps each earlier change.
            set {  ImportDefaultPartColor = new Selmevex.Core.Framework.Utility.Math.Color4f(value,ImportDefaultPartColor_3D_G, ImportDefaultPartColor_3D_B).ToDotNet; }
        }
        [PreferenceKey("Selmevex.Core.CadAdapter.Import.DefaultPartColor.G")]
        [Browsable(false)]
        public float ImportDefaultPartColor_3D_G
        {
            get { return new Selmevex.Core.Framework.Utility.Math.Color4f(ImportDefaultPartColor).G; }
            // Same rebuild as the red setter, with green replaced.
            set { ImportDefaultPartColor = new Selmevex.Core.Framework.Utility.Math.Color4f(ImportDefaultPartColor_3D_R, value, ImportDefaultPartColor_3D_B).ToDotNet; }
        }
        [PreferenceKey("Selmevex.Core.CadAdapter.Import.DefaultPartColor.B")]
        [Browsable(false)]
        public float ImportDefaultPartColor_3D_B
        {
            get { return new Selmevex.Core.Framework.Utility.Math.Color4f(ImportDefaultPartColor).B; }
            set { ImportDefaultPartColor = new Selmevex.Core.Framework.Utility.Math.Color4f(ImportDefaultPartColor_3D_R, ImportDefaultPartColor_3D_G, value).ToDotNet; }
        }

        /// <summary>
        /// Its key matches the one SetNamedOptions reads into ImportOptions.CombineDisjointBodies.
        /// </summary>
        [PreferenceKey("Selmevex.Core.CadAdapter.Import.CombineDisjointBodies")]
        [Category(CategoryNameImport)]
        [DisplayName("Combine Disjoint Bodies")]
        [Description("Multiple Brep parts that share the same name may be combined into a single Brep part.")]
        [global::System.Configuration.DefaultSettingValueAttribute("false")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool ImportCombineDisjointBodies
        {
            get
            {
                return ((bool)(this["ImportCombineDisjointBodies"]));
            }
            set
            {
                this["ImportCombineDisjointBodies"] = value;
            }
        }

        #endregion
    }

    /// <summary>
    /// Inherits the colour and combine-bodies preferences and adds six more settings, each under
    /// its own settings group name.
    /// </summary>
    [global::System.Configuration.SettingsGroupName("CadFileFormatImportPreferencesWithNonParasolidOptions")]
    public abstract class CadFileFormatImportPreferencesWithNonParasolidOptions : CadFileFormatImportPreferences
    {
        #region Import Category (alphabetical order)
        [PreferenceKey("Selmevex.Core.CadAdapter.Import.IgnoreSurfaces")]
        [Category(CategoryNameImport)]
        [DisplayName("Ignore Surfaces")]
        [Description("Some files may contain unwanted surfaces.")]
        [global::System.Configuration.DefaultSettingValueAttribute("false")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool ImportIgnoreSurfaces
        {
            get
            {
                return ((bool)(this["ImportIgnoreSurfaces"]));
            }
            set
            {
                this["ImportIgnoreSurfaces"] = value;
            }
        }

        /// <summary>
        /// Unlike the other flags here, this one defaults to true, so suppressed entities are
        /// ignored unless the user turns the setting off.
        /// </summary>
        [PreferenceKey("Selmevex.Core.CadAdapter.Import.IgnoreSuppressedEntities")]
        [Category(CategoryNameImport)]
        [DisplayName("Ignore Suppressed Entities")]
        [Description("Some files may contain suppressed entities that are not required.")]
        [global::System.Configuration.DefaultSettingValueAttribute("true")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool ImportIgnoreSuppressedEntities
        {
            get
            {
                return ((bool)(this["ImportIgnoreSuppressedEntities"]));
            }
            set
            {
                this["ImportIgnoreSuppressedEntities"] = value;
            }
        }

        /// <summary>
        /// The key is the scope key that SetNamedOptions parses with Enum.Parse, not the
        /// IgnoreAttributes flag, so this value overrides that flag when both reach the options.
        /// </summary>
        [PreferenceKey("Selmevex.Core.CadAdapter.Import.AttributesScope")]
        [Category(CategoryNameImport)]
        [DisplayName("Import Attributes")]
        [Description("Specifies whether to import attributes data from top level component or all components or none.")]
        [global::System.Configuration.DefaultSettingValueAttribute("All")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public EScope AttributeImportScope
        {
            get
            {
                // Direct unboxing cast, so the stored value must already be an EScope.
                return ((EScope)(this["AttributeImportScope"]));
            }
            set
            {
                this["AttributeImportScope"] = value;
            }
        }

        [PreferenceKey("Selmevex.Core.CadAdapter.Import.PreserveImportedAttributeNames")]
        [Category(CategoryNameImport)]
        [DisplayName("Preserve Top-Level Attribute Names")]
        [Description("Enable this option to preserve the names of imported top-level attributes if child components " +
                     "contain attributes of the same name and a different attribute type. " +
                     "In an assembly, components may have attributes that share the same name but may " +
                     "have different data types due to attribute schema changes over the lifecycle of a product where an attribute data type may be changed from (for example) Float to String. " +
                     "This option is disabled by default.")]
        [global::System.Configuration.DefaultSettingValueAttribute("false")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool PreserveImportedAttributeNames
        {
            get
            {
                return ((bool)(this["PreserveImportedAttributeNames"]));
            }
            set
            {
                this["PreserveImportedAttributeNames"] = value;
            }
        }

        /// <summary>
        /// Defaults to TopLevel, while attributes default to All. Its key is the one that overrides
        /// the IgnoreConstructions flag in SetNamedOptions.
        /// </summary>
        [PreferenceKey("Selmevex.Core.CadAdapter.Import.SupplementalGeometryScope")]
        [Category(CategoryNameImport)]
        [DisplayName("Import Supplemental Geometry")]
        [Description("Specifies whether to import supplemental geometry data (e.g. datum planes, coord systems) from top level component or all components or none.")]
        [global::System.Configuration.DefaultSettingValueAttribute("TopLevel")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public EScope SupplementalGeometryImportScope
        {
            get
            {
                return ((EScope)(this["SupplementalGeometryImportScope"]));
            }
            set
            {
                this["SupplementalGeometryImportScope"] = value;
            }
        }

        /// <summary>
        /// Its key matches the ExpandAssembliesToTree option that SetNamedOptions copies into
        /// ImportOptions.
        /// </summary>
        [PreferenceKey("Selmevex.Core.CadAdapter.Import.ExpandAssembliesToTree")]
        [Category(CategoryNameImport)]
        [DisplayName("Expand multiply-instanced assemblies")]
        [Description("Multiply-instanced assemblies may be expanded into singly-instanced copies to ease some restructuring operations.")]
        [global::System.Configuration.DefaultSettingValueAttribute("false")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool ExpandAssembliesToTree
        {
            get
            {
                return ((bool)(this["ExpandAssembliesToTree"]));
            }
            set
            {
                this["ExpandAssembliesToTree"] = value;
            }
        }
        #endregion
    }
} // End of namespace
