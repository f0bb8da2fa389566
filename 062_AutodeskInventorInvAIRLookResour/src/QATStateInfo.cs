/*
 * Pairs a toolbar location string with an XML string, both set by the constructor and changeable
 * afterwards.
 */
namespace Autodesk.Inventor.InvAIRLookResources
{
	internal sealed class QATStateInfo
	{
		public string? QATLocation
		{
			get; set;
		}

		public string? QATInnerXml
		{
			get; set;
		}

		public QATStateInfo(string strLoc, string strXml)
		{
			QATLocation = strLoc;
			QATInnerXml = strXml;
		}
	}
}
