/*
 * Abstract base for controls that positions the control's text, defaulting to Left. Because that
 * default matches the DefaultValue attribute, XmlSerializer leaves the value out of the XML when
 * it is Left.
 */
using System;
using System.ComponentModel;

namespace Autodesk.iLogic.UiBuilderCore.Data
{
    [Serializable]
    public abstract class ControlSpec : UiElementSpec
    {
        #region Properties

        [DefaultValue(ElementLocations.Left)]
        public ElementLocations TextLocation
        { get; set; }
        #endregion

        #region Constructors

        protected ControlSpec()
        {
            TextLocation = ElementLocations.Left;
        }

        public ControlSpec(ControlSpec source)
            : base(source)
        {
            TextLocation = source.TextLocation;
        }
        #endregion

        /// <summary>
        /// Reports no dependency by default; controls bound to a parameter override this.
        /// </summary>
        public virtual bool DependsOnParameter(string parameterName)
        {
            return false;
        }
    }
}
