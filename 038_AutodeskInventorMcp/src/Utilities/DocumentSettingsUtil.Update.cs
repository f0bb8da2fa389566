/*
 * Writes a partly filled DocumentSettingsInfo back onto an Inventor document and reports what
 * changed. ApplyGeneralSettingsUpdates applies units first, then a per-document-type handler for
 * styles, lighting, material, appearance and BOM, then the sketch, display, drawing-only and
 * parameter groups for the document types that have them. A field is written only when the request
 * supplies it (a non-blank string or a HasValue nullable) and, for most fields, only when it
 * differs from the current value. Each change is recorded in result.UpdatedSettings under a dotted
 * key such as "general.lengthUnits", and each rejected or failed request adds a text line to
 * result.Warnings. Strings that name enums go through TryParseEnum. The unit, style, lighting,
 * material, appearance and BOM-quantity helpers catch exceptions and turn them into warnings. The
 * sketch, display, parameter and drawing-only helpers have no try, so their exceptions reach the
 * caller.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Extensions.Logging;
using Autodesk.Inventor.McpFramework;

namespace Autodesk.Inventor.Mcp.Utilities;

using Inventor = global::Inventor;

internal static partial class DocumentSettingsUtil
{
    #region Write

    /// <summary>
    /// Returns without changes if doc, update or result is null. invApp is passed down for colour
    /// parsing and for material and appearance lookup. The groups below run in a fixed order, so a
    /// later group still runs after an earlier one only added warnings.
    /// </summary>
    internal static void ApplyGeneralSettingsUpdates(Inventor.Application invApp, Inventor.Document doc, DocumentSettingsInfo update, UpdateDocumentSettings result)
    {
        if (doc == null || update == null || result == null)
        {
            return;
        }

        try
        {
            // A failure here adds one generic warning and does not stop the rest of the update.
            ApplyUnitsUpdates(doc.UnitsOfMeasure, update, result);
        }
        catch (Exception ex)
        {
            LoggerService.Get("DocumentTools").LogError(ex, "Error updating unit settings");
            result.Warnings.Add("Failed to update document units.");
        }

        // The document type is chosen with `is` type tests here, while the read side compares
        // DocumentType. Any other document type gets only the units and no per-type changes.
        if (doc is Inventor.PartDocument partDoc)
        {
            ApplyPartSettingsUpdates(invApp, partDoc, update, result);
        }
        else if (doc is Inventor.AssemblyDocument asmDoc)
        {
            ApplyAssemblySettingsUpdates(invApp, asmDoc, update, result);
        }
        else if (doc is Inventor.DrawingDocument drawingDoc)
        {
            ApplyDrawingSettingsUpdates(invApp, drawingDoc, update, result);
        }
        else if (doc is Inventor.PresentationDocument presentationDoc)
        {
            ApplyPresentationSettingsUpdates(invApp, presentationDoc, update, result);
        }

        // Only parts, assemblies and drawings supply SketchSettings. Sketch settings requested for
        // a presentation are dropped without a warning.
        if (update.SketchSettings != null)
        {
            Inventor.SketchSettings? sketchSettings = null;
            if (doc is Inventor.PartDocument p) sketchSettings = p.SketchSettings;
            else if (doc is Inventor.AssemblyDocument a) sketchSettings = a.SketchSettings;
            else if (doc is Inventor.DrawingDocument d) sketchSettings = d.SketchSettings;

            if (sketchSettings != null)
            {
                ApplySketchSettingsUpdates(sketchSettings, update.SketchSettings, result, "general.sketchSettings");
            }
        }

        // Drawings have no display settings here, so display settings requested for a drawing are
        // dropped without a warning.
        if (update.DisplaySettings != null)
        {
            Inventor.DisplaySettings? displaySettings = null;
            if (doc is Inventor.PartDocument p) displaySettings = p.DisplaySettings;
            else if (doc is Inventor.AssemblyDocument a) displaySettings = a.DisplaySettings;
            else if (doc is Inventor.PresentationDocument pres) displaySettings = pres.DisplaySettings;

            if (displaySettings != null)
            {
                ApplyDisplaySettingsUpdates(invApp, displaySettings, update.DisplaySettings, result, "general.displaySettings");
            }
        }

        // Handle drawing-specific settings (including SheetLabel)
        if (doc is Inventor.DrawingDocument drawingDocument && update.DrawingSettings != null)
        {
            // Drawing-only settings are applied only when the document really is a drawing. For
            // other types, update.DrawingSettings is ignored.
            ApplyDrawingSpecificUpdates(invApp, drawingDocument, update.DrawingSettings, result);
        }

        // Presentations have no Parameters source here, so parameter settings requested for one
        // are ignored.
        if (update.ParameterSettings != null)
        {
            Inventor.Parameters? parameters = null;
            if (doc is Inventor.PartDocument p) parameters = p.ComponentDefinition.Parameters;
            else if (doc is Inventor.AssemblyDocument a) parameters = a.ComponentDefinition.Parameters;
            else if (doc is Inventor.DrawingDocument d) parameters = d.Parameters;

            if (parameters != null)
            {
                ApplyParameterSettingsUpdates(parameters, update.ParameterSettings, result, "general.parameterSettings");
            }
        }
    }

    /// <summary>
    /// Each of the four units is handled on its own through UpdateUnit, with getter and setter
    /// lambdas over the same UnitsOfMeasure. One bad unit string only adds a warning for its own
    /// key.
    /// </summary>
    private static void ApplyUnitsUpdates(Inventor.UnitsOfMeasure? units, DocumentSettingsInfo update, UpdateDocumentSettings result)
    {
        if (units == null || update == null)
        {
            return;
        }

        UpdateUnit(units, update.LengthUnits, () => units.LengthUnits, value => units.LengthUnits = value, "general.lengthUnits", result);
        UpdateUnit(units, update.AngleUnits, () => units.AngleUnits, value => units.AngleUnits = value, "general.angleUnits", result);
        UpdateUnit(units, update.MassUnits, () => units.MassUnits, value => units.MassUnits = value, "general.massUnits", result);
        UpdateUnit(units, update.TimeUnits, () => units.TimeUnits, value => units.TimeUnits = value, "general.timeUnits", result);
    }

    /// <summary>
    /// Blank requests are skipped. A string that cannot be resolved returns after
    /// TryResolveUnitsType has already added the warning. The recorded value is the normalized
    /// string from GetStringFromType, or the enum name if there is none, not the raw request.
    /// </summary>
    private static void UpdateUnit(
        Inventor.UnitsOfMeasure units,
        string? requestedValue,
        Func<Inventor.UnitsTypeEnum> getter,
        Action<Inventor.UnitsTypeEnum> setter,
        string propertyKey,
        UpdateDocumentSettings result)
    {
        if (string.IsNullOrWhiteSpace(requestedValue) || units == null || getter == null || setter == null)
        {
            return;
        }

        if (!TryResolveUnitsType(units, requestedValue, propertyKey, result, out var resolved, out var normalized))
        {
            return;
        }

        try
        {
            // Setting a unit the document already uses records nothing in UpdatedSettings.
            if (getter() != resolved)
            {
                setter(resolved);
                result.UpdatedSettings[propertyKey] = normalized ?? resolved.ToString();
            }
        }
        catch (Exception ex)
        {
            LoggerService.Get("DocumentTools").LogError(ex, "Failed to update unit {PropertyKey} to {RequestedValue}", propertyKey, requestedValue);
            result.Warnings.Add($"Failed to set '{propertyKey}' to '{requestedValue}'.");
        }
    }

    /// <summary>
    /// Order for parts: standard style, lighting, material, appearance, then BOM structure and BOM
    /// quantity. Each step is independent, so a warning from one does not skip the others.
    /// </summary>
    private static void ApplyPartSettingsUpdates(
        Inventor.Application invApp,
        Inventor.PartDocument? partDoc,
        DocumentSettingsInfo update,
        UpdateDocumentSettings result)
    {
        if (partDoc == null || update == null)
        {
            return;
        }

        // The standard style is a plain string property, set and compared case-insensitively
        // through lambdas over the part document.
        ApplyActiveStandardStyle(
            () => partDoc.ActiveAnnotationsStandard,
            value => partDoc.ActiveAnnotationsStandard = value,
            update.ActiveStandardStyle,
            result,
            "general.activeStandardStyle");

        TrySetLightingStyle(
            "general.activeLightingStyle",
            update.ActiveLightingStyle,
            partDoc.LightingStyles,
            style => partDoc.ActiveLightingStyle = style,
            result);

        // invApp is needed so the material can be looked up in the application's asset libraries
        // when the document does not hold it.
        TrySetMaterial(invApp, partDoc, update.ActiveMaterial, result, "general.activeMaterial");
        TrySetAppearance(invApp, partDoc, update.ActiveAppearance, result, "general.activeAppearance");

        // BOM structure applies to part and assembly components (not for drawings/presentations).
        TrySetBomStructure(partDoc.ComponentDefinition, update, result);
        // BOM quantity settings are not gated on structure parse (avoids partial-apply skip).
        TrySetBomQuantitySettings(partDoc.ComponentDefinition.BOMQuantity, partDoc.ComponentDefinition.Parameters, update, result);
    }

    /// <summary>
    /// Applies the same steps as the part handler except material and appearance, which only parts
    /// support here.
    /// </summary>
    private static void ApplyAssemblySettingsUpdates(
        Inventor.Application invApp,
        Inventor.AssemblyDocument? asmDoc,
        DocumentSettingsInfo update,
        UpdateDocumentSettings result)
    {
        if (asmDoc == null || update == null)
        {
            return;
        }

        ApplyActiveStandardStyle(
            () => asmDoc.ActiveAnnotationsStandard,
            value => asmDoc.ActiveAnnotationsStandard = value,
            update.ActiveStandardStyle,
            result,
            "general.activeStandardStyle");

        TrySetLightingStyle(
            "general.activeLightingStyle",
            update.ActiveLightingStyle,
            asmDoc.LightingStyles,
            style => asmDoc.ActiveLightingStyle = style,
            result);

        // BOM structure and quantity are separate calls, so an invalid structure string does not
        // block a valid quantity request.
        TrySetBomStructure(asmDoc.ComponentDefinition, update, result);
        // BOM quantity settings are not gated on structure parse (avoids partial-apply skip).
        TrySetBomQuantitySettings(asmDoc.ComponentDefinition.BOMQuantity, asmDoc.ComponentDefinition.Parameters, update, result);
    }

    /// <summary>
    /// Drawings take their standard style as a style object from StylesManager.StandardStyles, not
    /// as a string. The other drawing fields are applied later by ApplyDrawingSpecificUpdates.
    /// </summary>
    private static void ApplyDrawingSettingsUpdates(
        Inventor.Application invApp,
        Inventor.DrawingDocument? drawingDoc,
        DocumentSettingsInfo update,
        UpdateDocumentSettings result)
    {
        if (drawingDoc == null || update == null)
        {
            return;
        }

        if (!string.IsNullOrWhiteSpace(update.ActiveStandardStyle))
        {
            try
            {
                var stylesManager = drawingDoc.StylesManager;
                Inventor.DrawingStandardStyle? selectedStyle = null;

                // The first style whose name matches, ignoring case, wins. A name that matches no
                // style adds a "not found" warning and changes nothing.
                foreach (Inventor.DrawingStandardStyle style in stylesManager.StandardStyles)
                {
                    if (string.Equals(style.Name, update.ActiveStandardStyle, StringComparison.OrdinalIgnoreCase))
                    {
                        selectedStyle = style;
                        break;
                    }
                }

                if (selectedStyle == null)
                {
                    result.Warnings.Add($"Standard style '{update.ActiveStandardStyle}' not found.");
                }
                else if (!ReferenceEquals(stylesManager.ActiveStandardStyle, selectedStyle))
                {
                    // The style is assigned and recorded only when the matched style is not
                    // already the active style object.
                    stylesManager.ActiveStandardStyle = selectedStyle;
                    result.UpdatedSettings["general.activeStandardStyle"] = selectedStyle.Name;
                }
            }
            catch (Exception ex)
            {
                LoggerService.Get("DocumentTools").LogError(ex, "Failed to set drawing standard style to {StyleName}", update.ActiveStandardStyle);
                result.Warnings.Add($"Failed to set drawing standard style '{update.ActiveStandardStyle}'.");
            }
        }
    }

    /// <summary>
    /// Presentations support only the lighting style among the per-type settings.
    /// </summary>
    private static void ApplyPresentationSettingsUpdates(
        Inventor.Application invApp,
        Inventor.PresentationDocument? presDoc,
        DocumentSettingsInfo update,
        UpdateDocumentSettings result)
    {
        if (presDoc == null || update == null)
        {
            return;
        }

        TrySetLightingStyle(
            "general.activeLightingStyle",
            update.ActiveLightingStyle,
            presDoc.LightingStyles,
            style => presDoc.ActiveLightingStyle = style,
            result);
    }

    /// <summary>
    /// Snap spacings are strings compared case-insensitively with the current value. The grid
    /// counts and the line-weight flag are compared by value. Each change records the value read
    /// back from sketchSettings after the write.
    /// </summary>
    private static void ApplySketchSettingsUpdates(
        Inventor.SketchSettings? sketchSettings,
        SketchSettingsInfo update,
        UpdateDocumentSettings result,
        string prefix)
    {
        if (sketchSettings == null || update == null)
        {
            return;
        }

        if (!string.IsNullOrWhiteSpace(update.XSnapSpacing)
            && !string.Equals(sketchSettings.XSnapSpacing, update.XSnapSpacing, StringComparison.OrdinalIgnoreCase))
        {
            sketchSettings.XSnapSpacing = update.XSnapSpacing;
            // The recorded value is read back from the sketch settings after the write, so the
            // result shows what the document now holds rather than the raw request.
            result.UpdatedSettings[$"{prefix}.xSnapSpacing"] = sketchSettings.XSnapSpacing;
        }

        if (!string.IsNullOrWhiteSpace(update.YSnapSpacing)
            && !string.Equals(sketchSettings.YSnapSpacing, update.YSnapSpacing, StringComparison.OrdinalIgnoreCase))
        {
            sketchSettings.YSnapSpacing = update.YSnapSpacing;
            result.UpdatedSettings[$"{prefix}.ySnapSpacing"] = sketchSettings.YSnapSpacing;
        }

        if (update.MinorLinesPerMajorGridLine.HasValue
            && sketchSettings.MinorLinesPerMajorGridLine != update.MinorLinesPerMajorGridLine.Value)
        {
            sketchSettings.MinorLinesPerMajorGridLine = update.MinorLinesPerMajorGridLine.Value;
            result.UpdatedSettings[$"{prefix}.minorLinesPerMajorGridLine"] = sketchSettings.MinorLinesPerMajorGridLine.ToString(CultureInfo.InvariantCulture);
        }

        if (update.SnapsPerMinorGrid.HasValue
            && sketchSettings.SnapsPerMinorGrid != update.SnapsPerMinorGrid.Value)
        {
            sketchSettings.SnapsPerMinorGrid = update.SnapsPerMinorGrid.Value;
            result.UpdatedSettings[$"{prefix}.snapsPerMinorGrid"] = sketchSettings.SnapsPerMinorGrid.ToString(CultureInfo.InvariantCulture);
        }

        if (update.DisplayLineWeights.HasValue
            && sketchSettings.DisplayLineWeights != update.DisplayLineWeights.Value)
        {
            sketchSettings.DisplayLineWeights = update.DisplayLineWeights.Value;
            result.UpdatedSettings[$"{prefix}.displayLineWeights"] = sketchSettings.DisplayLineWeights.ToString();
        }

        // LineWeightType is written only while DisplayLineWeights is true, and that is checked
        // after the flag step above. A request that turns line weights on and sets a type in the
        // same update applies both. A type sent while line weights stay off is ignored without a
        // warning.
        if (!string.IsNullOrWhiteSpace(update.LineWeightType) && sketchSettings.DisplayLineWeights)
        {
            if (TryParseEnum<Inventor.LineWeightTypeEnum>(update.LineWeightType, out var parsed))
            {
                if (sketchSettings.LineWeightType != parsed)
                {
                    sketchSettings.LineWeightType = parsed;
                    result.UpdatedSettings[$"{prefix}.lineWeightType"] = sketchSettings.LineWeightType.ToString();
                }
            }
            else
            {
                result.Warnings.Add($"Invalid lineWeightType '{update.LineWeightType}'.");
            }
        }
    }

    /// <summary>
    /// The three enum fields each follow the same steps: skip if blank, parse, write only if
    /// different, or warn when parsing fails. The boolean fields go through UpdateBoolSetting.
    /// </summary>
    private static void ApplyDisplaySettingsUpdates(
        Inventor.Application invApp,
        Inventor.DisplaySettings? displaySettings,
        DisplaySettingsInfo update,
        UpdateDocumentSettings result,
        string prefix)
    {
        if (displaySettings == null || update == null)
        {
            return;
        }

        if (!string.IsNullOrWhiteSpace(update.DisplayMode))
        {
            if (TryParseEnum<Inventor.DisplayModeEnum>(update.DisplayMode, out var parsed))
            {
                if (displaySettings.NewWindowDisplayMode != parsed)
                {
                    displaySettings.NewWindowDisplayMode = parsed;
                    result.UpdatedSettings[$"{prefix}.displayMode"] = displaySettings.NewWindowDisplayMode.ToString();
                }
            }
            else
            {
                result.Warnings.Add($"Invalid displayMode '{update.DisplayMode}'.");
            }
        }

        if (!string.IsNullOrWhiteSpace(update.ProjectionType))
        {
            if (TryParseEnum<Inventor.ProjectionTypeEnum>(update.ProjectionType, out var parsed))
            {
                if (displaySettings.NewWindowProjectionType != parsed)
                {
                    displaySettings.NewWindowProjectionType = parsed;
                    result.UpdatedSettings[$"{prefix}.projectionType"] = displaySettings.NewWindowProjectionType.ToString();
                }
            }
            else
            {
                result.Warnings.Add($"Invalid projectionType '{update.ProjectionType}'. Valid values: kPerspectiveProjectionType, kOrthographicProjectionType, kPerspectiveProjectionWithOrthoFaces");
            }
        }

        // The current value is read at the call and passed in, so UpdateBoolSetting compares
        // against it without reading the property again.
        UpdateBoolSetting(update.RayTracingEnabled, displaySettings.UseRayTracingForRealisticDisplay, value => displaySettings.UseRayTracingForRealisticDisplay = value, $"{prefix}.rayTracingEnabled", result);

        if (!string.IsNullOrWhiteSpace(update.RayTracingQuality))
        {
            if (TryParseEnum<Inventor.RayTracingQualityEnum>(update.RayTracingQuality, out var parsed))
            {
                if (displaySettings.RayTracingQuality != parsed)
                {
                    displaySettings.RayTracingQuality = parsed;
                    result.UpdatedSettings[$"{prefix}.rayTracingQuality"] = displaySettings.RayTracingQuality.ToString();
                }
            }
            else
            {
                result.Warnings.Add($"Invalid rayTracingQuality '{update.RayTracingQuality}'. Valid values: kLowRayTracingQuality, kMediumRayTracingQuality, kHighRayTracingQuality");
            }
        }

        UpdateBoolSetting(update.ShowAmbientShadows, displaySettings.NewWindowShowAmbientShadows, value => displaySettings.NewWindowShowAmbientShadows = value, $"{prefix}.showAmbientShadows", result);
        UpdateBoolSetting(update.ShowGroundPlane, displaySettings.NewWindowShowGroundPlane, value => displaySettings.NewWindowShowGroundPlane = value, $"{prefix}.showGroundPlane", result);
        UpdateBoolSetting(update.ShowGroundReflections, displaySettings.NewWindowShowGroundReflections, value => displaySettings.NewWindowShowGroundReflections = value, $"{prefix}.showGroundReflections", result);
        UpdateBoolSetting(update.ShowGroundShadows, displaySettings.NewWindowShowGroundShadows, value => displaySettings.NewWindowShowGroundShadows = value, $"{prefix}.showGroundShadows", result);
        UpdateBoolSetting(update.ShowObjectShadows, displaySettings.NewWindowShowObjectShadows, value => displaySettings.NewWindowShowObjectShadows = value, $"{prefix}.showObjectShadows", result);
        UpdateBoolSetting(update.TexturesEnabled, displaySettings.AreTexturesOn, value => displaySettings.AreTexturesOn = value, $"{prefix}.texturesEnabled", result);
        UpdateBoolSetting(update.DisplaySilhouettes, displaySettings.DisplaySilhouettes, value => displaySettings.DisplaySilhouettes = value, $"{prefix}.displaySilhouettes", result);

        // The edge colour is written whenever the string parses, with no comparison to the current
        // colour, so it is recorded even when unchanged.
        if (!string.IsNullOrWhiteSpace(update.EdgeColor))
        {
            var color = ObjectInfoUtil.StringToColor(invApp, update.EdgeColor);
            if (color != null)
            {
                displaySettings.EdgeColor = color;
                result.UpdatedSettings[$"{prefix}.edgeColor"] = ObjectInfoUtil.ColorToString(displaySettings.EdgeColor);
            }
            else
            {
                result?.Warnings.Add($"Unable to parse color '{update.EdgeColor}' for '{prefix}.edgeColor'.");
            }
        }

        // The dimming percent is passed through without any range check; the value read back after
        // the write is what gets recorded.
        if (update.HiddenLineDimmingPercent.HasValue
            && displaySettings.HiddenLineDimmingPercent != update.HiddenLineDimmingPercent.Value)
        {
            displaySettings.HiddenLineDimmingPercent = update.HiddenLineDimmingPercent.Value;
            result.UpdatedSettings[$"{prefix}.hiddenLineDimmingPercent"] = displaySettings.HiddenLineDimmingPercent.ToString(CultureInfo.InvariantCulture);
        }

        UpdateBoolSetting(update.DepthDimmingEnabled, displaySettings.DepthDimming, value => displaySettings.DepthDimming = value, $"{prefix}.depthDimmingEnabled", result);
    }

    /// <summary>
    /// Precisions are integers clamped to 0–8, the display type is an enum string, and the
    /// expression flag is a bool.
    /// </summary>
    private static void ApplyParameterSettingsUpdates(
        Inventor.Parameters? parameters,
        ParameterSettingsInfo update,
        UpdateDocumentSettings result,
        string prefix)
    {
        if (parameters == null || update == null)
        {
            return;
        }

        if (update.AngularDimensionPrecision.HasValue
            && parameters.AngularDimensionPrecision != update.AngularDimensionPrecision.Value)
        {
            // The check above compares the unclamped request with the current value, and clamping
            // happens afterwards. Example: a request of 12 against a current 8 passes the check
            // (12 ≠ 8), is clamped to 8, and records "8" even though nothing changed.
            int requested = Math.Max(0, Math.Min(8, update.AngularDimensionPrecision.Value));
            parameters.AngularDimensionPrecision = requested;
            result.UpdatedSettings[$"{prefix}.angularDimensionPrecision"] = parameters.AngularDimensionPrecision.ToString(CultureInfo.InvariantCulture);
        }

        if (update.LinearDimensionPrecision.HasValue
            && parameters.LinearDimensionPrecision != update.LinearDimensionPrecision.Value)
        {
            int requested = Math.Max(0, Math.Min(8, update.LinearDimensionPrecision.Value));
            parameters.LinearDimensionPrecision = requested;
            result.UpdatedSettings[$"{prefix}.linearDimensionPrecision"] = parameters.LinearDimensionPrecision.ToString(CultureInfo.InvariantCulture);
        }

        // Parsed through TryParseEnum, so either an enum name in any case or an integer is
        // accepted.
        if (!string.IsNullOrWhiteSpace(update.DimensionDisplayType))
        {
            if (TryParseEnum<Inventor.DimensionDisplayTypeEnum>(update.DimensionDisplayType, out var parsed))
            {
                if (parameters.DimensionDisplayType != parsed)
                {
                    parameters.DimensionDisplayType = parsed;
                    result.UpdatedSettings[$"{prefix}.dimensionDisplayType"] = parameters.DimensionDisplayType.ToString();
                }
            }
            else
            {
                result.Warnings.Add($"Invalid dimensionDisplayType '{update.DimensionDisplayType}'. Valid values: kDimensionDisplayAsValue, kDimensionDisplayAsName, kDimensionDisplayAsExpession, kDimensionDisplayAsTolerance, kDimensionDisplayAsPreciseValue");
            }
        }

        UpdateBoolSetting(update.DisplayParameterAsExpression, parameters.DisplayParameterAsExpression, value => parameters.DisplayParameterAsExpression = value, $"{prefix}.displayParameterAsExpression", result);
    }

    /// <summary>
    /// Writes DrawingSettings fields and, when a SheetSettings block is supplied, sheet label and
    /// colours. The string fields and the label are compared case-insensitively, so a value that
    /// differs only in case is not reassigned.
    /// </summary>
    private static void ApplyDrawingSpecificUpdates(
    Inventor.Application invApp,
    Inventor.DrawingDocument? drawingDoc,
    DrawingSettingsInfo update,
    UpdateDocumentSettings result)
    {
        if (drawingDoc == null || update == null)
        {
            return;
        }

        // Update DrawingSettings
        var drawingSettings = drawingDoc.DrawingSettings;
        // When the drawing has no DrawingSettings object, all the drawing-settings fields are
        // skipped, but the sheet settings below are still handled.
        if (drawingSettings != null)
        {
            UpdateBoolSetting(update.AlwaysUseBitmapsForShadedViews, drawingSettings.AlwaysUseBitmapsForShadedViews,
                value => drawingSettings.AlwaysUseBitmapsForShadedViews = value, "general.drawingSettings.alwaysUseBitmapsForShadedViews", result);

            UpdateBoolSetting(update.ApplySpecularEffect, drawingSettings.ApplySpecularEffect,
                value => drawingSettings.ApplySpecularEffect = value, "general.drawingSettings.applySpecularEffect", result);

            if (!string.IsNullOrWhiteSpace(update.BitmapResolution))
            {
                if (TryParseEnum<Inventor.BitmapResolutionTypeEnum>(update.BitmapResolution, out var parsed))
                {
                    if (drawingSettings.BitmapResolution != parsed)
                    {
                        drawingSettings.BitmapResolution = parsed;
                        result.UpdatedSettings["general.drawingSettings.bitmapResolution"] = drawingSettings.BitmapResolution.ToString();
                    }
                }
                else
                {
                    result.Warnings.Add($"Invalid bitmapResolution '{update.BitmapResolution}'.");
                }
            }

            UpdateBoolSetting(update.CrossHatchClipping, drawingSettings.CrossHatchClipping,
                value => drawingSettings.CrossHatchClipping = value, "general.drawingSettings.crossHatchClipping", result);

            if (!string.IsNullOrWhiteSpace(update.CustomPropertySourceFile) &&
                !string.Equals(drawingSettings.CustomPropertySourceFile, update.CustomPropertySourceFile, StringComparison.OrdinalIgnoreCase))
            {
                drawingSettings.CustomPropertySourceFile = update.CustomPropertySourceFile;
                result.UpdatedSettings["general.drawingSettings.customPropertySourceFile"] = drawingSettings.CustomPropertySourceFile;
            }

            UpdateBoolSetting(update.DeferUpdates, drawingSettings.DeferUpdates,
                value => drawingSettings.DeferUpdates = value, "general.drawingSettings.deferUpdates", result);

            if (!string.IsNullOrWhiteSpace(update.DimensionTextAlignment))
            {
                if (TryParseEnum<Inventor.DimensionTextAlignmentEnum>(update.DimensionTextAlignment, out var parsed))
                {
                    if (drawingSettings.DimensionTextAlignment != parsed)
                    {
                        drawingSettings.DimensionTextAlignment = parsed;
                        result.UpdatedSettings["general.drawingSettings.dimensionTextAlignment"] = drawingSettings.DimensionTextAlignment.ToString();
                    }
                }
                else
                {
                    result.Warnings.Add($"Invalid dimensionTextAlignment '{update.DimensionTextAlignment}'. Valid values: kMaintainAllTextAlignment ('Percentage of dimension line'), kMaintainViewPositionAlignment ('View Position'), kMaintainCenteredTextAlignment ('View Position and Maintain Centered')");
                }
            }

            UpdateBoolSetting(update.HighlightInvalidAnnotations, drawingSettings.HighlightInvalidAnnotations,
                value => drawingSettings.HighlightInvalidAnnotations = value, "general.drawingSettings.highlightInvalidAnnotations", result);

            if (!string.IsNullOrWhiteSpace(update.InvalidFeatureBasedAnnotationsColor))
            {
                // Like the edge colour, this colour is written whenever it parses, with no
                // comparison to the current value.
                var color = ObjectInfoUtil.StringToColor(invApp, update.InvalidFeatureBasedAnnotationsColor);
                if (color != null)
                {
                    drawingSettings.InvalidFeatureBasedAnnotationsColor = color;
                    result.UpdatedSettings["general.drawingSettings.invalidFeatureBasedAnnotationsColor"] = ObjectInfoUtil.ColorToString(drawingSettings.InvalidFeatureBasedAnnotationsColor);
                }
                else
                {
                    result?.Warnings.Add($"Unable to parse color '{update.InvalidFeatureBasedAnnotationsColor}' for 'general.drawingSettings.invalidFeatureBasedAnnotationsColor'.");
                }
            }

            UpdateBoolSetting(update.PreserveOrphanedAnnotations, drawingSettings.PreserveOrphanedAnnotations,
                value => drawingSettings.PreserveOrphanedAnnotations = value, "general.drawingSettings.preserveOrphanedAnnotations", result);

            if (!string.IsNullOrWhiteSpace(update.ReflectionEnvironmentFilePath) &&
                !string.Equals(drawingSettings.ReflectionEnvironmentFilePath, update.ReflectionEnvironmentFilePath, StringComparison.OrdinalIgnoreCase))
            {
                drawingSettings.ReflectionEnvironmentFilePath = update.ReflectionEnvironmentFilePath;
                result.UpdatedSettings["general.drawingSettings.reflectionEnvironmentFilePath"] = drawingSettings.ReflectionEnvironmentFilePath;
            }

            UpdateBoolSetting(update.ReflectionEnvironmentUseApplicationOptions, drawingSettings.ReflectionEnvironmentUseApplicationOptions,
                value => drawingSettings.ReflectionEnvironmentUseApplicationOptions = value, "general.drawingSettings.reflectionEnvironmentUseApplicationOptions", result);
        }

        // Update SheetSettings
        if (update.SheetSettings != null)
        {
            // Sheet settings are read from the document only when the update carries a
            // SheetSettings block.
            var sheetSettings = drawingDoc.SheetSettings;
            if (sheetSettings != null)
            {
                // Update Sheet Label
                if (!string.IsNullOrWhiteSpace(update.SheetSettings.SheetLabel) &&
                    !string.Equals(sheetSettings.SheetLabel, update.SheetSettings.SheetLabel, StringComparison.OrdinalIgnoreCase))
                {
                    // A label that differs only in letter case from the current one is left
                    // unchanged.
                    sheetSettings.SheetLabel = update.SheetSettings.SheetLabel;
                    result.UpdatedSettings["general.drawingSettings.sheetSettings.sheetLabel"] = sheetSettings.SheetLabel;
                }

                // Each sheet colour passes its own setter and a reader that formats the current
                // colour, so UpdateSheetColor can record the stored value after the write.
                UpdateSheetColor(invApp, sheetSettings, update.SheetSettings.SheetColor, "general.drawingSettings.sheetSettings.sheetColor", result, color => sheetSettings.SheetColor = color, () => ObjectInfoUtil.ColorToString(sheetSettings.SheetColor));
                UpdateSheetColor(invApp, sheetSettings, update.SheetSettings.SheetOutlineColor, "general.drawingSettings.sheetSettings.sheetOutlineColor", result, color => sheetSettings.SheetOutlineColor = color, () => ObjectInfoUtil.ColorToString(sheetSettings.SheetOutlineColor));
                UpdateSheetColor(invApp, sheetSettings, update.SheetSettings.SheetEntityHighlightColor, "general.drawingSettings.sheetSettings.sheetEntityHighlightColor", result, color => sheetSettings.SheetEntityHighlightColor = color, () => ObjectInfoUtil.ColorToString(sheetSettings.SheetEntityHighlightColor));
                UpdateSheetColor(invApp, sheetSettings, update.SheetSettings.SheetEntitySelectionColor, "general.drawingSettings.sheetSettings.sheetEntitySelectionColor", result, color => sheetSettings.SheetEntitySelectionColor = color, () => ObjectInfoUtil.ColorToString(sheetSettings.SheetEntitySelectionColor));
            }
        }
    }

    /// <summary>
    /// Sets the colour whenever colorValue parses to a colour, without comparing it with the
    /// current one. The recorded string comes from valueProvider after the setter runs.
    /// sheetSettings is only null-checked here; the actual write goes through setter.
    /// </summary>
    private static void UpdateSheetColor(
        Inventor.Application invApp,
        Inventor.SheetSettings? sheetSettings,
        string? colorValue,
        string propertyKey,
        UpdateDocumentSettings result,
        Action<Inventor.Color> setter,
        Func<string?> valueProvider)
    {
        if (sheetSettings == null || setter == null || string.IsNullOrWhiteSpace(colorValue))
        {
            return;
        }

        var color = ObjectInfoUtil.StringToColor(invApp, colorValue);
        if (color != null)
        {
            setter(color);
            result.UpdatedSettings[propertyKey] = valueProvider();
            return;
        }

        result?.Warnings.Add($"Unable to parse color '{colorValue}' for '{propertyKey}'.");
    }

    /// <summary>
    /// Writes and records only when a value was requested and it differs from currentValue. The
    /// recorded text is bool.ToString, "True" or "False".
    /// </summary>
    private static void UpdateBoolSetting(bool? requestedValue, bool currentValue, Action<bool> setter, string propertyKey, UpdateDocumentSettings result)
    {
        if (!requestedValue.HasValue || setter == null)
        {
            return;
        }

        if (currentValue != requestedValue.Value)
        {
            setter(requestedValue.Value);
            result.UpdatedSettings[propertyKey] = requestedValue.Value.ToString();
        }
    }

    /// <summary>
    /// Tries the document's GetTypeFromString first. If that throws, it falls back to a
    /// case-insensitive Enum.TryParse on UnitsTypeEnum names, which also accepts numeric strings.
    /// normalized comes from GetStringFromType, or the enum name if that also throws.
    /// </summary>
    private static bool TryResolveUnitsType(
        Inventor.UnitsOfMeasure units,
        string value,
        string propertyKey,
        UpdateDocumentSettings result,
        out Inventor.UnitsTypeEnum resolved,
        out string? normalized)
    {
        resolved = default;
        normalized = null;

        if (units == null || string.IsNullOrWhiteSpace(value))
        {
            return false;
        }

        try
        {
            resolved = units.GetTypeFromString(value);
            normalized = units.GetStringFromType(resolved);
            return true;
        }
        catch
        {
            if (Enum.TryParse(value, true, out resolved))
            {
                try
                {
                    normalized = units.GetStringFromType(resolved);
                }
                catch
                {
                    normalized = resolved.ToString();
                }

                return true;
            }
        }

        // Reached only when both resolution paths fail. It logs a warning and adds one to result;
        // the caller then skips the write.
        LoggerService.Get("DocumentTools").LogWarning("Unable to resolve units '{Units}' for property '{PropertyKey}'", value, propertyKey);

        result?.Warnings.Add($"Unable to parse units '{value}' for '{propertyKey}'.");
        return false;
    }

    /// <summary>
    /// A null current value is compared as an empty string. After the write, the recorded value is
    /// read back through getter, falling back to the requested string if getter returns null.
    /// </summary>
    private static void ApplyActiveStandardStyle(
        Func<string?> getter,
        Action<string> setter,
        string? requestedValue,
        UpdateDocumentSettings result,
        string propertyKey)
    {
        if (string.IsNullOrWhiteSpace(requestedValue) || getter == null || setter == null)
        {
            return;
        }

        try
        {
            if (!string.Equals(getter() ?? string.Empty, requestedValue, StringComparison.OrdinalIgnoreCase))
            {
                setter(requestedValue);
                result.UpdatedSettings[propertyKey] = getter() ?? requestedValue;
            }
        }
        catch (Exception ex)
        {
            LoggerService.Get("DocumentTools").LogError(ex, "Failed to set active standard style to {RequestedValue}", requestedValue);
            result.Warnings.Add($"Failed to set active standard style '{requestedValue}'.");
        }
    }

    /// <summary>
    /// Finds the first lighting style whose name matches, ignoring case, and assigns it without
    /// comparing against the active style. Requesting the already-active style therefore still
    /// records an entry in UpdatedSettings.
    /// </summary>
    private static void TrySetLightingStyle(
        string propertyKey,
        string? styleName,
        Inventor.LightingStyles? styles,
        Action<Inventor.LightingStyle> setter,
        UpdateDocumentSettings result)
    {
        if (string.IsNullOrWhiteSpace(styleName) || styles == null || setter == null)
        {
            return;
        }

        try
        {
            Inventor.LightingStyle? match = null;
            foreach (Inventor.LightingStyle style in styles)
            {
                if (string.Equals(style.Name, styleName, StringComparison.OrdinalIgnoreCase))
                {
                    match = style;
                    break;
                }
            }

            if (match == null)
            {
                result.Warnings.Add($"Lighting style '{styleName}' not found.");
                return;
            }

            setter(match);
            result.UpdatedSettings[propertyKey] = match.Name;
        }
        catch (Exception ex)
        {
            LoggerService.Get("DocumentTools").LogError(ex, "Failed to set lighting style to {StyleName}", styleName);
            result.Warnings.Add($"Failed to set lighting style '{styleName}'.");
        }
    }

    /// <summary>
    /// Lookup order: the document's own MaterialAssets by key; if that throws, each application
    /// asset library in turn by key; and if a library's key lookup throws, a scan of that library
    /// for a case-insensitive match on Name or DisplayName.
    /// </summary>
    private static void TrySetMaterial(
        Inventor.Application? invApp,
        Inventor.PartDocument? partDoc,
        string? materialName,
        UpdateDocumentSettings result,
        string propertyKey)
    {
        if (partDoc == null || string.IsNullOrWhiteSpace(materialName))
        {
            return;
        }

        try
        {
            Inventor.Asset? match = null;

            try
            {
                match = partDoc.MaterialAssets[materialName];
            }
            catch
            {
                if (invApp != null)
                {
                    var libraries = invApp.AssetLibraries;
                    // Libraries are indexed from 1, and the loop stops at the first library that
                    // produces a match.
                    for (int index = 1; index <= libraries.Count && match == null; index++)
                    {
                        var library = libraries[index];
                        try
                        {
                            match = library.MaterialAssets[materialName];
                        }
                        catch
                        {
                            foreach (Inventor.Asset candidate in library.MaterialAssets)
                            {
                                if (string.Equals(candidate.Name, materialName, StringComparison.OrdinalIgnoreCase)
                                    || string.Equals(candidate.DisplayName, materialName, StringComparison.OrdinalIgnoreCase))
                                {
                                    match = candidate;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (match == null)
            {
                result.Warnings.Add($"Material '{materialName}' not found.");
                return;
            }

            // The asset is copied into the part only when its Parent is a Document other than
            // partDoc. A Parent that is not a Document leaves the found asset as it is.
            var parent = match.Parent as Inventor.Document;
            if (parent != null && parent != partDoc)
            {
                match = match.CopyTo(partDoc);
            }

            if (match == null)
            {
                result.Warnings.Add($"Failed to copy material '{materialName}' into the document.");
                return;
            }

            // Compared by name, case-insensitively, so a material already active under the same
            // name is not reassigned or recorded.
            if (!string.Equals(partDoc.ActiveMaterial?.Name, match.Name, StringComparison.OrdinalIgnoreCase))
            {
                partDoc.ActiveMaterial = match;
                result.UpdatedSettings[propertyKey] = match.Name;
            }
        }
        catch (Exception ex)
        {
            LoggerService.Get("DocumentTools").LogError(ex, "Failed to set material to {MaterialName}", materialName);
            result.Warnings.Add($"Failed to set active material '{materialName}'.");
        }
    }

    /// <summary>
    /// The work is done by MaterialUtil.ApplyAppearanceToObject with the part as both document and
    /// target. The requested name is recorded only when that call returns true; a false result adds
    /// no warning.
    /// </summary>
    private static void TrySetAppearance(
        Inventor.Application? invApp,
        Inventor.PartDocument? partDoc,
        string? appearanceName,
        UpdateDocumentSettings result,
        string propertyKey)
    {
        if (partDoc == null || string.IsNullOrWhiteSpace(appearanceName))
        {
            return;
        }

        try
        {
            if (MaterialUtil.ApplyAppearanceToObject(invApp!, (Inventor.Document)partDoc, partDoc, appearanceName))
            {
                result.UpdatedSettings[propertyKey] = appearanceName;
            }
        }
        catch (Exception ex)
        {
            LoggerService.Get("DocumentTools").LogError(ex, "Failed to set appearance to {AppearanceName}", appearanceName);
            result.Warnings.Add($"Failed to set active appearance '{appearanceName}'.");
        }
    }

    /// <summary>
    /// componentDefinition is typed as object and matched against part and assembly definitions. An
    /// unparsable structure string warns. Any other definition type is ignored after a successful
    /// parse.
    /// </summary>
    private static void TrySetBomStructure(object? componentDefinition, DocumentSettingsInfo update, UpdateDocumentSettings result)
    {
        string? requestedValue = update.BOMSettings?.BOMStructure;
        if (componentDefinition == null || string.IsNullOrWhiteSpace(requestedValue))
        {
            return;
        }

        if (!TryParseEnum<Inventor.BOMStructureEnum>(requestedValue, out var structure))
        {
            result.Warnings.Add($"Invalid BOM structure '{requestedValue}'.");
            return;
        }

        if (componentDefinition is Inventor.PartComponentDefinition partDef)
        {
            if (partDef.BOMStructure != structure)
            {
                partDef.BOMStructure = structure;
                result.UpdatedSettings["general.bomStructure"] = structure.ToString();
            }
        }
        else if (componentDefinition is Inventor.AssemblyComponentDefinition asmDef)
        {
            if (asmDef.BOMStructure != structure)
            {
                asmDef.BOMStructure = structure;
                result.UpdatedSettings["general.bomStructure"] = structure.ToString();
            }
        }
    }

    /// <summary>
    /// Handles quantity type, base quantity and base units. BOMUnitQuantity is read-only, so a
    /// request for it only adds a warning. The base-units step runs after the type step and can
    /// overwrite the general.bomBaseUnits entry that step recorded.
    /// </summary>
    private static void TrySetBomQuantitySettings(
        Inventor.BOMQuantity? bomQuantity,
        Inventor.Parameters? parameters,
        DocumentSettingsInfo update,
        UpdateDocumentSettings result)
    {
        if (bomQuantity == null || update == null || update.BOMSettings == null)
        {
            return;
        }

        // Check if any BOM quantity settings are requested (excluding the readonly unit quantity)
        bool hasQuantityTypeRequest = !string.IsNullOrWhiteSpace(update.BOMSettings.BOMQuantityType);
        bool hasBaseQuantityRequest = !string.IsNullOrWhiteSpace(update.BOMSettings.BOMBaseQuantity);
        bool hasUnitRequest = !string.IsNullOrWhiteSpace(update.BOMSettings.BOMBaseUnits);

        // Note: BOMUnitQuantity is read-only and cannot be set
        if (!string.IsNullOrWhiteSpace(update.BOMSettings.BOMUnitQuantity))
        {
            // The warning does not end the method; the other BOM quantity fields are still
            // applied.
            result.Warnings.Add("BOM unit quantity is readonly and cannot be updated.");
        }

        if (!hasQuantityTypeRequest && !hasBaseQuantityRequest && !hasUnitRequest)
        {
            // Returns here when no quantity type, base quantity or base units were requested.
            return; // Nothing to update
        }

        try
        {
            // Only update quantity if type or base quantity is requested
            if (hasQuantityTypeRequest || hasBaseQuantityRequest)
            {
                // A missing quantity type defaults to kEachBOMQuantity
                if (TryParseEnum<Inventor.BOMQuantityTypeEnum>(update.BOMSettings.BOMQuantityType ?? "kEachBOMQuantity", out var requestedType))
                {
                    // Set quantity based on type
                    if (requestedType == Inventor.BOMQuantityTypeEnum.kParameterBOMQuantity)
                    {
                        // For parameter type, need a Parameter object
                        if (!string.IsNullOrWhiteSpace(update.BOMSettings.BOMBaseQuantity) && update.BOMSettings.BOMBaseQuantity != "Each")
                        {
                            try
                            {
                                // Find the parameter by name
                                var parameter = parameters[update.BOMSettings.BOMBaseQuantity];
                                if (parameter != null)
                                {
                                    // Before this call, the parameter name is looked up in the
                                    // component definition's Parameters. "Each" or a blank name is
                                    // rejected with a warning. Any exception from the lookup or
                                    // the set is caught just below and turned into a warning.
                                    bomQuantity.SetBaseQuantity(Inventor.BOMQuantityTypeEnum.kParameterBOMQuantity, parameter);
                                    result.UpdatedSettings["general.bomQuantityType"] = Inventor.BOMQuantityTypeEnum.kParameterBOMQuantity.ToString();
                                    result.UpdatedSettings["general.bomBaseQuantity"] = update.BOMSettings.BOMBaseQuantity ?? string.Empty;
                                    result.UpdatedSettings["general.bomBaseUnits"] = bomQuantity.BaseUnits;
                                    result.UpdatedSettings["general.bomUnitQuantity"] = bomQuantity.UnitQuantity;
                                }
                                else
                                {
                                    result.Warnings.Add($"Parameter '{update.BOMSettings.BOMBaseQuantity}' not found for BOM quantity.");
                                }
                            }
                            catch (Exception ex)
                            {
                                result.Warnings.Add($"Failed to set BOM parameter quantity: {ex.Message}");
                            }
                        }
                        else
                        {
                            result.Warnings.Add("BOM quantity type 'kParameterBOMQuantity' requires a valid parameter name in bomBaseQuantity.");
                        }
                    }
                    else if (requestedType == Inventor.BOMQuantityTypeEnum.kEachBOMQuantity)
                    {
                        // Set and recorded every time kEachBOMQuantity is the requested or
                        // defaulted type, even if the quantity is already Each. If only
                        // BOMBaseQuantity = "Length" is sent, the type defaults to
                        // kEachBOMQuantity, so this branch runs and the name is ignored.
                        bomQuantity.SetBaseQuantity(Inventor.BOMQuantityTypeEnum.kEachBOMQuantity, null);
                        result.UpdatedSettings["general.bomQuantityType"] = Inventor.BOMQuantityTypeEnum.kEachBOMQuantity.ToString();
                        result.UpdatedSettings["general.bomBaseQuantity"] = "Each";
                        result.UpdatedSettings["general.bomBaseUnits"] = "Each";
                        result.UpdatedSettings["general.bomUnitQuantity"] = bomQuantity.UnitQuantity;
                    }
                }
                else
                {
                    result.Warnings.Add($"Invalid BOM quantity type '{update.BOMSettings.BOMQuantityType}'. Valid values: kEachBOMQuantity, kParameterBOMQuantity");
                }
            }

            // Update base units if specified (separate from quantity type)
            if (hasUnitRequest && !string.Equals(bomQuantity.BaseUnits, update.BOMSettings.BOMBaseUnits, StringComparison.OrdinalIgnoreCase))
            {
                // Runs after the type step, so requested units replace the BaseUnits the parameter
                // step may have recorded. Units equal to the current ones, ignoring case, are not
                // reassigned.
                bomQuantity.BaseUnits = update.BOMSettings.BOMBaseUnits;
                result.UpdatedSettings["general.bomBaseUnits"] = bomQuantity.BaseUnits;
            }
        }
        catch (Exception ex)
        {
            result.Warnings.Add($"Failed to update BOM quantity settings: {ex.Message}");
            LoggerService.Get("DocumentTools").LogError(ex, "Error updating BOM quantity settings");
        }
    }

    /// <summary>
    /// Accepts an enum member name in any case, or an integer string. An integer is not checked
    /// against the defined members, so "999" parses to the value 999 and returns true. Blank input
    /// returns false with parsed left at default.
    /// </summary>
    private static bool TryParseEnum<TEnum>(string value, out TEnum parsed) where TEnum : struct, Enum
    {
        parsed = default;

        if (string.IsNullOrWhiteSpace(value))
        {
            return false;
        }

        if (Enum.TryParse(value, true, out parsed))
        {
            return true;
        }

        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int numeric))
        {
            parsed = (TEnum)Enum.ToObject(typeof(TEnum), numeric);
            return true;
        }

        return false;
    }

    #endregion
}
