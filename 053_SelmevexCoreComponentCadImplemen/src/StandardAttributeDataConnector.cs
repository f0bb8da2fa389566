/*
 * Declares the standard set of attributes that CAD objects expose, such as names, depth, child
 * counts, color, layer, counts, geometry size, GD&T values, view counts, document page data and
 * line font, and wires each one to the object types it applies to. Each wiring hands the base
 * connector delegates for reading, writing, reverting, listing choices and validating. Reads go
 * straight to the CAD model, the transformer recipe looked up by action id, or the connector's own
 * field. Writes either change the model and then refresh the renderer outside server mode, or only
 * store a value in the base class cache. Some wirings are added only when the QIP flag or certain
 * environment variables are set.
 */
using Selmevex.Core.Framework;
using Selmevex.Core.Framework.CommandSets;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.DynamicObjectModel;
using Selmevex.Core.Framework.Factory;
using Selmevex.Core.Framework.Logging.Documents;
using Selmevex.Core.Framework.Primitives;
using Selmevex.Core.Framework.Utility;
using Selmevex.Core.Framework.Utility.Math;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Selmevex.Core.Component.Cad.Implementation.AttributeDataConnectors.Properties;
using Selmevex.Core.Component.Cad.Implementation.Toolkits;
using Selmevex.Core.Component.Render.Implementation.Toolkits;

namespace Selmevex.Core.Component.Cad.Implementation.AttributeDataConnectors
{
    /// <summary>
    /// Every attribute is registered in the constructor, so an attribute that is declared but never
    /// passed to AddSupportedAttribute is not exposed. Every getter and setter receives the dynamic
    /// object and casts it to the CAD interface it needs.
    /// </summary>
    public class StandardAttributeDataConnector : AttributeDataConnector
    {
        /// <summary>
        /// Backs the project description attribute on workspaces. The value is held on this
        /// connector instance, not on any CAD object, so it lasts only as long as the connector.
        /// </summary>
        private string projectDescription;
        /// <summary>
        /// Used only by GetSourceImport to strip matching text from an import description. When it
        /// is null, the description is returned unchanged.
        /// </summary>
        private readonly Regex proEngineerVersionRegex;
        /// <summary>
        /// Holds the default Color, whose alpha is 0. SetColorValue stores it as the original color
        /// of an occurrence that had no override, and IsNullColor recognizes it again on revert.
        /// </summary>
        private readonly Color nullColor;
        /// <summary>
        /// Builds the object-type sets, declares the attribute types, and registers each attribute
        /// with its delegates. Registration happens in the order written, and the conditional
        /// blocks depend on settings read once, at construction time.
        /// </summary>
        public StandardAttributeDataConnector(AttributeDataConnectorModel dataModel)
            : base(KnownDataConnectorIds.Standard, dataModel)
        {
            // What each collection contains decides where an attribute applies, not its name.
            // AllInstances, for example, holds only the occurrence type, and AllPartsAndAssemblies
            // holds only the component type.
            CoreDynamicObjectTypeCollection AllWorkspaces = new CoreDynamicObjectTypeCollection
            {
                StandardDynamicObjectTypes.WorkspaceType
            };

            CoreDynamicObjectTypeCollection AllPartsAndInstances = new CoreDynamicObjectTypeCollection
            {
                StandardDynamicObjectTypes.InstanceType,
                StandardDynamicObjectTypes.ComponentType
            };

            CoreDynamicObjectTypeCollection AllInstances = new CoreDynamicObjectTypeCollection
            {
                StandardDynamicObjectTypes.OccurrenceType
            };

            CoreDynamicObjectTypeCollection AllOccurrences = new CoreDynamicObjectTypeCollection
            {
                StandardDynamicObjectTypes.OccurrenceType,
                StandardDynamicObjectTypes.InstanceType,
                StandardDynamicObjectTypes.GdtType,
                StandardDynamicObjectTypes.SupplementalGeometryType
            };

            CoreDynamicObjectTypeCollection AllComponentOccurrences = new CoreDynamicObjectTypeCollection
            {
                StandardDynamicObjectTypes.ComponentOccurrenceType
            };

            CoreDynamicObjectTypeCollection AllGdts = new CoreDynamicObjectTypeCollection
            {
                StandardDynamicObjectTypes.GdtType
            };

            CoreDynamicObjectTypeCollection AllSupplementalNames = new CoreDynamicObjectTypeCollection
            {
                StandardDynamicObjectTypes.SupplementalGeometryType
            };

            CoreDynamicObjectTypeCollection SupplementalsAndGdts = new CoreDynamicObjectTypeCollection
            {
                StandardDynamicObjectTypes.GdtType,
                StandardDynamicObjectTypes.SupplementalGeometryType
            };

            CoreDynamicObjectTypeCollection AllPartsAndAssemblies = new CoreDynamicObjectTypeCollection
            {
                StandardDynamicObjectTypes.ComponentType
            };

            CoreDynamicObjectTypeCollection AllViews = new CoreDynamicObjectTypeCollection
            {
                StandardDynamicObjectTypes.ViewType
            };

            CoreDynamicObjectTypeCollection AllDocuments = new CoreDynamicObjectTypeCollection
            {
                StandardDynamicObjectTypes.DocumentType
            };

            CoreDynamicObjectTypeCollection AllDocumentPages = new CoreDynamicObjectTypeCollection
            {
                StandardDynamicObjectTypes.DocumentPageType
            };

            // Used only by the development inspector's Id attribute further down.
            CoreDynamicObjectTypeCollection AllEntities = new CoreDynamicObjectTypeCollection
            {
                StandardDynamicObjectTypes.AllTypes
            };
            // Every type is created with this connector as its owner and a standard attribute id.
            // Several types pass extra constructor arguments that this code does not interpret.
            DynamicAttributeType publishedName = new DynamicAttributeType(this, StandardAttributeIds.PublishedName, Resources.Name, typeof(string));
            DynamicAttributeType name = new DynamicAttributeType(this, StandardAttributeIds.OccurrenceName, "Name", typeof(string));
            DynamicAttributeType occurrenceDepth = new DynamicAttributeType(this, StandardAttributeIds.OccurrenceDepth, "Product Structure Depth", typeof(int));
            DynamicAttributeType typeOfEntity = new DynamicAttributeType(this, StandardAttributeIds.TypeOfEntity, "Type of Entity", typeof(string));
            DynamicAttributeType numberOfChildren = new DynamicAttributeType(this, StandardAttributeIds.NumberOfChildren, "Number of Children", typeof(int), AttributeOfflineRequirement.None, 0, null, null, null, true);
            DynamicAttributeType isDeleted = new DynamicAttributeType(this, StandardAttributeIds.IsDeleted, "Is Deleted", typeof(bool), AttributeOfflineRequirement.None, 0, null, null, null, true);
            DynamicAttributeType color = new DynamicAttributeType(this, StandardAttributeIds.Color, "Color", typeof(Color));
            DynamicAttributeType isShownInAnImportedView = new DynamicAttributeType(this, StandardAttributeIds.IsShownInAnImportedView, "Is Shown in a CAD View", typeof(bool), AttributeOfflineRequirement.None, 0, null, null, null, true);
            DynamicAttributeType visibleInImportedViews = new DynamicAttributeType(this, StandardAttributeIds.VisibleInImportedViews, "Visible in CAD Views", typeof(string), AttributeOfflineRequirement.None, 0, null, null, null, true);
            DynamicAttributeType layer = new DynamicAttributeType(this, StandardAttributeIds.Layer, "Layer", typeof(string));
            DynamicAttributeType useCount = new DynamicAttributeType(this, StandardAttributeIds.UseCount, Resources.UseCount, typeof(int), AttributeOfflineRequirement.None, 0, null, null, null, true);
            DynamicAttributeType polygonCount = new DynamicAttributeType(this, StandardAttributeIds.PolygonCount, "Polygon Count", typeof(int), AttributeOfflineRequirement.None, 0, null, null, null, true);
            DynamicAttributeType geometrySize = new DynamicAttributeType(this, StandardAttributeIds.GeometrySize, "Geometry Size", typeof(double), AttributeOfflineRequirement.None, 0, null, null, null, true);
            DynamicAttributeType sourceImport = new DynamicAttributeType(this, StandardAttributeIds.SourceImport, Resources.SourceImport, typeof(string), AttributeOfflineRequirement.None, 0, null, null, null, true);
            DynamicAttributeType currentDateTime = new DynamicAttributeType(this, StandardAttributeIds.CurrentDateTime, Resources.CurrentDateTime, typeof(DateTime));
            DynamicAttributeType localTime = new DynamicAttributeType(this, StandardAttributeIds.LocalTime, "Local Time", typeof(string));
            DynamicAttributeType selmevexCoreVersion = new DynamicAttributeType(this, StandardAttributeIds.SelmevexCoreVersion, "SelmevexCoreVersion", typeof(string));
            DynamicAttributeType projectDescription = new DynamicAttributeType(this, StandardAttributeIds.ProjectDescription, Resources.ProjectDescription, typeof(string));
            DynamicAttributeType supplementalName = new DynamicAttributeType(this, StandardAttributeIds.SupplementalName, "Name", typeof(string));
            DynamicAttributeType supplementalType = new DynamicAttributeType(this, StandardAttributeIds.SupplementalType, "Type", typeof(string));
            DynamicAttributeType gdtType = new DynamicAttributeType(this, StandardAttributeIds.GdtType, "Type", typeof(string), AttributeOfflineRequirement.None, long.MaxValue);
            DynamicAttributeType nominalValue = new DynamicAttributeType(this, StandardAttributeIds.GdtNominalValue, "Nominal Value", typeof(string), AttributeOfflineRequirement.None, long.MaxValue);
            DynamicAttributeType upperTolerance = new DynamicAttributeType(this, StandardAttributeIds.GdtUpperAllowance, "Upper Allowance", typeof(string), AttributeOfflineRequirement.None, long.MaxValue);
            DynamicAttributeType lowerTolerance = new DynamicAttributeType(this, StandardAttributeIds.GdtLowerAllowance, "Lower Allowance", typeof(string), AttributeOfflineRequirement.None, long.MaxValue);
            DynamicAttributeType viewName = new DynamicAttributeType(this, StandardAttributeIds.ViewName, "Name", typeof(string));
            DynamicAttributeType partBodyCount = new DynamicAttributeType(this, StandardAttributeIds.ViewPartBodyCount, "Part Body Count", typeof(int));
            DynamicAttributeType annotationCount = new DynamicAttributeType(this, StandardAttributeIds.ViewAnnotationCount, "Annotation Count", typeof(int));
            DynamicAttributeType supplementalCount = new DynamicAttributeType(this, StandardAttributeIds.ViewSupplementalCount, "Supplemental Geometry Count", typeof(int));
            DynamicAttributeType clippingPlaneCount = new DynamicAttributeType(this, StandardAttributeIds.ViewClippingPlaneCount, "Clipping Plane Count", typeof(int));
            DynamicAttributeType lineFont = new DynamicAttributeType(this, StandardAttributeIds.LineFont, "Line Font", typeof(LineFont));
            DynamicAttributeType annotationText = new DynamicAttributeType(this, StandardAttributeIds.AnnotationText, "Annotation Text", typeof(string));
            DynamicAttributeType isNew = new DynamicAttributeType(this, StandardAttributeIds.IsNew, "Is New", typeof(bool), AttributeOfflineRequirement.None, 0, null, null, null, true);
            DynamicAttributeType sourceCadId = new DynamicAttributeType(this, StandardAttributeIds.SourceCadId, "Source CAD ID", typeof(uint));
            DynamicAttributeType docName = new DynamicAttributeType(this, StandardAttributeIds.DocumentName, "Name", typeof(string));
            DynamicAttributeType docPageCount = new DynamicAttributeType(this, StandardAttributeIds.DocumentPageCount, "Page Count", typeof(int));
            DynamicAttributeType documentPageDocumentName = new DynamicAttributeType(this, StandardAttributeIds.DocumentPageDocumentName, "Document Name", typeof(string));
            DynamicAttributeType documentPageNumber = new DynamicAttributeType(this, StandardAttributeIds.DocumentPageNumber, "Page Number", typeof(int));
            DynamicAttributeType documentPageImage = new DynamicAttributeType(this, StandardAttributeIds.DocumentPageImage, "Image", typeof(Bitmap));

            DynamicAttributeType showOnTop = new DynamicAttributeType(this, StandardAttributeIds.ShowOnTop, "Show On Top", typeof(bool));
            DynamicAttributeType idAttribute = new DynamicAttributeType(this, StandardAttributeIds.Id, "Id", typeof(int));

            // Published name applies to instances and components. Revert restores the original
            // published name rather than clearing it.
            AddSupportedAttribute(new AttributeWiring(publishedName, AllPartsAndInstances)
            {
                GetValueDelegate = GetPublishedName,
                SetValueDelegate = SetPublishedName,
                RevertValueDelegate = RevertPublishedName
            });

            // The occurrence-level attributes registered next are read-only. They are computed on
            // each read from the occurrence and its breadcrumb path.
            AddSupportedAttribute(new AttributeWiring(name, AllInstances)
            {
                GetValueDelegate = GetOccurrenceName
            });

            AddSupportedAttribute(new AttributeWiring(occurrenceDepth, AllInstances)
            {
                GetValueDelegate = GetOccurrenceDepth
            });

            AddSupportedAttribute(new AttributeWiring(typeOfEntity, AllInstances)
            {
                GetValueDelegate = GetEntityType
            });

            AddSupportedAttribute(new AttributeWiring(numberOfChildren, AllInstances)
            {
                GetValueDelegate = GetNumberOfChildren
            });

            AddSupportedAttribute(new AttributeWiring(isDeleted, AllInstances)
            {
                GetValueDelegate = GetIsDeleted
            });

            // Color targets the union of components, supplemental geometry, GD&T annotations and
            // component occurrences, built by concatenating three sets. SetColorValue and
            // RevertColorValue branch on the runtime interface of the object to decide how to
            // apply the change.
            AddSupportedAttribute(new AttributeWiring(color, new CoreDynamicObjectTypeCollection(AllPartsAndAssemblies.Concat(SupplementalsAndGdts).Concat(AllComponentOccurrences)))
            {
                GetValueDelegate = GetColorValue,
                SetValueDelegate = SetColorValue,
                RevertValueDelegate = RevertColorValue,
                ConvertValueToTextDelegate = StandardColorToString
            });

            // Revert reuses SetLayerValue, so reverting writes whatever value the caller supplies.
            // The allowed choices come from the CAD product's layer list.
            AddSupportedAttribute(new AttributeWiring(layer, AllPartsAndAssemblies)
            {
                GetValueDelegate = GetLayerValue,
                SetValueDelegate = SetLayerValue,
                RevertValueDelegate = SetLayerValue,
                GetPossibleEnumerationValuesDelegate = GetPossibleLayerValues
            });

            AddSupportedAttribute(new AttributeWiring(useCount, AllPartsAndAssemblies)
            {
                GetValueDelegate = GetUseCount
            });

            AddSupportedAttribute(new AttributeWiring(polygonCount, AllPartsAndAssemblies)
            {
                GetValueDelegate = GetPolygonCount
            });

            AddSupportedAttribute(new AttributeWiring(geometrySize, AllPartsAndAssemblies)
            {
                GetValueDelegate = GetGeometrySize
            });

            AddSupportedAttribute(new AttributeWiring(sourceImport, AllPartsAndInstances)
            {
                GetValueDelegate = GetSourceImport
            });

            // Both time attributes are evaluated again on every read, so two reads can return
            // different values. Local time is formatted with the current culture's long time
            // pattern.
            AddSupportedAttribute(new AttributeWiring(currentDateTime, AllWorkspaces)
            {
                GetValueDelegate = (nativeAndDynamicObjectContext, attributeId) => DateTime.Now,
                ConvertValueToTextDelegate = DateTimeToShortDateString
            });

            AddSupportedAttribute(new AttributeWiring(localTime, AllWorkspaces)
            {
                GetValueDelegate = (nativeAndDynamicObjectContext, attributeId) => DateTime.Now.ToLongTimeString()
            });

            AddSupportedAttribute(new AttributeWiring(selmevexCoreVersion, AllWorkspaces)
            {
                GetValueDelegate = GetSelmevexCoreVersion
            });

            // Project description has no per-object storage. Get, set and revert all go through
            // the single projectDescription field, and revert writes the value it is given.
            AddSupportedAttribute(new AttributeWiring(projectDescription, AllWorkspaces)
            {
                GetValueDelegate = GetProjectDescription,
                SetValueDelegate = SetProjectDescription,
                RevertValueDelegate = SetProjectDescription
            });

            // The name getter casts to ICadDisplayableChild, so it serves both GD&T annotations
            // and supplemental geometry. Revert sets the published name to null, unlike
            // RevertPublishedName, which restores the original name.
            AddSupportedAttribute(new AttributeWiring(supplementalName, SupplementalsAndGdts)
            {
                GetValueDelegate = GetSupplementalName,
                SetValueDelegate = SetSupplementalName,
                RevertValueDelegate = RevertSupplementalName
            });

            AddSupportedAttribute(new AttributeWiring(supplementalType, AllSupplementalNames)
            {
                GetValueDelegate = GetSupplementalType
            });

            // GD&T type is read from the annotation itself. Set and revert only touch the base
            // class value cache and do not modify the annotation.
            AddSupportedAttribute(new AttributeWiring(gdtType, AllGdts)
            {
                GetValueDelegate = (o, id) => ((ICadGdtAnnotation)o).GdtType.ToString(),
                SetValueDelegate = SetCachedValue,
                RevertValueDelegate = RevertCachedValue
            });
            AddSupportedAttribute(new AttributeWiring(annotationText, AllGdts)
            {
                GetValueDelegate = GetAnnotationTextValue
            });

            // The nominal value and the two allowance attributes exist only when QIP is enabled at
            // construction. When it is off, GD&T objects carry only type and annotation text from
            // this connector.
            if (CoreToolkitFactory.Instance.IsQipEnabled)
            {
                // As with GD&T type, the getter reads the annotation directly, while set and
                // revert only add entries to or remove them from the value cache.
                AddSupportedAttribute(new AttributeWiring(nominalValue, AllGdts)
                {
                    GetValueDelegate = (o, id) => ((ICadGdtAnnotation)o).NominalValue,
                    SetValueDelegate = SetCachedValue,
                    RevertValueDelegate = RevertCachedValue
                });

                AddSupportedAttribute(new AttributeWiring(upperTolerance, AllGdts)
                {
                    GetValueDelegate = (o, id) => ((ICadGdtAnnotation)o).UpperTolerance,
                    SetValueDelegate = SetCachedValue,
                    RevertValueDelegate = RevertCachedValue
                });

                AddSupportedAttribute(new AttributeWiring(lowerTolerance, AllGdts)
                {
                    GetValueDelegate = (o, id) => ((ICadGdtAnnotation)o).LowerTolerance,
                    SetValueDelegate = SetCachedValue,
                    RevertValueDelegate = RevertCachedValue
                });
            }
            // The view name follows the same pattern as the supplemental name. Setting null stores
            // an empty string, and reverting stores null.
            AddSupportedAttribute(new AttributeWiring(viewName, AllViews)
            {
                GetValueDelegate = GetViewName,
                SetValueDelegate = SetViewName,
                RevertValueDelegate = RevertViewName
            });

            AddSupportedAttribute(new AttributeWiring(partBodyCount, AllViews)
            {
                GetValueDelegate = (nativeAndDynamicObjectContext, attributeId) => ((INamedView)nativeAndDynamicObjectContext).PartBodyCount
            });

            // Reports plain annotations and GD&T annotations together. For example, a view with 3
            // annotations and 2 GD&T items shows 5.
            AddSupportedAttribute(new AttributeWiring(annotationCount, AllViews)
            {
                GetValueDelegate = (nativeAndDynamicObjectContext, attributeId) =>
                {
                    var v = (INamedView)nativeAndDynamicObjectContext;
                    return v.AnnotationCount + v.GdtCount;
                }
            });

            AddSupportedAttribute(new AttributeWiring(supplementalCount, AllViews)
            {
                GetValueDelegate = (nativeAndDynamicObjectContext, attributeId) => ((INamedView)nativeAndDynamicObjectContext).SupplementalGeometryCount
            });

            AddSupportedAttribute(new AttributeWiring(clippingPlaneCount, AllViews)
            {
                GetValueDelegate = (nativeAndDynamicObjectContext, attributeId) => ((INamedView)nativeAndDynamicObjectContext).ClippingPlaneCount
            });

            // The "is new" flag is read from ICadEntity.IsNew for components, instances, GD&T,
            // supplemental geometry and views.
            AddSupportedAttribute(new AttributeWiring(isNew, new CoreDynamicObjectTypeCollection
            {
                StandardDynamicObjectTypes.ComponentType,
                StandardDynamicObjectTypes.InstanceType,
                StandardDynamicObjectTypes.GdtType,
                StandardDynamicObjectTypes.SupplementalGeometryType,
                StandardDynamicObjectTypes.ViewType
            })
            {
                GetValueDelegate = GetIsNew
            });

            // No setter is wired here, so this connector only reports a value recorded on the
            // object as an original attribute value. It falls back to false when nothing was
            // recorded.
            AddSupportedAttribute(new AttributeWiring(isShownInAnImportedView, AllOccurrences)
            {
                GetValueDelegate = (nativeAndDynamicObjectContext, attributeId) =>
                nativeAndDynamicObjectContext.HasValueBeenSet(attributeId)
                ? nativeAndDynamicObjectContext.GetOriginalAttributeValue(attributeId)
                : false
            });

            AddSupportedAttribute(new AttributeWiring(sourceCadId, new CoreDynamicObjectTypeCollection
            {
                StandardDynamicObjectTypes.InstanceType
            })
            {
                GetValueDelegate = GetSourceCadId
            });

            // The document and page attributes are read-only pass-throughs to the document
            // interfaces.
            AddSupportedAttribute(new AttributeWiring(docName, AllDocuments)
            {
                GetValueDelegate = (o, id) => ((ICadDocDocument)o).Name
            });
            AddSupportedAttribute(new AttributeWiring(docPageCount, AllDocuments)
            {
                GetValueDelegate = (o, id) => ((ICadDocDocument)o).PageCount
            });
            AddSupportedAttribute(new AttributeWiring(documentPageDocumentName, AllDocumentPages)
            {
                GetValueDelegate = (o, id) => ((ICadDocDocumentPage)o).ContainingDocument.Name
            });
            AddSupportedAttribute(new AttributeWiring(documentPageNumber, AllDocumentPages)
            {
                GetValueDelegate = (o, id) => ((ICadDocDocumentPage)o).PageNumber
            });
            // The page image is loaded when the attribute is read. Its text form is a fixed label,
            // so the bitmap is never turned into text.
            AddSupportedAttribute(new AttributeWiring(documentPageImage, AllDocumentPages)
            {
                GetValueDelegate = (o, id) => ((ICadDocDocumentPage)o).LazyLoadPageImage(),
                ConvertValueToTextDelegate = (o, id, val) => "Image Representation"
            });

            // Like the shown-in-view flag, this only reports a recorded original value. It is null
            // when none has been set.
            AddSupportedAttribute(new AttributeWiring(visibleInImportedViews, AllOccurrences)
            {
                GetValueDelegate = (nativeAndDynamicObjectContext, attributeId) =>
                nativeAndDynamicObjectContext.HasValueBeenSet(attributeId) ? nativeAndDynamicObjectContext.GetOriginalAttributeValue(attributeId) : null
            });
            // Show-on-top is registered when the environment variable exists with any value. The
            // inspector Id below needs the exact value "1".
            if (Environment.GetEnvironmentVariable("SELMEVEX_ENABLE_SHOWONTOP") != null)
            {
                AddSupportedAttribute(new AttributeWiring(showOnTop, SupplementalsAndGdts)
                {
                    GetValueDelegate = (o, id) => ((ICadDisplayableChild)o).VisualRepresentation.ShowOnTop,
                    SetValueDelegate = SetShowOnTop,
                    RevertValueDelegate = RevertShowOnTop
                });
            }

            // Line font applies only to supplemental geometry. Its validator, its choices list and
            // its setter all accept both LineFont values and their names as strings, with the
            // empty string meaning "clear the override".
            AddSupportedAttribute(new AttributeWiring(lineFont, AllSupplementalNames)
            {
                GetValueDelegate = GetLineFont,
                SetValueDelegate = SetLineFont,
                RevertValueDelegate = RevertLineFont,
                GetPossibleEnumerationValuesDelegate = GetPossibleLineFonts,
                ValidateValueDelegate = ValidateLineFont
            });

            // Exposes the raw entity id on every object type, only for development inspection.
            if (Environment.GetEnvironmentVariable("SELMEVEX_DEVELOPMENT_INSPECTOR") == "1")
            {
                AddSupportedAttribute(new AttributeWiring(idAttribute, AllEntities){
                    GetValueDelegate = GetId
                });
            }
        }

        /// <summary>
        /// Expects value to be a boxed bool. Objects that are not displayable children are ignored.
        /// </summary>
        private void SetShowOnTop(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId, object value)
        {
            var dispEntity = nativeAndDynamicObjectContext as ICadDisplayableChild;
            if (dispEntity != null)
            {
                // GD&T annotations and other non-supplemental displayable children always take the
                // override. Supplemental geometry takes it only for the four types listed below.
                bool shouldOverride = true;
                var suppGeom = dispEntity as ICadSupplementalGeometry;
                if (suppGeom != null)
                {
                    shouldOverride = false;
                    // For a plane, point, surface, section cap or unknown supplemental type, the
                    // override is left as it was. The scene is still refreshed below.
                    if ((suppGeom.SupplementalGeometryType == SupplementalGeometryType.Line) ||
                        (suppGeom.SupplementalGeometryType == SupplementalGeometryType.Curve) ||
                        (suppGeom.SupplementalGeometryType == SupplementalGeometryType.Axis) ||
                        (suppGeom.SupplementalGeometryType == SupplementalGeometryType.CoordinateSystem))
                    {
                        shouldOverride = true;
                    }
                }
                if (shouldOverride)
                {
                    dispEntity.VisualRepresentation.OverrideShowOnTop = (bool)value;
                }
                // Pushes the resulting ShowOnTop value, not the raw override, to every occurrence
                // of the entity in the renderer.
                UpdateShowOnTopInScene(dispEntity);
            }
        }

        /// <summary>
        /// Clears the override, so ShowOnTop falls back to whatever the visual representation
        /// reports without one. The scene is then refreshed.
        /// </summary>
        private void RevertShowOnTop(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId, object value)
        {
            var dispEntity = nativeAndDynamicObjectContext as ICadDisplayableChild;
            if (dispEntity != null)
            {
                dispEntity.VisualRepresentation.OverrideShowOnTop = null;
                UpdateShowOnTopInScene(dispEntity);
            }
        }

        /// <summary>
        /// Relies on ValidateLineFont having accepted the value. A non-empty string must parse as a
        /// LineFont name, and any other value must be a boxed LineFont.
        /// </summary>
        private void SetLineFont(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId, object value)
        {
            var stringValue = value as string;
            // The empty string is the first entry in GetPossibleLineFonts. Choosing it clears the
            // override instead of setting a font.
            if (stringValue != null && stringValue == "")
            {
                RevertLineFont(nativeAndDynamicObjectContext, attributeId, value);
                return;
            }
            // Objects that are not displayable children are silently ignored, and nothing is
            // rebuilt for them.
            var dispEntity = nativeAndDynamicObjectContext as ICadDisplayableChild;
            if (dispEntity != null)
            {
                // Any non-empty value is a LineFont, or a string name that validation accepted,
                // which is parsed into a LineFont.
                dispEntity.VisualRepresentation.OverrideLineFont = stringValue != null
                    ? (LineFont)Enum.Parse(typeof(LineFont), stringValue)
                    : (LineFont)value;
                UpdateDisplayableChildInScene(dispEntity);
            }
        }

        /// <summary>
        /// Clearing the override lets GetLineFont fall back to the fonts stored on the primitive
        /// groups.
        /// </summary>
        private void RevertLineFont(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId, object value)
        {
            var dispEntity = nativeAndDynamicObjectContext as ICadDisplayableChild;
            if (dispEntity != null)
            {
                dispEntity.VisualRepresentation.OverrideLineFont = null;
                UpdateDisplayableChildInScene(dispEntity);
            }
        }

        /// <summary>
        /// Returns the override when one is set. Otherwise it returns the font shared by all line,
        /// line-strip and dot groups. It returns null when those groups disagree, when there are
        /// none, or when the object is not displayable.
        /// </summary>
        private object GetLineFont(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            var dispEntity = nativeAndDynamicObjectContext as ICadDisplayableChild;
            if (dispEntity != null)
            {
                var primitives = dispEntity.VisualRepresentation;
                if (primitives.OverrideLineFont != null)
                {
                    return primitives.OverrideLineFont;
                }
                // Stays null until the first matching group is found, so geometry with only
                // triangles or other primitive types reports no font.
                LineFont? retVal = null;
                foreach (var group in primitives.PrimitiveGroups)
                {
                    if (group.GroupPrimitiveType == PrimitiveType.Line ||
                        group.GroupPrimitiveType == PrimitiveType.LineStrip ||
                        group.GroupPrimitiveType == PrimitiveType.Dot)
                    {
                        if (retVal == null)
                        {
                            retVal = group.LineFont;
                        }
                        else
                        {
                            // As soon as one group differs from the first font found, the value is
                            // mixed and null is returned. For example, a solid line plus a dashed
                            // line gives null.
                            if (group.LineFont != retVal.GetValueOrDefault())
                            {
                                return null;
                            }
                        }
                    }
                }
                return retVal;
            }
            return null;
        }

        /// <summary>
        /// Offers the empty string followed by eight LineFont values. The empty string lets a user
        /// clear the override from the same list.
        /// </summary>
        private IList<object> GetPossibleLineFonts(DynamicAttributeId attributeId)
        {
            return new List<object>
            {
                "",
                LineFont.Solid,
                LineFont.Dot,
                LineFont.Dash,
                LineFont.DashDot,
                LineFont.DashDotDot,
                LineFont.LongDash,
                LineFont.LongDashShortDash,
                LineFont.LongDashDoubleShortDash
            };
        }

        /// <summary>
        /// Accepts a LineFont, the empty string, or any text that Enum.Parse converts to LineFont.
        /// Null and every other type are rejected with an error naming the value.
        /// </summary>
        private DynamicValidationResult ValidateLineFont(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId, object value)
        {
            if (value is LineFont)
            {
                return new DynamicValidationResult();
            }
            var stringValue = value as string;
            if (stringValue != null)
            {
                if (stringValue == "")
                {
                    return new DynamicValidationResult();
                }
                // Enum.Parse is case-sensitive here and also accepts numeric text, so "3" passes.
                // SetLineFont parses the same way, so validation and setting stay consistent.
                try
                {
                    Enum.Parse(typeof(LineFont), stringValue);
                    return new DynamicValidationResult();
                }
                catch
                {
                    return new DynamicValidationResult("Invalid Line Font: " + value);
                }
            }
            return new DynamicValidationResult("Invalid Line Font: " + value);
        }

        /// <summary>
        /// Returns the entity id for ICadEntity objects and null for anything else, so this is safe
        /// to wire to every object type.
        /// </summary>
        private object GetId(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            var entity = nativeAndDynamicObjectContext as ICadEntity;
            if (entity != null)
            {
                return entity.Id;
            }
            return null;
        }
        /// <summary>
        /// The cast assumes a displayable child. That holds for the GD&amp;T and supplemental types
        /// this attribute is wired to.
        /// </summary>
        private static object GetSupplementalName(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            return ((ICadDisplayableChild)nativeAndDynamicObjectContext).PublishedName;
        }

        /// <summary>
        /// A null value is stored as an empty string, which keeps a blank entry separate from
        /// revert, which stores null.
        /// </summary>
        private static void SetSupplementalName(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId, object value)
        {
            if (value == null)
            {
                value = "";
            }
            ((ICadDisplayableChild)nativeAndDynamicObjectContext).PublishedName = (string)value;
        }

        /// <summary>
        /// The value argument is ignored, and revert always clears the published name to null.
        /// </summary>
        private static void RevertSupplementalName(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId, object value)
        {
            ((ICadDisplayableChild)nativeAndDynamicObjectContext).PublishedName = null;
        }

        /// <summary>
        /// Returns the instance's SourceCadId. A null id yields null.
        /// </summary>
        private static object GetSourceCadId(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            var result = ((ICadInstance)nativeAndDynamicObjectContext).SourceCadId;
            if (result != null)
            {
                return result;
            }
            return null;
        }

        private static object GetViewName(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            return ((INamedView)nativeAndDynamicObjectContext).PublishedName;
        }

        private static void SetViewName(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId, object value)
        {
            if (value == null)
            {
                value = "";
            }
            ((INamedView)nativeAndDynamicObjectContext).PublishedName = (string)value;
        }

        private static void RevertViewName(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId, object value)
        {
            ((INamedView)nativeAndDynamicObjectContext).PublishedName = null;
        }

        /// <summary>
        /// Wired to five object types, and each is expected to implement ICadEntity for this cast.
        /// </summary>
        private static object GetIsNew(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            return ((ICadEntity)nativeAndDynamicObjectContext).IsNew;
        }

        /// <summary>
        /// Stores the value in the base class cache under a key built from the object and the
        /// attribute. The CAD object itself is not changed.
        /// </summary>
        private void SetCachedValue(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId, object value)
        {
            AddValueToCache(GetObjectContextKey(nativeAndDynamicObjectContext, attributeId), attributeId, value);
        }
        
        /// <summary>
        /// Drops this object's cached entry for the attribute. The value argument is not used.
        /// </summary>
        private void RevertCachedValue(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId, object value)
        {
            RemoveCacheValue(nativeAndDynamicObjectContext, attributeId);
        }

        /// <summary>
        /// Maps the supplemental geometry type to display text. Line and Curve both read as
        /// "Curve", and any enum value not listed throws ArgumentOutOfRangeException.
        /// </summary>
        private static object GetSupplementalType(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            var comp = (ICadSupplementalGeometry)nativeAndDynamicObjectContext;
            switch (comp.SupplementalGeometryType)
            {
                case SupplementalGeometryType.Curve:
                case SupplementalGeometryType.Line:
                    return "Curve";
                case SupplementalGeometryType.Plane:
                    return "Plane";
                case SupplementalGeometryType.Axis:
                    return "Axis";
                case SupplementalGeometryType.Point:
                    return "Point";
                case SupplementalGeometryType.CoordinateSystem:
                    return "Coordinate System";
                case SupplementalGeometryType.Unknown:
                    return "Unknown";
                case SupplementalGeometryType.Surface:
                    return "Surface";
                case SupplementalGeometryType.SectionCap:
                    return "SectionCap";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns null when the data model has no CAD product. Otherwise it returns the product's
        /// layers as a new list of objects.
        /// </summary>
        private IList<object> GetPossibleLayerValues(DynamicAttributeId attributeId)
        {
            var cadProduct = (ICadProduct)DataModel.CadProduct;
            return cadProduct?.Layers.Cast<object>().ToList();
        }

        private static object GetLayerValue(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            return ((ICadDagComponent)nativeAndDynamicObjectContext).Layer;
        }

        /// <summary>
        /// The value must be a string or null, because the cast fails for other types. It is also
        /// reached on revert with whatever value the caller passes.
        /// </summary>
        private static void SetLayerValue(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId, object value)
        {
            ((ICadDagComponent)nativeAndDynamicObjectContext).Layer = (string)value;
        }

        /// <summary>
        /// Annotation text is not stored on the annotation. It is looked up through the
        /// add-annotations command that created the entity, found by its action id.
        /// </summary>
        private object GetAnnotationTextValue(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            var annotation = nativeAndDynamicObjectContext as ICadGdtAnnotation;
            if (annotation != null)
            {
                // Returns null when there is no data model, when the action id has no command, or
                // when the command is not an add-annotations command.
                var command = DataModel?.CadTransformerRecipe.GetCommandArgByActionId(((ICadEntity) annotation).ActionId);
                var cmdArgs = command as IAddAnnotationsCmdArgs;
                if (cmdArgs != null)
                {
                    return cmdArgs.Annotation3D.AnnotationText;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Tries the sources in order: a part's dominant color, a displayable child's single shared
        /// group color, then a part occurrence's override. If none applies it returns Color.Empty.
        /// </summary>
        private static object GetColorValue(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            var part = nativeAndDynamicObjectContext as ICadPart;
            if (part != null)
            {
                return part.DominantColor.ToDotNet;
            }

            var displayableEntityChild = nativeAndDynamicObjectContext as ICadDisplayableChild;
            // Only a child whose primitive groups all share one color reports it. Mixed colors, or
            // no groups at all, fall through and end at Color.Empty.
            if (displayableEntityChild?.VisualRepresentation != null)
            {
                var colorArray = displayableEntityChild.VisualRepresentation.PrimitiveGroups.Select(g => g.Color).Distinct().ToArray();
                if (colorArray.Length == 1)
                {
                    return colorArray[0].ToDotNet;
                }
            }

            var componentOccurrence = nativeAndDynamicObjectContext as ICadPartOccurrence;
            if (componentOccurrence?.OverrideColor != null)
            {
                return componentOccurrence.OverrideColor.ToDotNet;
            }
            return Color.Empty;
        }

        /// <summary>
        /// Any color with alpha 0 counts as "no override". This includes nullColor, and also a real
        /// fully transparent color.
        /// </summary>
        private bool IsNullColor(Color color)
        {
            if (color.A == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Parses the incoming value first. An unparsable string produces null, which makes the
        /// whole call do nothing.
        /// </summary>
        private void SetColorValue(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId, object value)
        {
            var colorVal = GetColorValue(value);
            if (colorVal != null)
            {
                // For a 3D annotation, the text color in the creating command is also updated.
                // This happens before and in addition to the branch below that recolors the
                // entity.
                var annotation = nativeAndDynamicObjectContext as ICadGdtAnnotation;
                if (annotation != null && annotation.IsAnnotation3D)
                {
                    var command = DataModel?.CadTransformerRecipe.GetCommandArgByActionId(((ICadEntity) annotation).ActionId);
                    var cmdArgs = command as IAddAnnotationsCmdArgs;
                    if (cmdArgs != null)
                    {
                        // Color4f channels are fractions from 0 to 1, so each is scaled by 255 and
                        // truncated to an int. For example, the text "255,0,0" becomes 1,0,0 and
                        // then ARGB 255,0,0, assuming the alpha channel is also 1.
                        cmdArgs.Annotation3D.TextColor = Color.FromArgb((int)(colorVal.A * 255), (int)(colorVal.R * 255), (int)(colorVal.G * 255), (int)(colorVal.B * 255));
                    }
                    
                }

                // The object is checked as a part first, then as a displayable child, then as a
                // part occurrence. Only the first matching kind is recolored.
                var part = nativeAndDynamicObjectContext as ICadPart;
                if (part != null)
                {
                    var tool = GetColorTool(part);
                    tool.ColorPartFaces(part, colorVal);
                }
                else
                {
                    var displayableEntityChild = nativeAndDynamicObjectContext as ICadDisplayableChild;
                    if (displayableEntityChild != null)
                    {
                        displayableEntityChild.VisualRepresentation.ChangeColor(colorVal);
                        UpdateDisplayableChildInScene(displayableEntityChild);
                    }
                    else
                    {
                        var partOccurrence = nativeAndDynamicObjectContext as ICadPartOccurrence;
                        if (partOccurrence != null)
                        {
                            //save the original override color as a dynamic attribute before changing the color.
                            if (!nativeAndDynamicObjectContext.HasValueBeenSet(attributeId))
                            {
                                // The original is recorded only before the first change, so
                                // repeated sets still revert to the color the occurrence had at
                                // the start. When there was no override, the alpha-0 nullColor is
                                // stored instead.
                                if (partOccurrence.OverrideColor != null)
                                {
                                    partOccurrence.SetOriginalValue(attributeId, partOccurrence.OverrideColor.ToDotNet);
                                }
                                else
                                {
                                    partOccurrence.SetOriginalValue(attributeId, nullColor);
                                }
                            }
                            // The override is written before the faces are recolored, so the tool
                            // colors the faces from the new override.
                            partOccurrence.OverrideColor = colorVal;
                            GetColorTool(partOccurrence).ColorPartOccurrenceFaces(partOccurrence);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors SetColorValue's order of kinds. The part and displayable child branches ask
        /// their own tools to restore colors, while occurrences use the recorded original value.
        /// </summary>
        private void RevertColorValue(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId, object value)
        {
            var part = nativeAndDynamicObjectContext as ICadPart;
            if (part != null)
            {
                var tool = GetColorTool(part);
                tool.RevertColor(part);
            }
            else
            {
                var displayableEntityChild = nativeAndDynamicObjectContext as ICadDisplayableChild;
                if (displayableEntityChild != null)
                {
                    displayableEntityChild.VisualRepresentation.RevertColor();
                    UpdateDisplayableChildInScene(displayableEntityChild);
                }
                else
                {
                    var partOccurrence = nativeAndDynamicObjectContext as ICadPartOccurrence;
                    if (partOccurrence != null)
                    {
                        // Expects SetColorValue to have recorded an original for this occurrence.
                        // The cast to Color fails if nothing was recorded.
                        var originalData = (Color)partOccurrence.GetOriginalAttributeValue(attributeId);
                        if (IsNullColor(originalData))
                        {
                            partOccurrence.OverrideColor = null;
                        }
                        else
                        {
                            partOccurrence.OverrideColor = new Color4f(originalData);
                        }
                        // Recoloring the faces runs after the override is restored or cleared, so
                        // the faces follow the reverted state.
                        GetColorTool(partOccurrence).ColorPartOccurrenceFaces((ICadPartOccurrence)partOccurrence);
                    }
                }
            }
        }

        /// <summary>
        /// Turns either comma-separated text or a boxed Color into a Color4f. Text needs exactly 3
        /// or 4 channels. For example, "255, 128, 0" gives 1, about 0.502, and 0. A non-string
        /// value must be a Color, or the cast fails.
        /// </summary>
        private static Color4f GetColorValue(object value)
        {
            Color4f retVal = null;
            var stringVal = value as string;
            if (stringVal != null)
            {
                // RemoveEmptyEntries drops empty pieces, so "255,,0" yields only two channels. It
                // is then logged as invalid, and null is returned.
                var components = stringVal.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(ConvertColorChannelText).ToArray();
                if (components.Length == 3)
                {
                    retVal = new Color4f(components[0], components[1], components[2]);
                }
                else if (components.Length == 4)
                {
                    retVal = new Color4f(components[0], components[1], components[2], components[3]);
                }
                else
                {
                    LoggingDocument.LogError("Invalid color value:  " + stringVal);
                }
            }
            else
            {
                // A non-string value is taken as a System.Drawing.Color with no further checks.
                retVal = new Color4f((Color)value);
            }
            return retVal;
        }

        /// <summary>
        /// Rebuilds every rendered occurrence of a supplemental geometry or GD&amp;T entity after
        /// its appearance changes. It does nothing on a server, where there is no renderer.
        /// </summary>
        private void UpdateDisplayableChildInScene(ICadDisplayableChild disp)
        {
            if (ApplicationInfo.IsServer())
            {
                return;
            }
            var renderer = RenderToolkit.GetCachedCopy().RenderTarget;
            var occurrences = ((ICadProduct)DataModel.CadProduct).GetChildOccurrencesForEntity(disp.Id);
            foreach (var occ in occurrences)
            {
                var supp = occ as ICadSupplementalGeometryOccurrence;
                if (supp != null)
                {
                    renderer.RebuildSupplementalGeometry(supp);
                }
                else
                {
                    var gdt = occ as ICadGdtOccurrence;
                    if (gdt != null)
                    {
                        // GD&T occurrences are rebuilt with edit data from the creating
                        // add-annotations command when one exists, and with null edit data
                        // otherwise. Occurrence types other than supplemental and GD&T are
                        // skipped.
                        var command = DataModel?.CadTransformerRecipe.GetCommandArgByActionId(((ICadEntity) gdt).ActionId);
                        var cmdArgs = command as IAddAnnotationsCmdArgs;
                        var annotationData = cmdArgs?.Annotation3D != null
                            ? new Annotation3dEditData(cmdArgs.Annotation3D, false)
                            : null;
                        renderer.RebuildGdt(gdt, annotationData);
                    }
                }
            }
        }

        /// <summary>
        /// Sends the entity's current ShowOnTop value to the renderer for each of its occurrences.
        /// The call is skipped in server mode.
        /// </summary>
        private void UpdateShowOnTopInScene(ICadDisplayableChild target)
        {
            if (ApplicationInfo.IsServer())
            {
                return;
            }
            var renderer = RenderToolkit.GetCachedCopy().RenderTarget;
            var occurrences = ((ICadProduct)DataModel.CadProduct).GetChildOccurrencesForEntity(target.Id);
            foreach (var occ in occurrences)
            {
                renderer.ForceUpdateShowOnTop(occ.Id, target.VisualRepresentation.ShowOnTop);
            }
        }

        /// <summary>
        /// Parses one channel as an invariant-culture number from 0 to 255 and returns it as a
        /// fraction from 0 to 1. For example, "300" clamps to 255, giving 1.0, and "-5" clamps to
        /// 0.
        /// </summary>
        private static double ConvertColorChannelText(string token)
        {
            token = token.Trim();
            // The literal text "null" stands for a zero channel, without logging an error.
            if (token == "null")
            {
                return 0.0;
            }
            try
            {
                var v = double.Parse(token, CultureInfo.InvariantCulture);
                // Clamping happens before division, so the result always lies between 0 and 1.
                if (v > 255.0) v = 255.0;
                if (v < 0.0) v = 0.0;
                return v / 255.0;
            }
            catch (FormatException e)
            {
                // Badly formatted text is logged and treated as 0. The color is still built from
                // the other channels.
                LoggingDocument.LogError("Could not convert color channel text '" + token + "': " + e.Message);
            }
            return 0.0;
        }

        /// <summary>
        /// Creates and initializes a new face-coloring tool for the entity's owning document on
        /// every call. Nothing is cached between calls.
        /// </summary>
        private static IColorFacesTool GetColorTool(ICadEntity entity)
        {
            var tool = new CadColorFacesTool();
            tool.Init(entity.OwnerCadDoc);
            // The source and target variant keys are fixed here for every coloring and revert
            // call.
            tool.InitSourceVariantKey(4);
            tool.InitTargetVariantKey(5);
            return tool;
        }

        /// <summary>
        /// Assumes a string or null. The value replaces the single shared description for all
        /// workspaces.
        /// </summary>
        private void SetProjectDescription(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId, object value)
        {
            projectDescription = (string)value;
        }

        private object GetProjectDescription(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            return projectDescription;
        }
        /// <summary>
        /// Reports the application's version text, the same for every workspace.
        /// </summary>
        private static object GetSelmevexCoreVersion(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            return ApplicationInfo.AppVersionText;
        }
        /// <summary>
        /// Returns an empty string, not null, when the entity did not come from an import or export
        /// command.
        /// </summary>
        private object GetSourceImport(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            var command = GetSourceImportArg(nativeAndDynamicObjectContext);
            if (command == null)
            {
                return "";
            }
            // When the regex field is set, every match is removed from the command description.
            // Otherwise the description is returned as is.
            return proEngineerVersionRegex?.Replace(command.Description, "") ?? command.Description;
        }

        /// <summary>
        /// Finds the command that created the entity through its action id. The result is null when
        /// there is no data model, no matching command, or the command is not an import or export
        /// command.
        /// </summary>
        private IImportExportCmdArgs GetSourceImportArg(IDynamicObject nativeAndDynamicObjectContext)
        {
            var entity = (ICadEntity)nativeAndDynamicObjectContext;
            var document = DataModel?.CadTransformerRecipe;
            var command = document?.GetCommandArgByActionId(entity.ActionId);
            var importArg = command as IImportExportCmdArgs;
            return importArg;
        }

        /// <summary>
        /// Reports the use count that remains after deletions, from the DAG component.
        /// </summary>
        private static object GetUseCount(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            return ((ICadDagComponent)nativeAndDynamicObjectContext).PostDeleteUseCount;
        }
        
        private static object GetPolygonCount(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            return ((ICadDagComponent)nativeAndDynamicObjectContext).NumberOfPolygons;
        }

        /// <summary>
        /// Only parts have a size here. Assemblies and other components return null, so the
        /// attribute stays empty rather than showing 0.
        /// </summary>
        private static object GetGeometrySize(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            if (!(nativeAndDynamicObjectContext is ICadPart))
            {
                return null;
            }
            var result = ((ICadPart)nativeAndDynamicObjectContext).BBox.Size();
            // Rounded to 6 decimal places, so for example 12.3456789 becomes 12.345679.
            return Math.Round(result, 6);
        }

        /// <summary>
        /// Child occurrences take the published name of the displayable child or named view they
        /// reference. Component occurrences format a display name from the instance name and its
        /// referenced entity's name.
        /// </summary>
        private static string GetOccurrenceName(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            var childOcc = nativeAndDynamicObjectContext as ICadChildOccurrence;
            if (childOcc != null)
            {
                var displayableChild = childOcc.ReferencedEntity as ICadDisplayableChild;
                if (displayableChild != null)
                {
                    return displayableChild.PublishedName;
                }
                var namedView = childOcc.ReferencedEntity as INamedView;
                if (namedView != null)
                {
                    return namedView.PublishedName;
                }
                // Any other kind of referenced entity is an error for this attribute and throws.
                throw new NotSupportedException("Cannot get occurrence name because the type of child occurrence is not supported.");
            }
            var component = (ICadComponentOccurrence)nativeAndDynamicObjectContext;
            var instance = component.Instance;
            var product = component.OwnerCadDoc.GetProduct();
            
            //If parent is the product, use the assembly name instead
            if (component == product.RootOccurrence)
            {
                return NameHelpers.FormatDisplayName(product.RootAssembly.PublishedName, product.RootAssembly.PublishedName);
            }
            // The instance's own published name and the referenced definition's name are both
            // passed to FormatDisplayName. How they are combined is decided there.
            return NameHelpers.FormatDisplayName(instance.PublishedName, instance.ReferencedEntity.PublishedName);
        }

        /// <summary>
        /// Converts the breadcrumb path depth to a structure depth by integer halving. For example,
        /// a component occurrence with path depth 5 gives (5-1)/2 = 2.
        /// </summary>
        private static object GetOccurrenceDepth(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            var childOccurrence = nativeAndDynamicObjectContext as ICadChildOccurrence;
            if (childOccurrence != null)
            {
                // A child occurrence is counted one level below its parent. For example, a parent
                // with path depth 5 gives 2 + 1 = 3.
                return (childOccurrence.Parent.BreadCrumbPath.Depth - 1) / 2 + 1;
            }
            return (((ICadComponentOccurrence)nativeAndDynamicObjectContext).BreadCrumbPath.Depth - 1) / 2;
        }

        /// <summary>
        /// Turns the occurrence's TypeOfEntity into display text through EntityTypeHelpers.
        /// </summary>
        private static object GetEntityType(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            var occurrence = (ICadOccurrence)nativeAndDynamicObjectContext;
            return EntityTypeHelpers.GetOccurrenceText(occurrence.TypeOfEntity);
        }

        /// <summary>
        /// Counts direct child nodes of every kind. Assemblies also count component nodes, and
        /// parts count only GD&amp;T, view and supplemental nodes.
        /// </summary>
        private static object GetNumberOfChildren(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            var assemblyOccurrence = nativeAndDynamicObjectContext as ICadAssemblyOccurrence;
            if (assemblyOccurrence != null)
            {
                // For example, an assembly with 4 component nodes, 2 GD&T nodes, 1 view node and 0
                // supplemental nodes reports 7.
                return assemblyOccurrence.NodeCount +
                    assemblyOccurrence.GdtNodesCount +
                    assemblyOccurrence.ViewNodesCount +
                    assemblyOccurrence.SupplementalGeometryNodesCount;
            }
            var partOccurrence = nativeAndDynamicObjectContext as ICadPartOccurrence;
            if (partOccurrence != null)
            {
                return partOccurrence.GdtNodesCount +
                     partOccurrence.ViewNodesCount +
                     partOccurrence.SupplementalGeometryNodesCount;
            }
            // Occurrences that are neither assembly nor part occurrences report 0 children.
            return 0;
        }

        /// <summary>
        /// Reads the occurrence's deleted flag directly. This attribute has no setter.
        /// </summary>
        private static object GetIsDeleted(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            return ((ICadOccurrence)nativeAndDynamicObjectContext).IsDeleted;
        }

        private static string GetPublishedName(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            return ((ICadDagBase)nativeAndDynamicObjectContext).PublishedName;
        }

        /// <summary>
        /// A null value is stored as an empty string. Only a revert restores the imported name.
        /// </summary>
        private static void SetPublishedName(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId, object value)
        {
            if (value == null)
            {
                value = "";
            }
            ((ICadDagBase) nativeAndDynamicObjectContext).PublishedName = (string)value;
        }

        /// <summary>
        /// Restores OriginalPublishedName and ignores the value argument. This differs from the
        /// supplemental and view name reverts, which set null.
        /// </summary>
        private static void RevertPublishedName(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeid, object value)
        {
            ((ICadDagBase)nativeAndDynamicObjectContext).PublishedName = ((ICadDagBase)nativeAndDynamicObjectContext).OriginalPublishedName;
        }

        /// <summary>
        /// DisplayName and SimpleDisplayName return the same resource string.
        /// </summary>
        public override string DisplayName
        {
            get { return Resources.StandardAttributeDataConnectorName; }
        }

        public override string SimpleDisplayName
        {
            get { return Resources.StandardAttributeDataConnectorName; }
        }
    }
}
