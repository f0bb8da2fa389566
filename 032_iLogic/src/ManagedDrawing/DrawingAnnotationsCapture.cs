/*
 * Captures the linear general dimensions on one sheet as iLogic rule code, either in every view or
 * only in one named view. Each dimension is passed to a single DrawingGeneralDimensionCapture
 * along with the code produced so far, so shared declarations are written once. Capture as a whole
 * is switched on by an environment variable that is read once and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;

using Environment = System.Environment;

namespace iLogic.ManagedDrawing
{
    /// <summary>
    /// A class that is capture drawing annotations state.
    /// </summary>
    internal class DrawingAnnotationsCapture
    {
        private Sheet _sheet;
        private DrawingCurveCapture _drawingCurveCapture;
        private DrawingGeneralDimensionCapture _drawingGeneralDimensionCapture;
        private readonly HashSet<string> _captureDrawingViews = new HashSet<string>();
        /// <summary>
        /// True captures dimensions in every view; false limits capture to the names in
        /// _captureDrawingViews.
        /// </summary>
        private readonly bool _inAllViews = true;

        internal static string ThisObjectName => "Annotations";

        /// <summary>
        /// DrawingAnnotationsCapture constructor.
        /// </summary>
        /// <param name="sheet">The sheet that will be captured.</param>
        internal DrawingAnnotationsCapture(Sheet sheet)
        {
            this._sheet = sheet;
            _inAllViews = true;

            _drawingCurveCapture = new DrawingCurveCapture();
            _drawingGeneralDimensionCapture = new DrawingGeneralDimensionCapture(_drawingCurveCapture);
        }

        /// <summary>
        /// DrawingAnnotationsCapture constructor.
        /// </summary>
        /// <param name="viewName">The view name that will be captured.</param>
        internal DrawingAnnotationsCapture(Sheet sheet, string viewName)
        {
            this._sheet = sheet;
            _inAllViews = false;
            _captureDrawingViews.Add(viewName);

            _drawingCurveCapture = new DrawingCurveCapture();
            _drawingGeneralDimensionCapture = new DrawingGeneralDimensionCapture(_drawingCurveCapture);
        }

        /// <summary>
        /// DrawingAnnotationsCapture constructor.
        /// </summary>
        /// <param name="drawingCurveCapture">The drawing curve capture to use.</param>
        internal DrawingAnnotationsCapture(DrawingCurveCapture drawingCurveCapture)
        {
            // No sheet is set here; Init must supply one before CaptureCurrentStateAnnotations
            // runs, since that method enumerates the sheet.
            _inAllViews = true;

            this._drawingCurveCapture = drawingCurveCapture;
            _drawingGeneralDimensionCapture = new DrawingGeneralDimensionCapture(_drawingCurveCapture);
        }

        /// <summary>
        /// Only fills a sheet not yet set, so a sheet given to a constructor is kept.
        /// </summary>
        internal void Init(Sheet sheet)
        {
            if (this._sheet == null)
            {
                this._sheet = sheet;
            }
        }

        /// <summary>
        /// The code of the sheet's linear dimensions (those in the captured views), in the order the sheet holds them.
        /// </summary>
        internal string CaptureCurrentStateAnnotations()
        {
            var code = new System.Text.StringBuilder();
            foreach (object dimension in _sheet.DrawingDimensions)
            {
                if (dimension is LinearGeneralDimension linearDimension)
                {
                    // Passing the accumulated text lets each dimension reuse the sheet, view and
                    // intent declarations written by earlier ones; other dimension types are
                    // skipped.
                    code.Append(CaptureCurrentState(linearDimension, code.ToString()));
                }
            }
            return code.ToString();
        }

        internal string CaptureCurrentState(LinearGeneralDimension linearGeneralDimension, string existingCode)
        {
            // Dimensions outside the selected views produce no code at all, not even a failure
            // line.
            if (!CouldBeCaptured(linearGeneralDimension.IntentOne))
            {
                return string.Empty;
            }

            string capture = _drawingGeneralDimensionCapture.CaptureCurrentState(linearGeneralDimension, existingCode);

            if (string.IsNullOrEmpty(capture))
            {
                // A failed capture is written as a VB comment line in the generated code rather
                // than left out.
                return "'Capture linear dimension failed.\n";
            }

            return capture;
        }

        /// <summary>
        /// Only the view of IntentOne is checked. An exception while looking up the view, or a
        /// missing view, counts as not capturable.
        /// </summary>
        private bool CouldBeCaptured(GeometryIntent geometryIntent)
        {
            if (_inAllViews)
            {
                return true;
            }

            try
            {
                DrawingView dwgView = DrawingDocumentUtil.GetDrawingView(geometryIntent);
                if (dwgView != null)
                {
                    return _captureDrawingViews.Contains(dwgView.Name);
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Check if an object can be captured.
        /// </summary>
        /// <param name="annotations">Inventor object.</param>
        /// <returns>True if can be captured.</returns>
        internal static bool AnnotationCanBeCaptured(object annotations)
        {
            // Only linear general dimensions qualify, and only while capture is enabled.
            if (CaptureEnabled)
            {
                if (annotations is LinearGeneralDimension)
                {
                    return true;
                }
            }

            return false;
        }

        internal static bool CaptureEnabled
        {
            get
            {
                if (!_captureEnabled.HasValue)
                {
                    // Enabled when the variable starts with 1, or with T in either case such as
                    // True; unset or empty disables it. Changes after the first read are not seen
                    // because the result is cached.
                    string enablePref = Environment.GetEnvironmentVariable("iLogicDrawingAnnotationsCapture");
                    _captureEnabled = !string.IsNullOrEmpty(enablePref) &&
                        (enablePref.StartsWith("1") || enablePref.StartsWith("T", StringComparison.OrdinalIgnoreCase));
                }

                return _captureEnabled.Value;
            }
        }
        private static bool? _captureEnabled = null;
    }
}
