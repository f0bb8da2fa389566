using System;

namespace Autodesk.iLogic.CommonUI.UI
{
	/// <summary>
	/// While it lives, the tree list does nothing when it loses focus (a dialog it opens keeps its selection).
	/// </summary>
	public sealed class CommonTreeListLostFocusDisabler : IDisposable
	{
		private readonly CommonTreeList m_treeList;

		public CommonTreeListLostFocusDisabler(CommonTreeList treeList)
		{
			m_treeList = treeList;
			m_treeList.LostFocusDisabled++;
		}

		public void Dispose() => m_treeList.LostFocusDisabled--;
	}
}
