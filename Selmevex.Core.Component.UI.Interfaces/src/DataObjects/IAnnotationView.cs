using System;
using System.Drawing;
using Selmevex.Core.Framework.Documents;

namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// The annotation tool's settings as the tool reads and writes them; SettingsChanged follows each change.
    /// </summary>
    public interface IAnnotationView
    {
        event EventHandler<EventArgs> SettingsChanged;
        string AnnotationText { get; set; }
        Font AnnotationFont { get; set; }
        Color AnnotationTextColor { get; set; }
        bool AnnotationHasFillColor { get; set; }
        Color AnnotationFillColor { get; set; }
        bool AnnotationHasBorderColor { get; set; }
        Color AnnotationBorderColor { get; set; }
        TextHorizontalAlignment AnnotationHorizontalAlignment { get; set; }
        bool ShowControls { get; set; }
        float AnnotationTextHeightInMm { get; set; }
        void FocusPrimaryDataEntryControl();
    }
}
