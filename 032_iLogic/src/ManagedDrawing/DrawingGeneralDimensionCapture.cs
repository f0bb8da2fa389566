/*
 * Turns an existing linear general dimension on a drawing sheet into iLogic VB code that recreates
 * it. It writes a GeneralDimensions shortcut variable and then one Add call (AddLinear,
 * AddLinearForeshortened or AddArcLengthForeShortened) carrying the name, the text position, the
 * geometry intents, optional arguments for that type, and the style and layer. After the call it
 * writes NativeEntity property lines, passing each current value together with a reference value
 * taken from the dimension style, the text style or a constant. All text accumulates in the base
 * class's string builder, which Reset restarts for each capture. The result is null when the view
 * is not resolved or the virtual arc position cannot be resolved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Accessibility;
using System.Windows;
using System.Windows.Media;

using InventorApp = Inventor.Application;

using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Vault;
using Autodesk.iLogic.Core.Automation;
using Autodesk.iLogic.CommonUI.UI;
using iLogic.Resources;
using iLogic.CaptureCurrentState;
using Microsoft.VisualBasic;
using System.Runtime.InteropServices.ComTypes;
using Autodesk.iLogic.Automation;
using System.Reflection.Emit;

namespace iLogic.ManagedDrawing
{
    class DrawingGeneralDimensionCapture : DrawingAnnotationBaseCapture
    {
        /// <summary>
        /// Empty after every Reset and filled by the first CaptureGenDimsShortCut, so the shortcut
        /// is set up at most once per capture.
        /// </summary>
        string _genDimsVariableName = String.Empty;
        /// <summary>
        /// Passed by reference to GetAnnotationName and not cleared by Reset, so it keeps counting
        /// across captures made with the same instance.
        /// </summary>
        int linearDimensionID;

        public DrawingGeneralDimensionCapture(DrawingCurveCapture drawingCurveCapture)
            : base(drawingCurveCapture)
        {
            linearDimensionID = 0;
        }

        internal override void Reset(string existingCode)
        {
            base.Reset(existingCode);
            _genDimsVariableName = String.Empty;
        }

        internal string CaptureCurrentState(Inventor.LinearGeneralDimension linearDim, string existingCode)
        {
            Reset(existingCode);
            var dimType = linearDim.DimensionType;
            // Two intents are captured for every type, plus a third only for arc-length
            // foreshortened dimensions.
            var intents = new List<Inventor.GeometryIntent>() { linearDim.IntentOne, linearDim.IntentTwo };
            if (dimType == Inventor.DimensionTypeEnum.kArcLengthForeshortenedDimension)
            {
                intents.Add(linearDim.IntentThree);
            }

            var baseIntents = CaptureBaseIntents(intents);
            // If capturing the intents left no view variable name, no code is produced.
            if (string.IsNullOrEmpty(_drawingView.Item2))
            {
                return null;
            }

            var alignmentGeometryVarName = CaptureAlignmentGeometry(linearDim);
            var virtualArcPosVarName = CaptureGeometryIntent(linearDim.VirtualArcPosition);
            bool unresolvedIntent = virtualArcPosVarName.Item1;
            string virtualArcPosName = virtualArcPosVarName.Item2;

            // An unresolved virtual arc position abandons the capture, even for dimension types
            // that never pass that argument.
            if (unresolvedIntent)
            {
                return null;
            }

            var styleAndLayer = CaptureStyleAndLayer(linearDim);
            // The shortcut declaration is written before the Dim line that uses it.
            CaptureGenDimsShortCut();
            _stringBuilder.AppendLine();

            var txtName = GetLinearDimensionName(linearDim);
            var txtVarName = CaptureStateUtils.GetVariableName(txtName, MaximumVariableSize);
            // With a sheet variable "Sheet_1", this begins a line such as "Dim d1 =
            // GenDims_Sheet_1.AddLinear(" followed by the quoted name and the text origin; the
            // parenthesis stays open until the style arguments have been written.
            _stringBuilder.Append($"Dim {txtVarName} = {_genDimsVariableName}");
            _stringBuilder.Append(GetAddLinearStatement(dimType));
            _stringBuilder.Append("\"" + txtName + "\"");
            _stringBuilder.AppendLine(CommaSpaceStr + CaptureSheetPointArg(linearDim.Text.Origin) + CommaSpaceStr);

            CaptureBaseIntentsArgs(baseIntents);

            // The named arguments that follow depend on the type: foreshortened and arc-length
            // foreshortened each get their own set, and every other type gets the linear
            // arguments.
            if (dimType == Inventor.DimensionTypeEnum.kLinearForeshortened)
            {
                CaptureLinearForeshortenedArguments(linearDim);
            }
            else if (dimType == Inventor.DimensionTypeEnum.kArcLengthForeshortenedDimension)
            {
                CaptureArcLengthForeshortenedArguments(linearDim, virtualArcPosName);
            }
            else
            {
                CaptureLinearArguments(linearDim, alignmentGeometryVarName);
            }

            CaptureStyleAndLayerArgs("dimensionStyle", styleAndLayer.Item1, styleAndLayer.Item2);

            _stringBuilder.AppendLine(")");

            // Every property line after the Add call assigns to the new variable's NativeEntity,
            // and text settings go to its .Text.
            var dimNativeEntityStr = txtVarName + ".NativeEntity";

            var dimStyle = linearDim.Style;
            var textStyle = dimStyle.TextStyle;

            CaptureBool("ExtensionLineOneVisible", dimNativeEntityStr, linearDim.ExtensionLineOneVisible, !dimStyle.LinearHideExtensionLineOne);
            CaptureBool("ExtensionLineTwoVisible", dimNativeEntityStr, linearDim.ExtensionLineTwoVisible, !dimStyle.LinearHideExtensionLineTwo);
            CaptureBool("FirstArrowheadInside", dimNativeEntityStr, linearDim.FirstArrowheadInside, dimStyle.LinearArrowsInside);
            CaptureBool("SecondArrowheadInside", dimNativeEntityStr, linearDim.SecondArrowheadInside, dimStyle.LinearArrowsInside);
            CaptureEnum("FirstArrowheadType", "ArrowheadTypeEnum", dimNativeEntityStr, linearDim.FirstArrowheadType.ToString(), Inventor.ArrowheadTypeEnum.kArrowheadClosed.ToString());
            CaptureEnum("SecondArrowheadType", "ArrowheadTypeEnum", dimNativeEntityStr, linearDim.SecondArrowheadType.ToString(), Inventor.ArrowheadTypeEnum.kArrowheadClosed.ToString());
            CaptureBool("FullDimensionLine", dimNativeEntityStr, linearDim.FullDimensionLine, true);
            CaptureBool("ShowLeader", dimNativeEntityStr, linearDim.ShowLeader, false);
            CaptureBool("HideValue", dimNativeEntityStr, linearDim.HideValue, false);

            // Inspection data is written only for inspection dimensions; a null or whitespace
            // value becomes an empty quoted string in the generated call.
            if (linearDim.IsInspectionDimension)
            {
                CaptureBool("IsInspectionDimension", dimNativeEntityStr, linearDim.IsInspectionDimension, false);
                Inventor.InspectionDimensionShapeEnum pShapeType;
                string pAccCharValue;
                string pDirectionNote;
                linearDim.GetInspectionDimensionData(out pShapeType, out pAccCharValue, out pDirectionNote);
                pAccCharValue = string.IsNullOrWhiteSpace(pAccCharValue) ? "" : pAccCharValue;
                pDirectionNote = string.IsNullOrWhiteSpace(pDirectionNote) ? "" : pDirectionNote;
                _stringBuilder.AppendLine($"{dimNativeEntityStr}.SetInspectionDimensionData(InspectionDimensionShapeEnum.{pShapeType.ToString()}, \"{pAccCharValue}\", \"{pDirectionNote}\")");
            }

            // The override value is written only when the model value is actually overridden.
            if (linearDim.ModelValueOverridden)
            {
                _stringBuilder.AppendLine($"{dimNativeEntityStr}.OverrideModelValue = {linearDim.OverrideModelValue.ToString()}");
            }
            // The reference value here is the style's precision enum turned into an integer code
            // by CaptureLinearPrecision.
            CaptureLinearPrecision("Precision", dimNativeEntityStr, linearDim.Precision, dimStyle.LinearPrecision);
            CaptureInt("TolerancePrecision", dimNativeEntityStr, linearDim.TolerancePrecision, dimStyle.ToleranceLinearPrecision);

            var dimText = linearDim.Text;
            var dimTextNativeEntityStr = dimNativeEntityStr + ".Text";
            CaptureString("FormattedText", dimTextNativeEntityStr,
                dimText.FormattedText, "<DimensionValue/>");
            CaptureColor("Color", dimTextNativeEntityStr,
                dimText.Color, textStyle.Color);
            CaptureEnum("HorizontalJustification", "HorizontalTextAlignmentEnum", dimTextNativeEntityStr,
                dimText.HorizontalJustification.ToString(), textStyle.HorizontalJustification.ToString());
            CaptureEnum("VerticalJustification", "VerticalTextAlignmentEnum", dimTextNativeEntityStr,
                dimText.VerticalJustification.ToString(), textStyle.VerticalJustification.ToString());
            CaptureEnum("LineSpacingType", "TextLineSpacingTypeEnum", dimTextNativeEntityStr,
                dimText.LineSpacingType.ToString(), textStyle.LineSpacingType.ToString());
            CaptureDouble("LineSpacing", dimTextNativeEntityStr,
                dimText.LineSpacing, textStyle.LineSpacing);
            CaptureDouble("WidthScale", dimTextNativeEntityStr,
                dimText.WidthScale, textStyle.WidthScale);

            _stringBuilder.AppendLine();

            return _stringBuilder.ToString();
        }

        /// <summary>
        /// Maps the style's linear precision to the same integer scale as the dimension's
        /// Precision. Smart maps to 0, whole units to 1, one decimal to 2, and so on up to seven
        /// decimals, which maps to 8; fixed and variable variants share a code. For example,
        /// k0d00PrecisionVariable gives 3, so a dimension showing two decimals is compared against
        /// 3. Values not listed keep 0.
        /// </summary>
        void CaptureLinearPrecision(string propertyName, string nativeEntityStr, int precision, Inventor.LinearPrecisionEnum linearPrecision)
        {
            var precisionCode = 0;

            switch (linearPrecision)
            {
                case Inventor.LinearPrecisionEnum.kSmartPrecision:
                case Inventor.LinearPrecisionEnum.kSmartPrecisionVariable:
                    {
                        precisionCode = 0;
                        break;
                    }
                case Inventor.LinearPrecisionEnum.k0Precision:
                case Inventor.LinearPrecisionEnum.k0PrecisionVariable:
                    {
                        precisionCode = 1;
                        break;
                    }
                case Inventor.LinearPrecisionEnum.k0d0Precision:
                case Inventor.LinearPrecisionEnum.k0d0PrecisionVariable:
                    {
                        precisionCode = 2;
                        break;
                    }
                case Inventor.LinearPrecisionEnum.k0d00Precision:
                case Inventor.LinearPrecisionEnum.k0d00PrecisionVariable:
                    {
                        precisionCode = 3;
                        break;
                    }
                case Inventor.LinearPrecisionEnum.k0d000Precision:
                case Inventor.LinearPrecisionEnum.k0d000PrecisionVariable:
                    {
                        precisionCode = 4;
                        break;
                    }
                case Inventor.LinearPrecisionEnum.k0d0000Precision:
                case Inventor.LinearPrecisionEnum.k0d0000PrecisionVariable:
                    {
                        precisionCode = 5;
                        break;
                    }
                case Inventor.LinearPrecisionEnum.k0d00000Precision:
                case Inventor.LinearPrecisionEnum.k0d00000PrecisionVariable:
                    {
                        precisionCode = 6;
                        break;
                    }
                case Inventor.LinearPrecisionEnum.k0d000000Precision:
                case Inventor.LinearPrecisionEnum.k0d000000PrecisionVariable:
                    {
                        precisionCode = 7;
                        break;
                    }
                case Inventor.LinearPrecisionEnum.k0d0000000Precision:
                    {
                        precisionCode = 8;
                        break;
                    }
                default:
                    break;
            }
            CaptureInt(propertyName, nativeEntityStr, precision, precisionCode);
        }

        /// <summary>
        /// Builds the name as "GenDims_" plus the sheet variable, for example "GenDims_Sheet_1".
        /// The Dim line is written only when Contains reports that name as absent, but the name is
        /// kept either way so the Add call can use it.
        /// </summary>
        void CaptureGenDimsShortCut()
        {
            if (string.IsNullOrEmpty(_genDimsVariableName))
            {
                _genDimsVariableName = "GenDims_" + _sheetVariableName;
                if (!this.Contains(_genDimsVariableName))
                {
                    _stringBuilder.AppendLine($"Dim {_genDimsVariableName} = {_sheetVariableName}.DrawingDimensions.GeneralDimensions");
                }
            }
        }

        /// <summary>
        /// The defaults come from the object defaults of the active standard and are passed next to
        /// the dimension's actual style and layer to the base overload, which returns the two
        /// variable names.
        /// </summary>
        ValueTuple<string, string> CaptureStyleAndLayer(Inventor.LinearGeneralDimension linearGeneralDim)
        {
            var objectDefaults = linearGeneralDim.Style._Parent.ActiveStandardStyle.ActiveObjectDefaults;
            return CaptureStyleAndLayer(objectDefaults.LinearDimensionStyle, linearGeneralDim.Style
                , objectDefaults.LinearDimensionLayer, linearGeneralDim.Layer);
        }

        /// <summary>
        /// Returns only the method name and its opening parenthesis; the arguments and the closing
        /// parenthesis are appended later by CaptureCurrentState.
        /// </summary>
        string GetAddLinearStatement(Inventor.DimensionTypeEnum dimensionType)
        {
            if (dimensionType == Inventor.DimensionTypeEnum.kLinearForeshortened)
            {
                return ".AddLinearForeshortened(";
            }
            else if (dimensionType == Inventor.DimensionTypeEnum.kArcLengthForeshortenedDimension)
            {
                return ".AddArcLengthForeShortened(";
            }
            else
            {
                return ".AddLinear(";
            }
        }

        /// <summary>
        /// Returns an empty string when reading AlignmentGeometry throws. A drawing curve whose
        /// segment resolves gives its variable name plus ".Geometry". Every other case, including
        /// sketch lines and unresolved curves, also gives an empty string, and the
        /// alignmentGeometry argument is then left out.
        /// </summary>
        string CaptureAlignmentGeometry(Inventor.LinearGeneralDimension linearGeneralDim)
        {
            object alignmentGeom = null;
            try
            {
                alignmentGeom = linearGeneralDim.AlignmentGeometry;
            }
            catch
            {
                return string.Empty;
            }

            if (alignmentGeom is Inventor.DrawingCurve drawingCurve)
            {
                var curveCapture = CaptureGeometryIntent(GetDrawingSegment(drawingCurve));

                var unresolvedIntent = curveCapture.Item1;
                var curveVarName = curveCapture.Item2;
                if (!unresolvedIntent && !string.IsNullOrEmpty(curveVarName))
                {
                    curveVarName += ".Geometry";
                    return curveVarName;
                }
            }
            else if (alignmentGeom is Inventor.SketchLine skLine)
            {
                var sketch = skLine.Parent as Inventor.Sketch;
                if (_drawingView.Item1 != null)
                {
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Each optional named argument is preceded by ", " and a line break. dimensionType is
        /// written only for types other than kLinearDimension, alignmentGeometry only when a
        /// variable name exists, and arrowHeadsInside only when it is false.
        /// </summary>
        bool CaptureLinearArguments(Inventor.LinearGeneralDimension linearGeneralDim,
            string alignmentGeometryVarName)
        {
            var dimType = linearGeneralDim.DimensionType;
            if (dimType != Inventor.DimensionTypeEnum.kLinearDimension)
            {
                _stringBuilder.AppendLine(CommaSpaceStr);
                _stringBuilder.Append("dimensionType := DimensionTypeEnum." + dimType.ToString());
            }

            if (!string.IsNullOrEmpty(alignmentGeometryVarName))
            {
                _stringBuilder.AppendLine(CommaSpaceStr);
                _stringBuilder.Append("alignmentGeometry := " + alignmentGeometryVarName);
            }

            if (!linearGeneralDim.ArrowheadsInside)
            {
                _stringBuilder.AppendLine(CommaSpaceStr);
                _stringBuilder.Append("arrowHeadsInside := false");
            }

            return true;
        }

        bool CaptureLinearForeshortenedArguments(Inventor.LinearGeneralDimension linearGeneralDim)
        {
            // These are all optional arguments assigned with default values.
            // So we need to capture only the ones we need to change to a different value from default.
            if (linearGeneralDim.HideSecondArrowhead)
            {
                _stringBuilder.AppendLine(CommaSpaceStr + "hideSecondArrowHead := true");
            }
            return true;
        }

        /// <summary>
        /// virtualArcPosition is written only when the dimension has one and its variable name is
        /// not empty. The two apostrophe lines become VB comments in the generated code, recording
        /// the defaults that are assumed for useQuadrant and oppositeAngle.
        /// </summary>
        bool CaptureArcLengthForeshortenedArguments(Inventor.LinearGeneralDimension linearGeneralDim,
            string virtualArcPosVarName)
        {
            if (linearGeneralDim.VirtualArcPosition != null && !string.IsNullOrEmpty(virtualArcPosVarName))
            {
                _stringBuilder.AppendLine(CommaSpaceStr + "virtualArcPosition := " + virtualArcPosVarName);
            }

            if (linearGeneralDim.HideSecondArrowhead)
            {
                _stringBuilder.AppendLine(CommaSpaceStr + "hideSecondArrowHead := true");
            }

            _stringBuilder.AppendLine("' The useQuadrant cannot be captured. Used default value True.");
            _stringBuilder.AppendLine("' The oppositeAngle cannot be captured. Used default value False.");

            return true;
        }

        /// <summary>
        /// The name comes from the base class using the "LinDim" prefix and the running counter,
        /// which the call may advance through the ref argument.
        /// </summary>
        string GetLinearDimensionName(Inventor.LinearGeneralDimension linearGeneralDim)
        {
            return GetAnnotationName(linearGeneralDim, "LinDim", ref linearDimensionID);
        }
    }
}
