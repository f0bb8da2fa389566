/*
 * Reads a document's current settings into one DocumentSettingsInfo. GetGeneralSettings first
 * fills the four unit names, then branches on DocumentType to a per-type reader that fills the
 * same object in place. Each per-type reader calls the shared readers for sketch, display,
 * parameter, BOM and drawing-only settings, and those readers build and return their own
 * sub-objects. Every reader wraps its property reads in a try/catch that logs under
 * "DocumentTools" and keeps whatever was filled before the failure, so a failed read leaves a
 * partly filled result rather than throwing. Enum values are stored as their ToString names, which
 * the update side can parse back.
 */
using System;

using Microsoft.Extensions.Logging;

using Microsoft.Extensions.Logging;
using Autodesk.Inventor.McpFramework;

namespace Autodesk.Inventor.Mcp.Utilities;

using Inventor = global::Inventor;

internal static partial class DocumentSettingsUtil
{
    #region Read

    /// <summary>
    /// The doc argument must not be null. The units block would catch the null, but the
    /// DocumentType checks after it are outside any try and would throw. A document type other than
    /// the four handled here comes back with only the unit fields filled.
    /// </summary>
    internal static DocumentSettingsInfo GetGeneralSettings(Inventor.Document doc)
    {
        var settings = new DocumentSettingsInfo();
        try
        {
            var unitsOfMeasure = doc.UnitsOfMeasure;
            // Unit enums are turned into strings by the document's own
            // UnitsOfMeasure.GetStringFromType, not by Enum.ToString, so the text is whatever that
            // call returns for each unit type.
            settings.LengthUnits = unitsOfMeasure.GetStringFromType(unitsOfMeasure.LengthUnits);
            settings.AngleUnits = unitsOfMeasure.GetStringFromType(unitsOfMeasure.AngleUnits);
            settings.MassUnits = unitsOfMeasure.GetStringFromType(unitsOfMeasure.MassUnits);
            settings.TimeUnits = unitsOfMeasure.GetStringFromType(unitsOfMeasure.TimeUnits);
        }
        catch (Exception ex)
        {
            // The error is logged and reading continues, so the per-type settings are still
            // collected even when the units could not be read.
            LoggerService.Get("DocumentTools").LogError(ex, "Error getting units settings");
        }

        // The `as` casts match the DocumentType just checked. Each per-type reader still guards
        // against a null argument and returns without touching settings.
        if (doc.DocumentType == Inventor.DocumentTypeEnum.kPartDocumentObject)
        {
            GetPartSettings(doc as Inventor.PartDocument, settings);
        }
        else if (doc.DocumentType == Inventor.DocumentTypeEnum.kAssemblyDocumentObject)
        {
            GetAssemblySettings(doc as Inventor.AssemblyDocument, settings);
        }
        else if (doc.DocumentType == Inventor.DocumentTypeEnum.kDrawingDocumentObject)
        {
            GetDrawingSettings(doc as Inventor.DrawingDocument, settings);
        }
        else if (doc.DocumentType == Inventor.DocumentTypeEnum.kPresentationDocumentObject)
        {
            GetPresentationSettings(doc as Inventor.PresentationDocument, settings);
        }

        return settings;
    }

    /// <summary>
    /// Of the four per-type readers, only the part reader fills ActiveMaterial and
    /// ActiveAppearance. All reads share one try, so an exception partway leaves the earlier fields
    /// set and the later ones unset.
    /// </summary>
    private static void GetPartSettings(Inventor.PartDocument? partDoc, DocumentSettingsInfo settings)
    {
        if (partDoc == null) return;
        try
        {
            // For parts and assemblies the annotation standard is stored exactly as the document's
            // ActiveAnnotationsStandard returns it. Drawings instead take the name of the
            // StylesManager's active standard style.
            settings.ActiveStandardStyle = partDoc.ActiveAnnotationsStandard;
            settings.ActiveLightingStyle = partDoc.ActiveLightingStyle?.Name;
            settings.ActiveMaterial = partDoc.ActiveMaterial?.Name;
            settings.ActiveAppearance = partDoc.ActiveAppearance?.DisplayName;
            // The BOM structure enum and the BOMQuantity object both come from the component
            // definition; GetBOMSettings turns them into strings.
            settings.BOMSettings = GetBOMSettings(
                partDoc.ComponentDefinition.BOMStructure,
                partDoc.ComponentDefinition.BOMQuantity);

            // The document type is passed so the sketch reader can skip the line-weight properties
            // for drawings.
            settings.SketchSettings = GetSketchSettings(Inventor.DocumentTypeEnum.kPartDocumentObject, partDoc.SketchSettings);
            settings.DisplaySettings = GetDisplaySettings(partDoc.DisplaySettings);
            settings.ParameterSettings = GetParameterSettings(partDoc.ComponentDefinition.Parameters);
        }
        catch (Exception ex)
        {
            LoggerService.Get("DocumentTools").LogError(ex, "Error getting part settings");
        }
    }
    /// <summary>
    /// Fills the same fields as the part reader except material and appearance. Parameters are
    /// taken from the component definition.
    /// </summary>
    private static void GetAssemblySettings(Inventor.AssemblyDocument? asmDoc, DocumentSettingsInfo settings)
    {
        if (asmDoc == null) return;
        try
        {
            settings.ActiveStandardStyle = asmDoc.ActiveAnnotationsStandard;
            settings.ActiveLightingStyle = asmDoc.ActiveLightingStyle?.Name;
            settings.BOMSettings = GetBOMSettings(
                asmDoc.ComponentDefinition.BOMStructure,
                asmDoc.ComponentDefinition.BOMQuantity);
            settings.SketchSettings = GetSketchSettings(Inventor.DocumentTypeEnum.kAssemblyDocumentObject, asmDoc.SketchSettings);
            settings.DisplaySettings = GetDisplaySettings(asmDoc.DisplaySettings);
            settings.ParameterSettings = GetParameterSettings(asmDoc.ComponentDefinition.Parameters);
        }
        catch (Exception ex)
        {
            LoggerService.Get("DocumentTools").LogError(ex, "Error getting assembly settings");
        }
    }
    /// <summary>
    /// Drawings have no lighting, material, appearance or display settings here. Instead they fill
    /// DrawingSettings, and their parameters come from the document itself rather than from a
    /// component definition.
    /// </summary>
    private static void GetDrawingSettings(Inventor.DrawingDocument? drawingDoc, DocumentSettingsInfo settings)
    {
        if (drawingDoc == null) return;
        try
        {
            // The null-conditional chain leaves ActiveStandardStyle null when there is no
            // StylesManager or no active style, instead of throwing.
            settings.ActiveStandardStyle = drawingDoc.StylesManager?.ActiveStandardStyle?.Name;
            // No light styles or active material/appearance for drawings
            settings.SketchSettings = GetSketchSettings(Inventor.DocumentTypeEnum.kDrawingDocumentObject, drawingDoc.SketchSettings);
            // No DisplaySettings for drawings
            settings.DrawingSettings = GetDrawingSpecificSettings(drawingDoc);
            settings.ParameterSettings = GetParameterSettings(drawingDoc.Parameters);
        }
        catch (Exception ex)
        {
            LoggerService.Get("DocumentTools").LogError(ex, "Error getting drawing settings");
        }
    }
    /// <summary>
    /// Presentations fill only the lighting style and display settings. Sketch, parameter and BOM
    /// fields stay unset.
    /// </summary>
    private static void GetPresentationSettings(Inventor.PresentationDocument? presDoc, DocumentSettingsInfo settings)
    {
        if (presDoc == null) return;
        try
        {
            settings.ActiveLightingStyle = presDoc.ActiveLightingStyle?.Name;
            settings.DisplaySettings = GetDisplaySettings(presDoc.DisplaySettings);
            // No standard style overrides, active material/appearance for presentations
            // No sketch settings for presentations
        }
        catch (Exception ex)
        {
            LoggerService.Get("DocumentTools").LogError(ex, "Error getting presentation settings");
        }
    }
    /// <summary>
    /// Returns null only when sketchSettings is null. Otherwise it always returns an object, which
    /// may be partly filled if a read throws.
    /// </summary>
    private static SketchSettingsInfo? GetSketchSettings(Inventor.DocumentTypeEnum documentType, Inventor.SketchSettings? sketchSettings)
    {
        if (sketchSettings == null) return null;

        var sketch = new SketchSettingsInfo();
        try
        {
            // Get basic snap spacing values (applies to all document types)
            sketch.XSnapSpacing = sketchSettings.XSnapSpacing;
            // The snap spacings are copied as the strings the sketch settings hold, and the update
            // side compares them as strings.
            sketch.YSnapSpacing = sketchSettings.YSnapSpacing;

            // Get grid settings (applies to all document types)
            sketch.MinorLinesPerMajorGridLine = sketchSettings.MinorLinesPerMajorGridLine;
            sketch.SnapsPerMinorGrid = sketchSettings.SnapsPerMinorGrid;

            // Get line weight settings (only for part and assembly documents)
            // Drawing documents don't have LineWeight properties
            if (documentType != Inventor.DocumentTypeEnum.kDrawingDocumentObject)
            {
                // The line-weight fields stay unset for drawings because of the document-type
                // check above.
                sketch.DisplayLineWeights = sketchSettings.DisplayLineWeights;
                sketch.LineWeightType = sketchSettings.LineWeightType.ToString();
            }
        }
        catch (Exception ex)
        {
            LoggerService.Get("DocumentTools").LogError(ex, "Error getting sketch settings");
        }

        return sketch;
    }
    /// <summary>
    /// Returns null only for a null input. The NewWindow* properties are read into fields without
    /// that prefix, and the update side writes them back to the same NewWindow* properties.
    /// </summary>
    private static DisplaySettingsInfo? GetDisplaySettings(Inventor.DisplaySettings? displaySettings)
    {
        if (displaySettings == null) return null;

        var display = new DisplaySettingsInfo();
        try
        {
            // Enum values are stored as their ToString names. The update side's TryParseEnum
            // accepts these names back, ignoring case.
            display.DisplayMode = displaySettings.NewWindowDisplayMode.ToString();
            display.ProjectionType = displaySettings.NewWindowProjectionType.ToString();
            display.RayTracingEnabled = displaySettings.UseRayTracingForRealisticDisplay;
            display.RayTracingQuality = displaySettings.RayTracingQuality.ToString();
            display.ShowAmbientShadows = displaySettings.NewWindowShowAmbientShadows;
            display.ShowGroundPlane = displaySettings.NewWindowShowGroundPlane;
            display.ShowGroundReflections = displaySettings.NewWindowShowGroundReflections;
            display.ShowGroundShadows = displaySettings.NewWindowShowGroundShadows;
            display.ShowObjectShadows = displaySettings.NewWindowShowObjectShadows;
            display.TexturesEnabled = displaySettings.AreTexturesOn;
            display.DisplaySilhouettes = displaySettings.DisplaySilhouettes;
            // Colours go through ObjectInfoUtil.ColorToString, the same conversion used for the
            // drawing and sheet colours, so all colour fields share one text form.
            display.EdgeColor = ObjectInfoUtil.ColorToString(displaySettings.EdgeColor);
            display.HiddenLineDimmingPercent = displaySettings.HiddenLineDimmingPercent;
            display.DepthDimmingEnabled = displaySettings.DepthDimming;
        }
        catch (Exception ex)
        {
            LoggerService.Get("DocumentTools").LogError(ex, "Error getting display settings");
        }

        return display;
    }
    /// <summary>
    /// Returns null only for a null Parameters collection. Precision values, display type and the
    /// expression flag are copied, and the sub-collections are reduced to counts.
    /// </summary>
    private static ParameterSettingsInfo? GetParameterSettings(Inventor.Parameters? parameters)
    {
        if (parameters == null) return null;

        var param = new ParameterSettingsInfo();
        try
        {
            param.AngularDimensionPrecision = parameters.AngularDimensionPrecision;
            param.LinearDimensionPrecision = parameters.LinearDimensionPrecision;
            param.DimensionDisplayType = parameters.DimensionDisplayType.ToString();
            param.DisplayParameterAsExpression = parameters.DisplayParameterAsExpression;
            param.TotalParameterCount = parameters.Count;
            // The file list is created before the counts and the loop, so it is non-null and empty
            // when the document has no parameter tables, as long as the reads above it did not
            // throw.
            param.ExternalParameterTableFiles = [];
            // Each `?.Count ?? 0` turns a missing collection into a count of zero instead of an
            // exception.
            param.ExternalParameterTableCount = parameters.ParameterTables?.Count ?? 0;
            param.ExportStandardTolerances = parameters.ExportStandardTolerances;
            param.CustomParameterGroupsCount = parameters.CustomParameterGroups?.Count ?? 0;
            param.DerivedParameterTablesCount = parameters.DerivedParameterTables?.Count ?? 0;
            param.FinishParametersCount = parameters.FinishParameters?.Count ?? 0;
            param.ModelParametersCount = parameters.ModelParameters?.Count ?? 0;
            param.ReferenceParametersCount = parameters.ReferenceParameters?.Count ?? 0;
            param.UserParametersCount = parameters.UserParameters?.Count ?? 0;
            param.UseStandardTolerances = parameters.UseStandardTolerances;


            // Get external parameter table file paths (FileName property, not Name)
            if (parameters.ParameterTables != null && parameters.ParameterTables.Count > 0)
            {
                // Inventor collections are indexed from 1, so the loop runs from 1 to Count
                // inclusive. With Count = 2 it reads [1] and [2].
                for (int i = 1; i <= parameters.ParameterTables.Count; i++)
                {
                    var fileName = parameters.ParameterTables[i].FileName;
                    // Blank file names are skipped, so ExternalParameterTableFiles can hold fewer
                    // entries than ExternalParameterTableCount.
                    if (!string.IsNullOrWhiteSpace(fileName))
                    {
                        param.ExternalParameterTableFiles.Add(fileName);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            LoggerService.Get("DocumentTools").LogError(ex, "Error getting parameter settings");
        }

        return param;
    }
    /// <summary>
    /// Returns null when the BOMQuantity object is null. The structure is an enum value and cannot
    /// be null, so it is always written as its name.
    /// </summary>
    private static BomSettingsInfo? GetBOMSettings(Inventor.BOMStructureEnum bomStructure, Inventor.BOMQuantity bomQuantity)
    {
        if (bomQuantity == null) return null;

        var bom = new BomSettingsInfo();
        try
        {
            // Get BOM structure
            bom.BOMStructure = bomStructure.ToString();

            // Get BOM quantity settings using GetBaseQuantity method
            bomQuantity.GetBaseQuantity(out var quantityType, out var baseQuantity);
            // GetBaseQuantity returns the quantity type and the base-quantity object together, and
            // the type decides how the object is read below.
            bom.BOMQuantityType = quantityType.ToString();

            // Get unit quantity (NOT editable - Read Only)
            bom.BOMUnitQuantity = bomQuantity.UnitQuantity;

            // Handle base quantity based on type
            if (quantityType == Inventor.BOMQuantityTypeEnum.kParameterBOMQuantity)
            {
                // If it's a parameter type, baseQuantity should be a Parameter object
                if (baseQuantity is Inventor.Parameter parameter)
                {
                    // For a parameter-based quantity, the reported base quantity is the
                    // parameter's name and the units come from BOMQuantity.BaseUnits.
                    bom.BOMBaseQuantity = parameter.Name; // Parameter name
                    bom.BOMBaseUnits = bomQuantity.BaseUnits; // Parameter units (Editable)
                }
                else
                {
                    // Fallback if baseQuantity is not a parameter
                    bom.BOMBaseQuantity = "Each";
                    // A parameter-type quantity whose base object is not a Parameter is reported
                    // the same way as the "Each" case below.
                    bom.BOMBaseUnits = "Each";
                }
            }
            else
            {
                // For non-parameter types (kEachBOMQuantity)
                bom.BOMBaseQuantity = "Each"; // Fixed as "Each" for constant quantity
                // The update side treats the literal "Each" in BOMBaseQuantity as "no parameter",
                // so this value round-trips to kEachBOMQuantity.
                bom.BOMBaseUnits = "Each"; // "Each" unit (Editable)
            }
        }
        catch (Exception ex)
        {
            LoggerService.Get("DocumentTools").LogError(ex, "Error getting BOM quantity settings");
        }

        return bom;
    }
    /// <summary>
    /// Returns null only for a null drawing. Drawing settings and sheet settings are read in two
    /// separate try blocks, so a failure in the first still lets the sheet colours and label be
    /// read.
    /// </summary>
    private static DrawingSettingsInfo? GetDrawingSpecificSettings(Inventor.DrawingDocument? drawingDoc)
    {
        if (drawingDoc == null) return null;

        var drawingInfo = new DrawingSettingsInfo();
        try
        {
            // Get DrawingSettings
            var drawingSettings = drawingDoc.DrawingSettings;

            drawingInfo.AlwaysUseBitmapsForShadedViews = drawingSettings.AlwaysUseBitmapsForShadedViews;
            drawingInfo.ApplySpecularEffect = drawingSettings.ApplySpecularEffect;
            drawingInfo.BitmapResolution = drawingSettings.BitmapResolution.ToString();
            drawingInfo.CrossHatchClipping = drawingSettings.CrossHatchClipping;
            drawingInfo.CustomPropertySourceFile = drawingSettings.CustomPropertySourceFile;
            drawingInfo.DeferUpdates = drawingSettings.DeferUpdates;
            drawingInfo.DimensionTextAlignment = drawingSettings.DimensionTextAlignment.ToString();
            drawingInfo.HighlightInvalidAnnotations = drawingSettings.HighlightInvalidAnnotations;
            drawingInfo.InvalidFeatureBasedAnnotationsColor = ObjectInfoUtil.ColorToString(drawingSettings.InvalidFeatureBasedAnnotationsColor);
            drawingInfo.PreserveOrphanedAnnotations = drawingSettings.PreserveOrphanedAnnotations;
            drawingInfo.ReflectionEnvironmentFilePath = drawingSettings.ReflectionEnvironmentFilePath;
            drawingInfo.ReflectionEnvironmentUseApplicationOptions = drawingSettings.ReflectionEnvironmentUseApplicationOptions;
        }
        catch (Exception ex)
        {
            LoggerService.Get("DocumentTools").LogError(ex, "Error getting drawing settings");
        }

        // The SheetSettingsInfo is created only after drawingDoc.SheetSettings has been read, so
        // if that read throws, drawingInfo.SheetSettings is never assigned.
        try
        {
            // Get SheetSettings for drawing documents
            var sheetSettings = drawingDoc.SheetSettings;

            // Get current sheet information using the actual SheetSettings properties
            drawingInfo.SheetSettings = new SheetSettingsInfo();
            drawingInfo.SheetSettings.SheetLabel = sheetSettings.SheetLabel;
            drawingInfo.SheetSettings.SheetColor = ObjectInfoUtil.ColorToString(sheetSettings.SheetColor);
            drawingInfo.SheetSettings.SheetOutlineColor = ObjectInfoUtil.ColorToString(sheetSettings.SheetOutlineColor);
            drawingInfo.SheetSettings.SheetEntityHighlightColor = ObjectInfoUtil.ColorToString(sheetSettings.SheetEntityHighlightColor);
            drawingInfo.SheetSettings.SheetEntitySelectionColor = ObjectInfoUtil.ColorToString(sheetSettings.SheetEntitySelectionColor);
        }
        catch (Exception ex)
        {
            LoggerService.Get("DocumentTools").LogError(ex, "Error getting sheet info and settings");
        }

        return drawingInfo;
    }
    #endregion
}
