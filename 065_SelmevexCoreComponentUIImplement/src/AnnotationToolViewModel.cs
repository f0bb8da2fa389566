/*
 * Holds the settings for editing an annotation: text, font, text/fill/border colors, fill and
 * border flags, alignment, visibility of controls and text height. It exposes them for WPF
 * binding. Each stored setter ignores an equal value; otherwise it stores the value and calls
 * FirePropertyChanged. The WPF-typed properties (AnnotationFontWpf and the three *ColorWpf) have
 * no fields of their own. They convert to and from the System.Drawing values, and their setters go
 * through the drawing-typed properties, which also announce the WPF-named property.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Media;
using Selmevex.Core.Component.UI.Interfaces.DataObjects;
using Selmevex.Core.Framework.Documents;
using Color = System.Windows.Media.Color;
using FontFamily = System.Windows.Media.FontFamily;

namespace Selmevex.Core.Component.UI.Implementation.CommonControls;

public class AnnotationToolViewModel : INotifyPropertyChanged, IAnnotationView
{
    #region Data Members

    /// <summary>
    /// These fields start at their defaults. Until they are set, every Color is default (empty), so
    /// each *ColorWpf reads A=0, R=0, G=0, B=0.
    /// </summary>
    private string? _annotationText;
    private Font? _annotationFont;
    private System.Drawing.Color _annotationTextColor;
    private System.Drawing.Color _annotationFillColor;
    private bool _annotationHasFillColor;
    private System.Drawing.Color _annotationBorderColor;
    private bool _annotationHasBorderColor;

    private TextHorizontalAlignment _annotationHorizontalAlignment;
    private bool _showControls;
    private float _annotationTextHeightInMm;

    #endregion

    #region Events

    public event PropertyChangedEventHandler? PropertyChanged;
    public event EventHandler<EventArgs>? SettingsChanged;

    /// <summary>
    /// Each call also raises SettingsChanged. A font or color change announces two names, so
    /// SettingsChanged fires twice for it.
    /// </summary>
    private void FirePropertyChanged(string propName)
    {
        // Raise the event
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        this.SettingsChanged?.Invoke(this, new EventArgs());
    }

    #endregion

    #region Data Properties

    public string? AnnotationText
    {
        get => this._annotationText;
        set
        {
            if (value == this._annotationText)
                return;
            this._annotationText = value;
            this.FirePropertyChanged(nameof(this.AnnotationText));
        }
    }

    public Font? AnnotationFont
    {
        get  => this._annotationFont;
        set
        {
            if (value == this._annotationFont)
                return;
            this._annotationFont = value;
            this.FirePropertyChanged(nameof(this.AnnotationFont));
            // AnnotationFontWpf is derived from AnnotationFont, so bindings to it must be notified
            // as well.
            this.FirePropertyChanged(nameof(this.AnnotationFontWpf));
        }
    }

    public FontFamily AnnotationFontWpf
    {
        // A null font yields Arial. Otherwise the getter prefers OriginalFontName and falls back
        // to Name when that is null.
        get => new(this.AnnotationFont == null ? "Arial" : this.AnnotationFont.OriginalFontName ?? this.AnnotationFont.Name);
        
        // Only the family carries over; the size becomes 10 and any earlier style is replaced.
        // GDI+ throws when a family lacks the requested style, so the setter tries Regular, then
        // Bold, then Italic, then Arial. For example, a bold-only family fails Regular and ends as
        // 10pt Bold.
        set
        {
            Font? annotationFont;
            try
            {
                annotationFont = new Font(value.Source, 10.0f, FontStyle.Regular);
            }
            catch (Exception)
            {
                try
                {
                    annotationFont = new Font(value.Source, 10.0f, FontStyle.Bold);
                }
                catch (Exception)
                {
                    try
                    {
                        annotationFont = new Font(value.Source, 10.0f, FontStyle.Italic);
                    }
                    catch (Exception)
                    {
                        annotationFont = new Font("Arial", 10.0f);
                    }
                }
            }

            // Assigning through the property runs the equality check and notifies both
            // AnnotationFont and AnnotationFontWpf.
            this.AnnotationFont = annotationFont;
        }
    }

    public System.Drawing.Color AnnotationTextColor
    {
        get => this._annotationTextColor;
        set
        {
            // System.Drawing.Color equality also compares the name and known-color state.
            // Color.Red and FromArgb(255,255,0,0) therefore count as different, and the swap
            // raises events.
            if (value == this._annotationTextColor)
                return;
            this._annotationTextColor = value;
            this.FirePropertyChanged(nameof(this.AnnotationTextColor));
            this.FirePropertyChanged(nameof(this.AnnotationColorWpf));
        }
    }

    /// <summary>
    /// This flag is independent of AnnotationFillColor, and a change announces only its own name.
    /// </summary>
    public bool AnnotationHasFillColor
    {
        get => this._annotationHasFillColor;
        set
        {
            if (value == this._annotationHasFillColor)
                return;
            this._annotationHasFillColor = value;
            this.FirePropertyChanged(nameof(this.AnnotationHasFillColor));
        }
    }

    public System.Drawing.Color AnnotationFillColor
    {
        get => this._annotationFillColor;
        set
        {
            if (value == this._annotationFillColor)
                return;
            this._annotationFillColor = value;
            this.FirePropertyChanged(nameof(this.AnnotationFillColor));
            this.FirePropertyChanged(nameof(this.AnnotationFillColorWpf));
        }
    }

    /// <summary>
    /// Works like AnnotationHasFillColor: it is independent of AnnotationBorderColor and announces
    /// only its own name.
    /// </summary>
    public bool AnnotationHasBorderColor
    {
        get => this._annotationHasBorderColor;
        set
        {
            if (value == this._annotationHasBorderColor)
                return;
            this._annotationHasBorderColor = value;
            this.FirePropertyChanged(nameof(this.AnnotationHasBorderColor));
        }
    }

    public System.Drawing.Color AnnotationBorderColor
    {
        get => this._annotationBorderColor;
        set
        {
            if (value == this._annotationBorderColor)
                return;
            this._annotationBorderColor = value;
            this.FirePropertyChanged(nameof(this.AnnotationBorderColor));
            this.FirePropertyChanged(nameof(this.AnnotationBorderColorWpf));
        }
    }

    public Color AnnotationColorWpf
    {
        get
        {
            var c = this.AnnotationTextColor;

            // The getter copies the channels one by one; for example, A=128, R=255, G=0, B=0 comes
            // out as the same four bytes.
            return new Color()
            {
                A = c.A,
                R = c.R,
                G = c.G,
                B = c.B
            };
        }
        // The setter routes through AnnotationTextColor, so the equality check runs and both names
        // are announced.
        set => this.AnnotationTextColor = System.Drawing.Color.FromArgb(value.A,value.R, value.G,value.B);
    }

    public Color AnnotationFillColorWpf
    {
        get
        {
            var c = this.AnnotationFillColor;

            return new Color()
            {
                A = c.A,
                R = c.R,
                G = c.G,
                B = c.B
            };
        }
        // Builds an ARGB color, so a named fill color set earlier counts as changed even when its
        // channels match.
        set => this.AnnotationFillColor = System.Drawing.Color.FromArgb(value.A,value.R, value.G,value.B);
    }

    public Color AnnotationBorderColorWpf
    {
        get
        {
            var c = this.AnnotationBorderColor;
            return new Color()
            {
                A = c.A,
                R = c.R,
                G = c.G,
                B = c.B
            };
        }
        set => this.AnnotationBorderColor = System.Drawing.Color.FromArgb(value.A,value.R, value.G,value.B);
    }

    public TextHorizontalAlignment AnnotationHorizontalAlignment
    {
        get => this._annotationHorizontalAlignment;
        set
        {
            if (value == this._annotationHorizontalAlignment)
                return;
            this._annotationHorizontalAlignment = value;
            this.FirePropertyChanged(nameof(this.AnnotationHorizontalAlignment));
        }
    }

    public bool ShowControls
    {
        get => this._showControls;
        set
        {
            if (value == this._showControls)
                return;
            this._showControls = value;
            this.FirePropertyChanged(nameof(this.ShowControls));
        }
    }

    /// <summary>
    /// Uses exact float comparison, so only a bit-identical height skips notification.
    /// </summary>
    public float AnnotationTextHeightInMm
    {
        get => this._annotationTextHeightInMm;
        set
        {
            if (value == this._annotationTextHeightInMm)
                return;
            this._annotationTextHeightInMm = value;
            this.FirePropertyChanged(nameof(this.AnnotationTextHeightInMm));
        }
    }

    #endregion

    #region Methods

    public void FocusPrimaryDataEntryControl()
    {
    }

    #endregion

  
}
