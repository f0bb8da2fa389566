/*
 * Supplies one file's row to a DevExpress virtual tree list as a leaf node that registers itself
 * with its parent directory node. The target path is recomputed from the shared instructions on
 * every read. As a result, editing the rename column changes the destination shown.
 */
using DevExpress.XtraTreeList;
using Autodesk.iLogic.iCopy.Data;
using Inventor;

namespace Autodesk.iLogic.iCopy;

internal class TargetFileTreeListData : TreeList.IVirtualTreeListData
{
	private FileToCopy file;

	private iCopyInstructions instructions;

	public FileTypeEnum FileType => iCopyUtil.GetInventorFileType((System.IO.FileInfo)file.FileInfo);

	public bool RenameFile
	{
		set
		{
			file.RenameFile = value;
		}
	}

	private string TargetPath
	{
		get
		{
			// With no destination set, the target column shows an empty string instead of a path.
			if (string.IsNullOrEmpty(instructions.DestinationPath))
			{
				return string.Empty;
			}
			return instructions.GetFinalPath(file.FileInfo, file.RenameFile).FullName;
		}
	}

	public TargetFileTreeListData(FileToCopy file, TargetDirectoryTreeListData parent, iCopyInstructions instructions)
	{
		this.file = file;
		if (parent != null)
		{
			parent.AddChild(this);
		}
		this.instructions = instructions;
	}

	public void VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo info)
	{
		info.Children = null;
	}

	public void VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo info)
	{
		switch (info.Column.AbsoluteIndex)
		{
		case 0:
			info.CellData = file.FileInfo;
			break;
		case 1:
			info.CellData = file.FileInfo.Name;
			break;
		case 2:
			info.CellData = TargetPath;
			break;
		case 3:
			info.CellData = string.Empty;
			break;
		case 4:
			info.CellData = file.RenameFile;
			break;
		}
	}

	public void VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo info)
	{
		if (info.Column.AbsoluteIndex == 4)
		{
			RenameFile = (bool)info.NewCellData;
			// The refresh makes column 2 re-read TargetPath using the new rename flag.
			info.Column.TreeList.RefreshDataSource();
		}
	}
}
