using System;

namespace Autodesk.iLogic.UiBuilderCore.Data
{
	/// <summary>
	/// The range and step of the track bar of a numeric parameter control.
	/// </summary>
	[Serializable]
	public class TrackBarProperties
	{
		public double Minimum
		{ get; set; }

		public double Maximum
		{ get; set; }

		public double StepSize
		{ get; set; }

		public TrackBarProperties()
		{ }

		public TrackBarProperties(TrackBarProperties source)
		{
			Minimum = source.Minimum;
			Maximum = source.Maximum;
			StepSize = source.StepSize;
		}
	}
}
