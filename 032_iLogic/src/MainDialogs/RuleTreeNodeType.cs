/*
 * Rule tree node kinds, numbered from Unknown at zero up to 16.
 */
using Autodesk.Windows;
using Inventor;
using iLogic.Controls;
using iLogic.My.Resources;
using UIAutomationClient;

namespace iLogic.MainDialogs
{
	internal enum RuleTreeNodeType
	{
		Unknown = 0,
		Root = 1,
		AdditionalFilesRoot = 2,
		Directory = 3,
		/// <summary>
		/// OpenFolder shares the value 3 with Directory, so the two compare equal, and converting 3
		/// to a name may yield either one.
		/// </summary>
		OpenFolder = 3,
		CloseFolder = 4,
		Rule = 5,
		SuppressedRule = 6,
		EntityFace = 7,
		EntityFaceInvisible = 8,
		EntityEdge = 9,
		EntityEdgeInvisible = 10,
		EntityVertex = 11,
		EntityVertexInvisible = 12,
		EntityNameConflict = 13,
		EntitySuppressed = 14,
		CodeblocksRule = 15,
		CodeblocksSuppressedRule = 16
	}
}
