/*
 * Collects the names a rule editor can offer for one CAD document. These include parameters with
 * type codes and categories, custom properties, features, components, materials, appearances,
 * rules, forms, named entities, patterns, constraints, joints, sheet metal styles and model
 * states. NamesListGetter holds the document, reads it afresh on every call and returns plain
 * lists. The small classes at the end are the item shapes those lists carry. Several queries
 * return an empty list for document types they do not cover.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;
using iLogic;
using iLogic.RuleStorage;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.Core.UiBuilderStorage;
using Autodesk.iLogic.UiBuilderCore.Storage;
using Autodesk.iLogic.Runtime;

namespace Autodesk.iLogic.Codeblocks.Client
{
    /// <summary>
    /// Nothing is cached, so two calls on the same instance each query the document and can differ
    /// if it changed in between.
    /// </summary>
    internal class NamesListGetter
    {
        /// <summary>
        /// The document every query reads.
        /// </summary>
        private Document _doc;

        internal NamesListGetter(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// Lists every parameter the helper returns for the document, each with a type code from
        /// its units and no categories.
        /// </summary>
        internal List<ParameterWithType> GetParameters()
        {
            List<ParameterWithType> paramList = new List<ParameterWithType>();
            Parameters parameters = CadDocUtil.DocGetParams(_doc);
            foreach (Parameter param in parameters)
            {
                string typeCode = GetParameterType(param);
                paramList.Add(new ParameterWithType(param.Name, typeCode));
            }
            return paramList;
        }

        /// <summary>
        /// Builds ParameterExtended items in a fixed order: model, user, sheet metal parameters for
        /// part documents, reference, finish, then Excel table and derived table parameters. With
        /// forWrite true, the reference, Excel and derived groups are left out. A null parameter
        /// collection gives an empty list.
        /// </summary>
        internal List<ParameterWithType> GetParametersExtended(bool forWrite)
        {
            List<ParameterWithType> paramList = new List<ParameterWithType>();

            // The local functions share paramList, so every add path goes through the same type
            // and category computation.
            ParameterExtended CreateParameterExtended(Parameter paramX)
            {
                string typeCode = GetParameterType(paramX);
                var categories = GetParameterCategories(paramX);
                return new ParameterExtended(paramX.Name, typeCode, categories);
            }
            void AddParameter(Parameter paramX)
            {
                ParameterExtended paramExtended = CreateParameterExtended(paramX);
                paramList.Add(paramExtended);
            }
            void AddParameters(ICollection<Parameter> parameters)
            {
                foreach (Parameter param in parameters)
                {
                    AddParameter(param);
                }
            }

            Parameters parameters = CadDocUtil.DocGetParams(_doc);
            if (parameters == null)
            {
                return paramList;
            }
            if (parameters.ModelParameters != null)
            {
                foreach (Parameter param in parameters.ModelParameters)
                {
                    AddParameter(param);
                }
            }
            foreach (Parameter param in parameters.UserParameters)
            {
                AddParameter(param);
            }
            // Only part documents are asked for sheet metal parameters; other types use an empty
            // list, so the count comparison below still works.
            ICollection<Parameter> derivedPartsParams = _doc.DocumentType == DocumentTypeEnum.kPartDocumentObject
                ? SheetMetalUtil.GetSheetMetalParameters(_doc)
                : new List<Parameter>();
            AddParameters(derivedPartsParams);
            // Reference parameters are added only when reading and only when they outnumber the
            // sheet metal parameters. For example, 5 reference and 3 sheet metal parameters gives
            // 5 > 3, so the helper is given both collections; 3 and 3 adds none.
            bool isDifferentReferenceParams = !forWrite
                && parameters.ReferenceParameters != null && parameters.ReferenceParameters.Count > derivedPartsParams.Count;
            if (isDifferentReferenceParams)
            {
                var referenceParams = SheetMetalUtil.GetReferenceParameters(parameters, derivedPartsParams);
                AddParameters(referenceParams);
            }
            if (parameters.FinishParameters != null)
            {
                foreach (Parameter param in parameters.FinishParameters)
                {
                    AddParameter(param);
                }
            }
            // Excel and derived table parameters are skipped when forWrite is true, and each table
            // collection is checked for null first.
            if (!forWrite)
            {
                ParameterTables excelParamTables = parameters.ParameterTables;
                if(excelParamTables != null)
                {
                    var excelParameters = ParamListUtil.GetExcelParameters(excelParamTables);
                    AddParameters(excelParameters);
                }
                DerivedParameterTables derivedParamTables = parameters.DerivedParameterTables;
                if( derivedParamTables != null)
                {
                    var derivedParameters = ParamListUtil.GetDerivedParameters(derivedParamTables);
                    AddParameters(derivedParameters);
                }
            }
            return paramList;
        }


        /// <summary>
        /// Maps units by exact, case-sensitive match: "Text" gives "text", "Boolean" gives
        /// "boolean", and any other units, for example "mm" or "deg", give "numeric".
        /// </summary>
        private string GetParameterType(Parameter paramX)
        {
            string typeCode;
            string units = paramX.Units;
            switch (units)
            {
                case "Text":
                    typeCode = "text";
                    break;
                case "Boolean":
                    typeCode = "boolean";
                    break;
                default:
                    typeCode = "numeric";
                    break;
            }
            return typeCode;
        }

        /// <summary>
        /// Returns at most three tags: Model or User from the parameter type, Key when IsKey is
        /// set, and Renamed when the name check reports a rename. Reference, table and other types
        /// add no type tag, and table parameters are never checked for renaming. A renamed user key
        /// parameter gives ["User", "Key", "Renamed"]; a table parameter gives at most ["Key"].
        /// </summary>
        private string[] GetParameterCategories(Parameter paramX)
        {
            var categories = new List<string>();
            var paramType = paramX.ParameterType;
            switch (paramType)
            {
                case ParameterTypeEnum.kModelParameter:
                    categories.Add("Model");
                    break;
                case ParameterTypeEnum.kUserParameter:
                    categories.Add("User");
                    break;
                case ParameterTypeEnum.kReferenceParameter:
                    break;
                case ParameterTypeEnum.kTableParameter:
                    break;
                default:
                    break;
            }
            if (paramX.IsKey)
                categories.Add("Key");
            if (paramType != ParameterTypeEnum.kTableParameter
                && ParameterUtil.IsParameterNameRenamed(paramX.Name))
                categories.Add("Renamed");
            // The collection expression copies the list into a new array.
            return [.. categories];
        }

        /// <summary>
        /// Reads the user-defined property set by its name and lists each property with a
        /// value-based type code; properties that get "Date" are left out.
        /// </summary>
        internal List<NameWithTypeCode> GetCustomProperties()
        {
            List<NameWithTypeCode> nameList = new List<NameWithTypeCode>();
            foreach (global::Inventor.Property prop in _doc.PropertySets["Inventor User Defined Properties"])
            {
                string typeCode = GetiPropertyType(prop);
                if(typeCode != "Date")
                    nameList.Add(new NameWithTypeCode(prop.Name, typeCode));
            }
            return nameList;
        }

        /// <summary>
        /// Decides by the runtime type of the value: string gives "String", double or int gives
        /// "Number", bool gives "Boolean" and DateTime gives "Date". A null value, or a float, also
        /// ends as "String".
        /// </summary>
        private string GetiPropertyType(global::Inventor.Property prop)
        {
            var propValue = prop.Value;
            if (propValue is string)
                return "String";
            if(propValue is double || propValue is int)
                return "Number";
            if(propValue is bool)
                return "Boolean";
            if(propValue is DateTime)
                return "Date"; // this one is not supported by UiBuilderCore at the moment
            return "String"; // default to String if the value is not one of the above
        }

        /// <summary>
        /// Part documents list their part features and assemblies their assembly-level features;
        /// every other document type yields an empty list.
        /// </summary>
        internal List<string> GetFeatureNames()
        {
            List<string> nameList = new List<string>();
            if (_doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
            {
                PartDocument partDoc = _doc as PartDocument;
                PartFeatures partFeatures = partDoc.ComponentDefinition.Features;
                foreach (PartFeature feature in partFeatures)
                {
                    nameList.Add(feature.Name);
                }
            }
            else if (_doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                var asmDoc = _doc as AssemblyDocument;
                var partFeatures = asmDoc.ComponentDefinition.Features;
                foreach (PartFeature feature in partFeatures)
                {
                    nameList.Add(feature.Name);
                }
            }
            return nameList;
        }

        /// <summary>
        /// Names from the assembly definition's Occurrences collection; non-assemblies give an
        /// empty list.
        /// </summary>
        internal List<string> GetComponentNames()
        {
            List<string> nameList = new List<string>();
            if (_doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                AssemblyDocument asmDoc = _doc as AssemblyDocument;
                ComponentOccurrences occurrences = asmDoc.ComponentDefinition.Occurrences;
                foreach (ComponentOccurrence occurrence in occurrences)
                {
                    nameList.Add(occurrence.Name);
                }
            }
            return nameList;
        }

        /// <summary>
        /// Materials come from CadPropertiesInRule.DocMaterials, and a null result gives an empty
        /// list.
        /// </summary>
        internal List<string> GetMaterialNames()
        {
            List<string> nameList = new List<string>();
            Materials materials = CadPropertiesInRule.DocMaterials(_doc);
            if(materials != null)
            {
                foreach (Material material in materials)
                {
                    nameList.Add(material.Name);
                }
            }
            return nameList;
        }

        /// <summary>
        /// For parts and assemblies, "As Material" is placed ahead of the render style names, so
        /// styles "Red" and "Steel" give ["As Material", "Red", "Steel"]. Other document types get
        /// an empty list without that entry.
        /// </summary>
        internal List<string> GetAppearanceNames()
        {
            List<string> nameList = new List<string>();
            if (_doc.DocumentType == DocumentTypeEnum.kPartDocumentObject || _doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                nameList.Add("As Material");
                RenderStyles renderStyles = _doc.RenderStyles;
                foreach (RenderStyle style in renderStyles)
                {
                    nameList.Add(style.Name);
                }
            }
            return nameList;
        }

        /// <summary>
        /// Rule names from DocumentRuleListUtil, copied into a new list.
        /// </summary>
        internal List<string> GetRuleNames()
        {
            return DocumentRuleListUtil.GetAllRuleNames(_doc).ToList();
        }

        /// <summary>
        /// Form names stored with the document through attribute storage.
        /// </summary>
        internal List<string> GetFormNames()
        {
            UiStorage iLogicFormStorage = new UiAttributeStorage(_doc);
            return iLogicFormStorage.FormNames.ToList();
        }

        /// <summary>
        /// Unlike the other queries, this one ignores _doc and reads form names from file storage
        /// tied to the application.
        /// </summary>
        internal List<string> GetGlobalFormNames()
        {
            UiStorage iLogicFormStorage = new UiFileStorage(iLogicAddInConnector.Application);
            return iLogicFormStorage.FormNames.ToList();
        }

        /// <summary>
        /// Pairs each named entity's name with a category from the value's Type, which is read
        /// through dynamic dispatch. Proxy work features are tagged "Named Entity", and plain work
        /// points, axes and planes get their own tag. Any other entity is still listed, with an
        /// empty category array.
        /// </summary>
        internal List<NamedEntityWithCategories> GetNamedEntityNames()
        {
            List<NamedEntityWithCategories> nameList = new List<NamedEntityWithCategories>();
            NamedEntitiesImplementation nameEntities = new NamedEntitiesImplementation(_doc);
            NameValueMap entities = nameEntities.Entities;
            // NameValueMap is indexed from 1 to Count inclusive, so the loop starts at 1.
            for (int i = 1; i <= entities.Count; i++)
            {
                string entityName = entities.Name[i];
                object value = entities[i];
                ObjectTypeEnum objectType = (ObjectTypeEnum)((dynamic)value).Type;
                List<string> categories = new List<string>();
                switch (objectType)
                {
                    case ObjectTypeEnum.kWorkPlaneProxyObject:
                    case ObjectTypeEnum.kWorkAxisProxyObject:
                    case ObjectTypeEnum.kWorkPointProxyObject:
                        categories.Add("Named Entity");
                        break;
                    case ObjectTypeEnum.kWorkPointObject:
                        categories.Add("Work Point");
                        break;
                    case ObjectTypeEnum.kWorkAxisObject:
                        categories.Add("Work Axis");
                        break;
                    case ObjectTypeEnum.kWorkPlaneObject:
                        categories.Add("Work Plane");
                        break;
                    default:
                        break;
                }
                nameList.Add(new NamedEntityWithCategories(entityName, categories.ToArray()));
            }
            return nameList;
        }


        /// <summary>
        /// Occurrence pattern names for assemblies; other document types give an empty list.
        /// </summary>
        internal List<string> GetComponentOccurrencePatternNames()
        {
            List<string> nameList = new List<string>();
            if (_doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                AssemblyDocument asmDoc = _doc as AssemblyDocument;
                OccurrencePatterns patterns = asmDoc.ComponentDefinition.OccurrencePatterns;
                foreach (OccurrencePattern pattern in patterns)
                {
                    nameList.Add(pattern.Name);
                }
            }
            return nameList;
        }

        /// <summary>
        /// Assembly constraint names; other document types give an empty list.
        /// </summary>
        internal List<string> GetConstraintNames()
        {
            List<string> nameList = new List<string>();
            if (_doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                AssemblyDocument asmDoc = _doc as AssemblyDocument;
                AssemblyConstraints constraints = asmDoc.ComponentDefinition.Constraints;
                foreach (AssemblyConstraint constraint in constraints)
                {
                    nameList.Add(constraint.Name);
                }
            }
            return nameList;
        }

        /// <summary>
        /// Assembly joint names; other document types give an empty list.
        /// </summary>
        internal List<string> GetJointNames()
        {
            List<string> nameList = new List<string>();
            if (_doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                AssemblyDocument asmDoc = _doc as AssemblyDocument;
                AssemblyJoints joints = asmDoc.ComponentDefinition.Joints;
                foreach (AssemblyJoint joint in joints)
                {
                    nameList.Add(joint.Name);
                }
            }
            return nameList;
        }

        /// <summary>
        /// Lists style names only for part documents whose SubType equals this fixed GUID string,
        /// and the cast to SheetMetalComponentDefinition below relies on that check. Any other
        /// document yields an empty list.
        /// </summary>
        internal List<string> GetSheetMetalRuleNames()
        {
            List<string> nameList = new List<string>();
            if (_doc.DocumentType == DocumentTypeEnum.kPartDocumentObject
                && _doc.SubType == "{9C464203-9BAE-11D3-8BAD-0060B0CE6BB4}")
            {
                PartDocument partDoc = _doc as PartDocument;
                ComponentDefinition compDef = partDoc.ComponentDefinition as ComponentDefinition;
                SheetMetalComponentDefinition smCompDef = compDef as SheetMetalComponentDefinition;
                SheetMetalStyles smStyles = smCompDef.SheetMetalStyles;
                foreach (SheetMetalStyle style in smStyles)
                {
                    nameList.Add(style.Name);
                }
            }
            return nameList;
        }

        /// <summary>
        /// Model states come from ModelStateUtils, and a null collection gives an empty list.
        /// </summary>
        internal List<string> GetModelStateNames()
        {
            List<string> nameList = new List<string>();
            ModelStates states = ModelStateUtils.GetModelStates(_doc);
            if (states != null)
            {
                foreach (ModelState state in states)
                {
                    nameList.Add(state.Name);
                }
            }
            return nameList;
        }
    }

    /// <summary>
    /// Item for GetParameters, serialized by OtherHostObject with Json.NET, which writes Name and
    /// TypeCode as the JSON keys.
    /// </summary>
    public class ParameterWithType
    {
        public string Name { get; set; }
        public string TypeCode { get; set; }

        public ParameterWithType(string name, string typeCode)
        {
            Name = name;
            TypeCode = typeCode;
        }
    }

    /// <summary>
    /// Adds Categories. Json.NET serializes each item by its runtime type, so these items keep
    /// Categories in the JSON even inside a List&lt;ParameterWithType&gt;.
    /// </summary>
    public class ParameterExtended : ParameterWithType
    {
        public string[] Categories { get; set; }

        public ParameterExtended(string name, string typeCode, string[] categories)
            : base(name, typeCode)
        {
            Categories = categories;
        }
    }

    /// <summary>
    /// Name and type code pair, used for custom properties and, in OtherHostObject, for Revit
    /// categories with the id as TypeCode.
    /// </summary>
    public class NameWithTypeCode
    {
        public string Name { get; set; }
        public string TypeCode { get; set; }
        public NameWithTypeCode(string name, string typeCode)
        {
            Name = name;
            TypeCode = typeCode;
        }
    }

    /// <summary>
    /// Named entity name with the tags chosen in GetNamedEntityNames; the array may be empty.
    /// </summary>
    public class NamedEntityWithCategories
    {
        public string Name { get; set; }
        public string[] Categories { get; set; }
        public NamedEntityWithCategories(string name, string[] categories)
        {
            Name = name;
            Categories = categories;
        }
    }
}
