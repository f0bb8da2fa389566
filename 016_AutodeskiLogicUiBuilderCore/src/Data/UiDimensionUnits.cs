namespace Autodesk.iLogic.UiBuilderCore.Data
{
	/// <summary>
	/// Em units scale with the font; device-independent pixels with the screen's DPI.
	/// </summary>
	public enum UiDimensionUnits
	{
		DeviceIndependentPixels,
		EmUnits
	}
}
