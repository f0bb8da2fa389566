/*
 * Abstract base for button controls that adds an optional image and a flag for showing the button
 * text, which starts out true. Copying goes through BitmapSerializable's copy constructor, so
 * source.Image must not be null.
 */
using System;
using System.Xml.Serialization;

namespace Autodesk.iLogic.UiBuilderCore.Data
{
    [Serializable]
    public abstract class ButtonControlSpec : ControlSpec
    {
        #region Properties

        public BitmapSerializable Image
        { get; set; }

        public bool TextVisible
        { get; set; }
        #endregion

        #region Constructors

        protected ButtonControlSpec()
        {
            Image = new BitmapSerializable();
            TextVisible = true;
        }

        public ButtonControlSpec(ButtonControlSpec source)
            : base(source)
        {
            Image = new BitmapSerializable(source.Image);
            TextVisible = source.TextVisible;
        }

        #endregion
    }
}
