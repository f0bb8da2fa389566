/*
 * Carries a success flag with response and error strings from one query.
 */
using Autodesk.Windows;
using Inventor;
using System.Xml.Serialization;

namespace iLogic.Security
{
	internal struct AssistantQueryResult
	{
		internal bool Success;
		internal string Response;
		internal string Error;
	}
}
