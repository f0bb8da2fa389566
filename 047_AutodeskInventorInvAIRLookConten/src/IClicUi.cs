/*
 * Describes, with interop marshalling, a display contract: IClicUi raises ClicUiDisplay and
 * accepts actions through SendUiAction as a byte array plus a left, top, right, bottom rectangle.
 * Event data carries an optional temporal element (badge, text, action bytes) and an optional
 * fixed element (avatar, text, menu items). The nullable annotations mark only these two as
 * possibly null. Each bool getter is marshalled as a one-byte U1 value. Each style groups a font
 * with separate normal and hover colors.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Media;

#nullable enable

namespace Autodesk.Inventor.InvAIRLookContent
{
    public interface IClicUi
    {
        event ClicUiDisplayHandler ClicUiDisplay;
        void SendUiAction(byte[] bytes, int left, int top, int right, int bottom);
    }

    public interface IClicUiEventArgs
    {
        IClicTemporalUi? TemporalUi { get; }
        IClicFixedUi? FixedUi { get; }
    }

    public interface IClicFixedUi
    {
        bool Display { [return: MarshalAs(UnmanagedType.U1)] get;  }
        bool Enabled { [return: MarshalAs(UnmanagedType.U1)] get; }
        string Avatar { get; }
        string Text { get; }
        IClicUiStyle Style { get; }
        IClicUiStyle MenuStyle { get; }
        List<IClicMenuUi> MenuItems { get; }
    }

    public interface IClicTemporalUi
    {
        bool Display { [return: MarshalAs(UnmanagedType.U1)] get; }
        bool Enabled { [return: MarshalAs(UnmanagedType.U1)] get; }
        string Badge { get; }
        string Text { get; }
        IClicUiStyle Style { get; }
        byte[] Action { get; }
    }

    public interface IClicMenuUi
    {
        string Text { get; }
        bool Enabled { [return: MarshalAs(UnmanagedType.U1)] get; }
        byte[] Action { get; }
    }

    public interface IClicUiStyle  // Like a CSS.  Contains colors and fonts
    {
        string FontFamily { get; }
        uint FontSize { get; }
        bool FontBold { [return: MarshalAs(UnmanagedType.U1)] get; }
        bool FontItalic { [return: MarshalAs(UnmanagedType.U1)] get; }
        IClicUiElementColors Normal { get; }
        IClicUiElementColors Hover { get; }
    }
   
    public interface IClicUiElementColors
    {
        Color FontColor { get; }
        Color BorderColor { get; }
        Color BackgroundColor { get; }
    }
}
