/*
 * Builds the Windows Forms control for a picture element or a picture folder. A single picture
 * becomes an auto-sized PictureBox. When LabelVisible is set, it is stacked under a caption label.
 * A folder becomes one PictureBox, and the image it shows is picked inside a refresh action that
 * the layout registers and re-runs.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.iLogic.UiBuilderCore.Data;

namespace Autodesk.iLogic.UiBuilder
{
	/// <summary>
	/// A picture, with its caption when the specification shows it. In a picture folder only one
	/// picture shows: the one named as the value of its text parameter.
	/// </summary>
	public class PictureControl : UiElement
	{
		public PictureControl(PictureControlSpec spec)
			: base(spec)
		{ }

		public new PictureControlSpec Spec => (PictureControlSpec)base.Spec;

		internal override Control CreateControl(UiLayoutControl layout)
		{
			PictureBox picture = CreatePicture(Spec);
			if (!Spec.LabelVisible)
				return picture;
			var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true };
			panel.Controls.Add(new Label { Text = Name, AutoSize = true });
			panel.Controls.Add(picture);
			return panel;
		}

		private static PictureBox CreatePicture(PictureControlSpec spec) =>
			new PictureBox { Name = spec.Name, Image = spec.Image.Bitmap, SizeMode = PictureBoxSizeMode.AutoSize };

		internal static Control CreateFolder(UiElementContainer folder, UiLayoutControl layout)
		{
			PictureControlSpec[] pictures = folder.Items.OfType<PictureControl>().Select(p => p.Spec).ToArray();
			var box = new PictureBox { Name = folder.Name, SizeMode = PictureBoxSizeMode.AutoSize };
			// An empty folder gets a blank box and no binding.
			if (pictures.Length == 0)
				return box;
			PictureControlSpec first = pictures[0];
			// The first picture's text parameter decides for the whole folder, and Bind runs this
			// refresh once at once.
			layout.Bind(first, () =>
			{
				string value = string.IsNullOrEmpty(first.PictureParameterName)
					? null : layout.GetParameterValue(first.PictureParameterName).Value?.Trim('"');
				// A parameter value of "Front" in quotes is trimmed to Front and selects the
				// picture named Front. A missing or unmatched value falls back to the first
				// picture.
				PictureControlSpec shown = pictures.FirstOrDefault(p => p.Name == value) ?? first;
				box.Image = shown.Image.Bitmap;
			});
			return box;
		}
	}
}
