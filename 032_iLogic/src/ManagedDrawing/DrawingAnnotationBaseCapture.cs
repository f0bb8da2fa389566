/*
 * Base for annotation captures that turn a drawing annotation into lines of iLogic rule code,
 * collected in one StringBuilder. The geometry an annotation is attached to is resolved into named
 * model entities through the shared DrawingCurveCapture. That geometry is then written as Dim
 * statements for the sheet, the drawing view and each GeometryIntent, and the variable names are
 * returned so a subclass can append them as call arguments. A statement is skipped when Contains
 * finds it already in the existing code or the builder, so repeated captures share declarations.
 * Reset must run before each annotation, because the first view captured fixes the view and sheet
 * variables for the rest of that capture.
 */
using Autodesk.iLogic.Core.ManagedDrawing;
using iLogic.CaptureCurrentState;
using iLogic.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Inventor;

namespace iLogic.ManagedDrawing
{
    internal class DrawingAnnotationBaseCapture
    {
        /// <summary>
        /// Code produced for the current annotation; cleared by Reset and read by subclasses.
        /// </summary>
        protected StringBuilder _stringBuilder = new StringBuilder();
        /// <summary>
        /// Length limit passed to CaptureStateUtils.GetVariableName for every generated variable
        /// name.
        /// </summary>
        protected readonly int MaximumVariableSize = 50;
        protected readonly string CommaSpaceStr = ", ";

        protected readonly DrawingCurveCapture _drawingCurveCapture;
        /// <summary>
        /// The single drawing view the current annotation is bound to, paired with the variable
        /// name its Dim statement declares; both are null until CaptureDrawingViewAndSheet first
        /// succeeds.
        /// </summary>
        protected (DrawingView, string) _drawingView;
        protected string _sheetVariableName;
        /// <summary>
        /// Code already emitted before this annotation; Contains searches it so earlier
        /// declarations are not repeated.
        /// </summary>
        protected string _existingCode;
        private const string GetIntentName = "GetIntent";

        protected DrawingAnnotationBaseCapture(DrawingCurveCapture drawingCurveCapture)
        {
            _drawingCurveCapture = drawingCurveCapture;
        }

        /// <summary>
        /// Must run before each annotation: clearing the view and sheet lets the next annotation
        /// bind to a different view, and existingCode must not be null because Contains calls it
        /// directly.
        /// </summary>
        internal virtual void Reset(string existingCode)
        {
            _stringBuilder.Clear();
            _existingCode = existingCode;
            _drawingView.Item1 = null;
            _drawingView.Item2 = null;
            _sheetVariableName = null;
        }

        /// <summary>
        /// Substring match, not a line match: text counts as present when it appears anywhere in
        /// the existing code or in what this capture has written so far.
        /// </summary>
        protected bool Contains(string text)
        {
            if (_existingCode.Contains(text))
            {
                return true;
            }

            return _stringBuilder.ToString().Contains(text);
        }

        /// <summary>
        /// Resolves up to three intents into GetIntent statements and returns their variable names
        /// in order. Returns null when the list is empty, when any of the first three cannot be
        /// resolved to a named model entity, or when the first lies in a different view than the
        /// one already bound. Intents past the third are ignored.
        /// </summary>
        protected List<string> CaptureBaseIntents(List<GeometryIntent> intents)
        {
            var count = intents.Count;

            if (count == 0)
            {
                return null;
            }

            // Resolving may prompt the user and write a default name into a part (see
            // CaptureEntity), and this happens for each intent before the view check below.
            ModelEntityFinder modelEntityFinder1 = _drawingCurveCapture.CaptureEntityIfPossible(GetGeometry(intents[0])).Item1;

            if (modelEntityFinder1 == null || string.IsNullOrEmpty(modelEntityFinder1.ModelEntityName))
            {
                return null;
            }

            // With fewer intents null is passed; EntityCanBeCaptured rejects null, so the finder
            // comes back null, and the check below applies only when the intent exists.
            ModelEntityFinder modelEntityFinder2 = _drawingCurveCapture.CaptureEntityIfPossible(count > 1 ? GetGeometry(intents[1]) : null).Item1;

            if (count > 1)
            {
                if (modelEntityFinder2 == null || string.IsNullOrEmpty(modelEntityFinder2.ModelEntityName))
                {
                    return null;
                }
            }

            ModelEntityFinder modelEntityFinder3 = _drawingCurveCapture.CaptureEntityIfPossible(count > 2 ? GetGeometry(intents[2]) : null).Item1;

            if (count > 2)
            {
                if (modelEntityFinder3 == null || string.IsNullOrEmpty(modelEntityFinder3.ModelEntityName))
                {
                    return null;
                }
            }

            // Only the first intent's view is bound or compared; the views of the second and third
            // intents are not checked.
            if (!CaptureDrawingViewAndSheet(modelEntityFinder1.DrawingView))
            {
                return null;
            }

            List<string> vars = new List<string>();
            bool captureVerticesIntentEnum = true;

            // A start-point intent followed by an end-point intent on the same model entity
            // collapses to one intent for the whole entity: the second is dropped and no point
            // enum is written for the first. For example, both ends of one edge give a single
            // GetIntent on that edge instead of two vertex intents.
            if (modelEntityFinder2 != null && modelEntityFinder3 == null &&
                modelEntityFinder1.ModelEntity == modelEntityFinder2.ModelEntity)
            {
                bool intent1IsStart = (intents[0].IntentType == GeometryIntentTypeEnum.kPointIntent &&
                                       (PointIntentEnum)intents[0].Intent == PointIntentEnum.kStartPointIntent);
                bool intent2IsEnd = (intents[1].IntentType == GeometryIntentTypeEnum.kPointIntent &&
                                     (PointIntentEnum)intents[1].Intent == PointIntentEnum.kEndPointIntent);

                if (intent1IsStart && intent2IsEnd)
                {
                    modelEntityFinder2 = null;
                    captureVerticesIntentEnum = false;
                }
            }

            // Each Dim line is appended only if not already present, but its variable name is
            // returned either way so the caller still references the earlier declaration.
            var intent1 = GetIntentVariableName(intents[0], modelEntityFinder1, captureVerticesIntentEnum);
            vars.Add(intent1.Item2);
            if (!Contains(intent1.Item1)) _stringBuilder.AppendLine(intent1.Item1);

            if (modelEntityFinder2 != null)
            {
                var intent2 = GetIntentVariableName(intents[1], modelEntityFinder2, captureVerticesIntentEnum);
                var intentName = intent2.Item2;
                vars.Add(intentName);
                if (!Contains(intent2.Item1)) _stringBuilder.AppendLine(intent2.Item1);
            }

            if (modelEntityFinder3 != null)
            {
                // The third intent never carries a point enum, even when it is a point intent.
                var intent3 = GetIntentVariableName(intents[2], modelEntityFinder3, false);
                var intentName = intent3.Item2;
                vars.Add(intentName);
                if (!Contains(intent3.Item1)) _stringBuilder.AppendLine(intent3.Item1);
            }

            return vars;
        }

        /// <summary>
        /// Builds a statement of the form Dim name = view.GetIntent([path, ]"entity"[, intent :=
        /// ...][, nearPoint := ...]) and returns it with the variable name. The view must already
        /// be bound, because its variable name is used in both.
        /// </summary>
        private (string, string) GetIntentVariableName(GeometryIntent intent, ModelEntityFinder finder, bool addPointIntentEnum)
        {
            var entityName = finder.ModelEntityName;
            var path = finder.ModelEntityContext.ComponentOccurrencePath;
            // The name combines the view variable, the occurrence path and the entity name,
            // shortened to MaximumVariableSize; results under three characters get an intent_
            // prefix.
            var tempName = GetVariableName(_drawingView.Item2 + "_" + path + "_" + entityName);

            if (tempName.Length < 3)
            {
                tempName = "intent_" + tempName;
            }

            string intentStatement = $"Dim {tempName} = {_drawingView.Item2}.{GetIntentName}(";

            // The occurrence path is inserted as it stands, without quotes, and only when it is
            // not empty.
            if (!string.IsNullOrEmpty(path))
            {
                intentStatement += path + CommaSpaceStr;
            }

            intentStatement += "\"" + entityName + "\"";
            if (addPointIntentEnum && intent.IntentType == GeometryIntentTypeEnum.kPointIntent)
            {
                intentStatement += ", intent := PointIntentEnum." + ((PointIntentEnum)intent.Intent).ToString();
            }

            // When the model entity appears as more than one drawing curve in this view, the
            // curve's midpoint is added as nearPoint so the generated call can pick this curve.
            if (intent.Geometry is DrawingCurve drawingCurve)
            {
                if (DrawingCurvesFinder.GetDrawingCurvesCountInView(finder.ModelEntity, finder.ModelEntityName,
                    _drawingView.Item1,
                    finder.ModelEntityContext.ComponentOccurrence) > 1)
                {
                    intentStatement += ", nearPoint := " + CaptureSheetPointArg(drawingCurve.MidPoint);
                }
            }

            intentStatement += ")";
            return (intentStatement, tempName);
        }

        /// <summary>
        /// Appends up to three names separated by commas, stopping at the first missing or empty
        /// one; an empty list writes nothing.
        /// </summary>
        protected void CaptureBaseIntentsArgs(List<string> intentVarNames)
        {
            if (intentVarNames.Count > 0 && !String.IsNullOrEmpty(intentVarNames[0]))
            {
                _stringBuilder.Append(intentVarNames[0]);
                if (intentVarNames.Count > 1 && !String.IsNullOrEmpty(intentVarNames[1]))
                {
                    _stringBuilder.Append(CommaSpaceStr + intentVarNames[1]);
                    if (intentVarNames.Count > 2 && !String.IsNullOrEmpty(intentVarNames[2]))
                    {
                        _stringBuilder.Append(CommaSpaceStr + intentVarNames[2]);
                    }
                }
            }
        }

        /// <summary>
        /// Accepts a GeometryIntent or raw geometry. Returns (false, null) for null input, and
        /// (true, null) when the geometry cannot be resolved or lies in a view other than the bound
        /// one. On success it returns (false, variable name), after appending the intent statement
        /// if it is new.
        /// </summary>
        protected (bool, string) CaptureGeometryIntent(object geometryOrIntent)
        {
            if (geometryOrIntent == null)
            {
                return (false, null);
            }

            object geometry = null;
            if (geometryOrIntent is GeometryIntent geometryIntent)
            {
                geometry = GetGeometry(geometryIntent);
            }
            else
            {
                geometry = geometryOrIntent;
            }

            ModelEntityFinder modelEntityFinder = _drawingCurveCapture.CaptureEntityIfPossible(geometry).Item1;

            if (modelEntityFinder == null || string.IsNullOrEmpty(modelEntityFinder.ModelEntityName))
            {
                return (true, null);
            }

            if (!CaptureDrawingViewAndSheet(modelEntityFinder.DrawingView))
            {
                return (true, null);
            }

            (string, string) intentStatement = CaptureStateUtils.GetIntentStatement(modelEntityFinder, _drawingView.Item2);

            if (!Contains(intentStatement.Item1)) _stringBuilder.AppendLine(intentStatement.Item1);

            return (false, intentStatement.Item2);
        }

        /// <summary>
        /// Binds the annotation to one drawing view. Fails for a null view or a view different from
        /// the one already bound. The first successful call appends the sheet and view Dim
        /// statements, and later calls with the same view add nothing.
        /// </summary>
        protected bool CaptureDrawingViewAndSheet(DrawingView drawingView)
        {
            if (drawingView == null ||
                _drawingView.Item1 != null && _drawingView.Item1 != drawingView)
            {
                return false;
            }

            if (_drawingView.Item1 == null)
            {
                // The sheet statement is emitted only while no sheet variable is held; Item1 is
                // the line appended and Item2 is the name kept for later statements.
                if (string.IsNullOrEmpty(_sheetVariableName))
                {
                    var sheetStatement = CaptureStateUtils.GetSheetStatement(drawingView.Parent.Name);
                    var sheetVariableName =sheetStatement.Item1;

                    var sheetStatementCapture = sheetStatement.Item2;
                   _sheetVariableName = sheetStatementCapture;
                    if (!Contains(sheetVariableName)) _stringBuilder.AppendLine(sheetVariableName);
                }

                // The view statement references the sheet variable, so it must follow the sheet
                // capture above.
                var drawingViewStatement = CaptureStateUtils.GetDrawingViewStatement(drawingView.Name, _sheetVariableName);

                var dwgVariableName = drawingViewStatement.Item1;
                var dwgStatementCapture = drawingViewStatement.Item2;
                _drawingView.Item1 = drawingView;
                _drawingView.Item2 = dwgStatementCapture;
                if (!Contains(dwgVariableName)) _stringBuilder.AppendLine(dwgVariableName);
            }

            return true;
        }

        /// <summary>
        /// A drawing curve is replaced by its first segment, the form EntityCanBeCaptured accepts.
        /// </summary>
        private object GetGeometry(GeometryIntent geometryIntent)
        {
            var result = geometryIntent.Geometry;
            if (result is DrawingCurve drawingCurve)
            {
                return GetDrawingSegment(drawingCurve);
            }

            return result;
        }

        protected DrawingCurveSegment GetDrawingSegment(DrawingCurve drawingCurve)
        {
            if (drawingCurve == null)
            {
                return null;
            }

            return drawingCurve.Segments[1];
        }

        /// <summary>
        /// Expresses a sheet point as a fraction of the drawing view, with 0.5 at the view center,
        /// rounded to two decimals. For example, width 10 and center X 20 with point X 22 give 2.2
        /// - 2.0 + 0.5 = 0.7. A coordinate of exactly 0 is written as 0 without conversion. Returns
        /// an empty string when the point is null or no view is bound.
        /// </summary>
        protected string CaptureSheetPointArg(Point2d origin)
        {
            if (origin == null || String.IsNullOrEmpty(_drawingView.Item2))
            {
                return String.Empty;
            }

            var width = _drawingView.Item1.Width;
            var height = _drawingView.Item1.Height;
            var x = (origin.X == 0) ? 0 : (origin.X / width) - (_drawingView.Item1.Center.X / width) + 0.5;
            var y = (origin.Y == 0) ? 0 : (origin.Y / height) - (_drawingView.Item1.Center.Y / height) + 0.5;
            x = Math.Round(x, 2);
            y = Math.Round(y, 2);
            return $"{_drawingView.Item2}.SheetPoint({x.ToString()}, {y.ToString()})";
        }

        /// <summary>
        /// Emits Dim lines for the annotation's style and layer only when they differ from the
        /// active ones, and returns their variable names, each null when unchanged.
        /// </summary>
        protected (string, string) CaptureStyleAndLayer(DimensionStyle activeStyle, DimensionStyle itemStyle, Layer activeLayer, Layer itemLayer)
        {
            string styleVarName = null;
            string layerVarName = null;
            if (activeStyle != itemStyle)
            {
                styleVarName = GetVariableName("Style_" + itemStyle.Name);
                // Checks for the Dim prefix plus the name, so a style or layer declared earlier in
                // this or previous code is reused.
                if (!Contains("Dim " + styleVarName))
                {
                    _stringBuilder.AppendLine($"Dim {styleVarName} = ThisDrawing.Document.StylesManager.Styles.Item(\"{itemStyle.Name}\")");
                }
            }
            if (activeLayer != itemLayer)
            {
                layerVarName = GetVariableName("Layer_" + itemLayer.Name);
                if (!Contains("Dim " + layerVarName))
                {
                    _stringBuilder.AppendLine($"Dim {layerVarName} = ThisDrawing.Document.StylesManager.Layers.Item(\"{itemLayer.Name}\")");
                }
            }

            return (styleVarName, layerVarName);
        }

        /// <summary>
        /// Appends named arguments for whichever variables CaptureStyleAndLayer returned; each
        /// starts with a comma, so it must follow an argument already written.
        /// </summary>
        protected void CaptureStyleAndLayerArgs(string styleArgName, string styleVarName, string layerVarName)
        {
            if (!string.IsNullOrEmpty(styleVarName))
            {
                _stringBuilder.Append($", {styleArgName} := {styleVarName}");
            }
            if (!string.IsNullOrEmpty(layerVarName))
            {
                _stringBuilder.Append($", layer := {layerVarName}");
            }
        }

        /// <summary>
        /// Each helper below writes a property assignment only when the value differs from its
        /// default, so unchanged properties produce no code.
        /// </summary>
        protected void CaptureBool(string property, string editObject, bool currentValue, bool defaultValue)
        {
            if (currentValue != defaultValue)
            {
                _stringBuilder.AppendLine($"{editObject}.{property} = {currentValue.ToString()}");
            }
        }

        protected void CaptureInt(string property, string editObject, int currentValue, int defaultValue)
        {
            if (currentValue != defaultValue)
            {
                _stringBuilder.AppendLine($"{editObject}.{property} = {currentValue.ToString()}");
            }
        }

        protected void CaptureDouble(string property, string editObject, double currentValue, double defaultValue)
        {
            if (currentValue != defaultValue)
            {
                // The comparison uses the exact value but the output is rounded: current 1.001
                // against default 1.0 still writes a line assigning 1.
                _stringBuilder.AppendLine($"{editObject}.{property} = {Math.Round(currentValue, 2)}");
            }
        }

        protected void CaptureString(string property, string editObject, string currentValue, string defaultValue)
        {
            if (currentValue != defaultValue)
            {
                _stringBuilder.AppendLine($"{editObject}.{property} = \"{currentValue}\"");
            }
        }

        protected void CaptureEnum(string property, string enumName, string editObject, string currentValue, string defaultValue)
        {
            if (currentValue != defaultValue)
            {
                _stringBuilder.AppendLine($"{editObject}.{property} = {enumName}.{currentValue}");
            }
        }

        protected void CaptureColor(string property, string editObject, Color currentValue, Color defaultValue)
        {
            // All four channels are compared; any one differing writes a CreateColor call with all
            // current values.
            if (currentValue.Red != defaultValue.Red ||
                currentValue.Green != defaultValue.Green ||
                currentValue.Blue != defaultValue.Blue ||
                currentValue.Opacity != defaultValue.Opacity)
            {
                _stringBuilder.AppendLine($"{editObject}.{property} = ThisApplication.TransientObjects.CreateColor({currentValue.Red.ToString()}, {currentValue.Green.ToString()}, {currentValue.Blue.ToString()}, {currentValue.Opacity.ToString()})");
            }
        }

        protected string GetVariableName(string name)
        {
           return CaptureStateUtils.GetVariableName(name, MaximumVariableSize);
        }

        /// <summary>
        /// Uses the name stored on the annotation when it has one; otherwise it uses baseName, with
        /// the counter appended when nonzero. The counter advances only in that fallback, so with
        /// baseName Dim the first two unnamed annotations become Dim and Dim 1.
        /// </summary>
        protected string GetAnnotationName(object annotation, string baseName, ref int annotationID)
        {
            string displayName = EntityNameStorage.EntityNameUtil.GetEntityName(annotation);
            if (!string.IsNullOrEmpty(displayName))
                return displayName;

            displayName = baseName;

            if (annotationID != 0)
                displayName += " " + annotationID.ToString();

            annotationID++;

            return displayName;
        }
    }
}
