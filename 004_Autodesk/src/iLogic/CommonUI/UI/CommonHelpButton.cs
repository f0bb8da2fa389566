/*
 * A borderless, unfocusable help button with a theme-matched SVG icon. When clicked, it opens
 * HelpTopic from the file in HelpFilePath, which starts as the iLogic help path.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Autodesk.iLogic.CommonUI.Resources;
using Autodesk.iLogic.Common;
using Autodesk.iLogic.Common.Utility;
using DevExpress.Utils.Svg;
using Autodesk.iLogic.CommonUI.Utility;

namespace Autodesk.iLogic.CommonUI.UI
{
	[CLSCompliant(false)]
	public class CommonHelpButton : SimpleButton
	{
		private string m_helpFilePath = iLogicDirectories.HelpPath;
		private string m_helpTopic = string.Empty;


		public CommonHelpButton()
		{
			BorderStyle = BorderStyles.NoBorder;
			AppearanceHovered.BackColor = Color.Empty;
			AllowFocus = false;

            ImageOptions.SvgImage = ThemeState.IsDarkTheme ? CommonDarkImages.Help_SVG : CommonLightImages.Help_SVG;

            ImageOptions.Location = ImageLocation.MiddleCenter;
			Text = string.Empty;

			// Grows to fit but never shrinks below 24 by 24 pixels; a maximum size of zero means
			// no upper limit.
			SetAutoSizeMode(System.Windows.Forms.AutoSizeMode.GrowOnly);
			MinimumSize = new Size(24, 24);
			MaximumSize = new Size(0, 0);
		}

		/// <summary>
		/// Some common dialogs can only support with light theme
		/// </summary>
		public void SupportLightThemeOnly()
		{
            ImageOptions.SvgImage = CommonLightImages.Help_SVG;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string HelpFilePath
        {
			get { return m_helpFilePath; }
			set { m_helpFilePath = value; } 
		}

		public string HelpTopic
        {
			get { return m_helpTopic; }
			set { m_helpTopic = value; }
		}

		protected override void OnClick(EventArgs e)
		{
			// Handlers attached to Click run first, then the help topic is shown; an empty topic
			// is passed on unchanged.
			base.OnClick(e);
			HelpUtility.ShowHelpTopic(HelpButton.HelpManager, m_helpFilePath, m_helpTopic, null);
		}
	}
}
