using System;

namespace Autodesk.iLogic.CommonUI.UI
{
	/// <summary>
	/// While it lives, a browser-like tree list keeps its selection when it loses focus.
	/// </summary>
	public sealed class CommonTreeListClearSelectionOnLostFocusDisabler : IDisposable
	{
		private readonly CommonTreeList m_treeList;

		public CommonTreeListClearSelectionOnLostFocusDisabler(CommonTreeList treeList)
		{
			m_treeList = treeList;
			m_treeList.ClearSelectionOnLostFocusDisabled++;
		}

		public void Dispose() => m_treeList.ClearSelectionOnLostFocusDisabled--;
	}
}
