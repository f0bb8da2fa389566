using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.ComponentModel;
using System.Windows.Forms;

#nullable disable
namespace DallaNo
{
    public partial class GlobalBOM : GBResizableForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalBOM));
            DevExpress.XtraEditors.Controls.ImageComboBoxItem imageComboBoxItem1 = new DevExpress.XtraEditors.Controls.ImageComboBoxItem();
            DevExpress.XtraEditors.Controls.ImageComboBoxItem imageComboBoxItem2 = new DevExpress.XtraEditors.Controls.ImageComboBoxItem();
            DevExpress.XtraEditors.Controls.ImageComboBoxItem imageComboBoxItem3 = new DevExpress.XtraEditors.Controls.ImageComboBoxItem();
            DevExpress.XtraEditors.Controls.ImageComboBoxItem imageComboBoxItem4 = new DevExpress.XtraEditors.Controls.ImageComboBoxItem();
            DevExpress.XtraEditors.Controls.ImageComboBoxItem imageComboBoxItem5 = new DevExpress.XtraEditors.Controls.ImageComboBoxItem();
            DevExpress.XtraEditors.Controls.ImageComboBoxItem imageComboBoxItem6 = new DevExpress.XtraEditors.Controls.ImageComboBoxItem();
            DevExpress.XtraEditors.Controls.ImageComboBoxItem imageComboBoxItem7 = new DevExpress.XtraEditors.Controls.ImageComboBoxItem();
            this.enableBOMView = new DevExpress.XtraBars.BarButtonItem();
            this.disableBOMView = new DevExpress.XtraBars.BarButtonItem();
            this.viewProperties = new DevExpress.XtraBars.BarButtonItem();
            this.exportBOMData = new DevExpress.XtraBars.BarButtonItem();
            this.insertBOMInNotebook = new DevExpress.XtraBars.BarButtonItem();
            this.sortButton = new DevExpress.XtraBars.BarButtonItem();
            this.renumberButton = new DevExpress.XtraBars.BarButtonItem();
            this.hideRowsWith0QtyButton = new DevExpress.XtraBars.BarButtonItem();
            this.automaticRenumberingButton = new DevExpress.XtraBars.BarButtonItem();
            this.chooseColumnsButton = new DevExpress.XtraBars.BarButtonItem();
            this.createIPropButton = new DevExpress.XtraBars.BarButtonItem();
            this.viewOptions = new DevExpress.XtraBars.BarSubItem();
            this.factoryMemberComboBox = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemImageComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.showModelDataButton = new DevExpress.XtraBars.BarButtonItem();
            this.clearModelDataButton = new DevExpress.XtraBars.BarButtonItem();
            this.rowMergeButton = new DevExpress.XtraBars.BarButtonItem();
            this.updateMassPropertiesButton = new DevExpress.XtraBars.BarButtonItem();
            this.createVirtualComponentButton = new DevExpress.XtraBars.BarButtonItem();
            this.FormulaBuilder = new DevExpress.XtraBars.BarButtonItem();
            this.FormulabarEditbox = new DevExpress.XtraBars.BarEditItem();
            this.bomFormulaEditor = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.rhcmOpen = new DevExpress.XtraBars.BarButtonItem();
            this.rhcmRenumber = new DevExpress.XtraBars.BarButtonItem();
            this.rhcmExpandAllChildren = new DevExpress.XtraBars.BarButtonItem();
            this.rhcmCollapseAllChildren = new DevExpress.XtraBars.BarButtonItem();
            this.rhcmCopy = new DevExpress.XtraBars.BarButtonItem();
            this.rhcmPaste = new DevExpress.XtraBars.BarButtonItem();
            this.rhcmSelectAll = new DevExpress.XtraBars.BarButtonItem();
            this.rhcmCapitalize = new DevExpress.XtraBars.BarButtonItem();
            this.rhcmCreateOverrideProperty = new DevExpress.XtraBars.BarButtonItem();
            this.rhcmDeleteOverrideProperty = new DevExpress.XtraBars.BarButtonItem();
            this.rhcmDeleteOverrides = new DevExpress.XtraBars.BarButtonItem();
            this.rhcmCreateOverrides = new DevExpress.XtraBars.BarButtonItem();
            this.rhcmFind = new DevExpress.XtraBars.BarButtonItem();
            this.rhcmReplace = new DevExpress.XtraBars.BarButtonItem();
            this.qecmCalculateQuantity = new DevExpress.XtraBars.BarButtonItem();
            this.qecmStaticQuantity = new DevExpress.XtraBars.BarButtonItem();
            this.iccmRenumber = new DevExpress.XtraBars.BarButtonItem();
            this.iccmLock = new DevExpress.XtraBars.BarButtonItem();
            this.qtyMethodImageComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.bomStructureImageComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.bomDesignStateEditor = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.bomRevitCategoryEditor = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.bomLockImageComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.bomMaterialComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.bomAppearanceComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.bomThumbnailEditor = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.bomDateEditor = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.bomCalcEditor = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.bomHyperlinkEditor = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.bomYesNoEditor = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.BOMToolbar = new DevExpress.XtraBars.Bar();
            this.BOMFormulabar = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.helpButton = new DevExpress.XtraBars.BarButtonItem();
            this.bomStateImageList = new System.Windows.Forms.ImageList(this.components);
            this.paramName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.paramVal = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.bomUnitPopupContainerEdit = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.bomUnitPopupContainerControl = new DevExpress.XtraEditors.PopupContainerControl();
            this.bomUnitPopupCancel = new System.Windows.Forms.Button();
            this.bomUnitPopupOK = new System.Windows.Forms.Button();
            this.bomUnitPopupTree = new System.Windows.Forms.TreeView();
            this.bomParamPopupContainerEdit = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.bomParamPopupContainerControl = new DevExpress.XtraEditors.PopupContainerControl();
            this.bomParamPopupCancel = new System.Windows.Forms.Button();
            this.bomParamPopupOK = new System.Windows.Forms.Button();
            this.bomParamPopupTree = new DevExpress.XtraTreeList.TreeList();
            this.bomToolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.rowHeaderContextMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.gridCellContextMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.qtyEditContextMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.viewOptionsContextMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.itemCellContextMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.itemIconContextMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.doneButton = new System.Windows.Forms.Button();
            this.bomHelpButton = new System.Windows.Forms.Button();
            this.ImportLayouts = new System.Windows.Forms.Button();
            this.ExportLayouts = new System.Windows.Forms.Button();
            this.repositoryItemImageComboBox1.BeginInit();
            this.bomFormulaEditor.BeginInit();
            this.qtyMethodImageComboBox.BeginInit();
            this.bomStructureImageComboBox.BeginInit();
            this.bomDesignStateEditor.BeginInit();
            this.bomRevitCategoryEditor.BeginInit();
            this.bomLockImageComboBox.BeginInit();
            this.bomMaterialComboBox.BeginInit();
            this.bomAppearanceComboBox.BeginInit();
            this.bomThumbnailEditor.BeginInit();
            this.bomDateEditor.BeginInit();
            this.bomCalcEditor.BeginInit();
            this.bomHyperlinkEditor.BeginInit();
            this.bomYesNoEditor.BeginInit();
            this.panel1.SuspendLayout();
            this.barManager.BeginInit();
            this.bomUnitPopupContainerEdit.BeginInit();
            ((ISupportInitialize) this.bomUnitPopupContainerControl).BeginInit();
            this.bomUnitPopupContainerControl.SuspendLayout();
            this.bomParamPopupContainerEdit.BeginInit();
            ((ISupportInitialize) this.bomParamPopupContainerControl).BeginInit();
            this.bomParamPopupContainerControl.SuspendLayout();
            ((ISupportInitialize) this.bomParamPopupTree).BeginInit();
            ((ISupportInitialize) this.rowHeaderContextMenu).BeginInit();
            ((ISupportInitialize) this.gridCellContextMenu).BeginInit();
            ((ISupportInitialize) this.qtyEditContextMenu).BeginInit();
            ((ISupportInitialize) this.viewOptionsContextMenu).BeginInit();
            ((ISupportInitialize) this.itemCellContextMenu).BeginInit();
            ((ISupportInitialize) this.itemIconContextMenu).BeginInit();
            this.SuspendLayout();
            this.enableBOMView.AllowAllUp = true;
            this.enableBOMView.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources((object) this.enableBOMView, "enableBOMView");
            this.enableBOMView.GroupIndex = 1;
            this.enableBOMView.Id = 8;
            this.enableBOMView.Name = "enableBOMView";
            this.enableBOMView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.enableBOMView_ItemClick);
            this.enableBOMView.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            this.disableBOMView.AllowAllUp = true;
            this.disableBOMView.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources((object) this.disableBOMView, "disableBOMView");
            this.disableBOMView.GroupIndex = 1;
            this.disableBOMView.Id = 9;
            this.disableBOMView.Name = "disableBOMView";
            this.disableBOMView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.disableBOMView_ItemClick);
            this.disableBOMView.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.viewProperties, "viewProperties");
            this.viewProperties.Id = 10;
            this.viewProperties.Name = "viewProperties";
            this.viewProperties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.viewProperties_ItemClick);
            this.viewProperties.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.exportBOMData, "exportBOMData");
            this.exportBOMData.Id = 1;
            this.exportBOMData.ImageIndex = 16;
            this.exportBOMData.Name = "exportBOMData";
            this.exportBOMData.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.exportBOM_ItemClick);
            this.exportBOMData.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.insertBOMInNotebook, "insertBOMInNotebook");
            this.insertBOMInNotebook.Id = 2;
            this.insertBOMInNotebook.ImageIndex = 44;
            this.insertBOMInNotebook.Name = "insertBOMInNotebook";
            this.insertBOMInNotebook.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.insertIntoNB_ItemClick);
            this.insertBOMInNotebook.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.sortButton, "sortButton");
            this.sortButton.Id = 3;
            this.sortButton.ImageIndex = 21;
            this.sortButton.Name = "sortButton";
            this.sortButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.sortButton_ItemClick);
            this.sortButton.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.renumberButton, "renumberButton");
            this.renumberButton.Id = 4;
            this.renumberButton.ImageIndex = 43;
            this.renumberButton.Name = "renumberButton";
            this.renumberButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.renumberButton_ItemClick);
            this.renumberButton.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.chooseColumnsButton, "chooseColumnsButton");
            this.chooseColumnsButton.Id = 5;
            this.chooseColumnsButton.ImageIndex = 14;
            this.chooseColumnsButton.Name = "chooseColumnsButton";
            this.chooseColumnsButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.chooseColumns_ItemClick);
            this.chooseColumnsButton.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.createIPropButton, "createIPropButton");
            this.createIPropButton.Id = 6;
            this.createIPropButton.ImageIndex = 15;
            this.createIPropButton.Name = "createIPropButton";
            this.createIPropButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.createNewIProp_ItemClick);
            this.createIPropButton.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.viewOptions, "viewOptions");
            this.viewOptions.Id = 7;
            this.viewOptions.ImageIndex = 45;
            this.viewOptions.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[3]
            {
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.enableBOMView),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.disableBOMView),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.viewProperties, true)
            });
            this.viewOptions.Name = "viewOptions";
            this.viewOptions.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            this.viewOptions.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.factoryMemberComboBox, "factoryMemberComboBox");
            this.factoryMemberComboBox.Edit = (DevExpress.XtraEditors.Repository.RepositoryItem)this.repositoryItemImageComboBox1;
            this.factoryMemberComboBox.Id = 11;
            this.factoryMemberComboBox.Name = "factoryMemberComboBox";
            this.factoryMemberComboBox.VisibleWhenVertical = true;
            this.factoryMemberComboBox.Width = 200;
            this.factoryMemberComboBox.EditValueChanged += new EventHandler(this.factoryMemberChanged);
            resources.ApplyResources((object) this.repositoryItemImageComboBox1, "repositoryItemImageComboBox1");
            this.repositoryItemImageComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[1]
            {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            this.repositoryItemImageComboBox1.Name = "repositoryItemImageComboBox1";
            this.repositoryItemImageComboBox1.SmallImages = (object) this.BOMImageList;
            resources.ApplyResources((object) this.showModelDataButton, "showModelDataButton");
            this.showModelDataButton.Id = 12;
            this.showModelDataButton.Name = "showModelDataButton";
            this.showModelDataButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.showModelDataButton_ItemClick);
            this.showModelDataButton.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.clearModelDataButton, "clearModelDataButton");
            this.clearModelDataButton.Id = 13;
            this.clearModelDataButton.Name = "clearModelDataButton";
            this.clearModelDataButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.clearModelDataButton_ItemClick);
            this.clearModelDataButton.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.rowMergeButton, "rowMergeButton");
            this.rowMergeButton.Id = 14;
            this.rowMergeButton.ImageIndex = 48;
            this.rowMergeButton.Name = "rowMergeButton";
            this.rowMergeButton.Hint = resources.GetString("rowMergeButtonHintEnabled");
            this.rowMergeButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.rowMergeButton_ItemClick);
            this.rowMergeButton.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.updateMassPropertiesButton, "updateMassPropertiesButton");
            this.updateMassPropertiesButton.Id = 15;
            this.updateMassPropertiesButton.ImageIndex = 51;
            this.updateMassPropertiesButton.Name = "updateMassPropertiesButton";
            this.updateMassPropertiesButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.updateMassPropertiesButton_ItemClick);
            this.updateMassPropertiesButton.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.createVirtualComponentButton, "createVirtualComponentButton");
            this.createVirtualComponentButton.Id = 54;
            this.createVirtualComponentButton.ImageIndex = 54;
            this.createVirtualComponentButton.Name = "createVirtualComponentButton";
            this.createVirtualComponentButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.createVirtualComponentButton_ItemClick);
            this.createVirtualComponentButton.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.FormulaBuilder, "FormulaBuilder");
            this.FormulaBuilder.Id = 29;
            this.FormulaBuilder.ImageIndex = 50;
            this.FormulaBuilder.Name = "FormulaBuilder";
            this.FormulaBuilder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.FormulaBuilder_ItemClick);
            this.FormulaBuilder.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            this.FormulabarEditbox.AutoFillWidth = true;
            resources.ApplyResources((object) this.FormulabarEditbox, "FormulabarEditbox");
            this.FormulabarEditbox.Edit = (DevExpress.XtraEditors.Repository.RepositoryItem)this.bomFormulaEditor;
            this.FormulabarEditbox.Id = 30;
            this.FormulabarEditbox.Name = "FormulabarEditbox";
            this.FormulabarEditbox.VisibleWhenVertical = true;
            this.FormulabarEditbox.Width = 400;
            this.FormulabarEditbox.HiddenEditor += new DevExpress.XtraBars.ItemClickEventHandler(this.Formula_HiddenEditor);
            resources.ApplyResources((object) this.bomFormulaEditor, "bomFormulaEditor");
            this.bomFormulaEditor.Name = "bomFormulaEditor";
            this.bomFormulaEditor.KeyDown += new KeyEventHandler(this.bomFormulaEditor_KeyDown);
            this.bomFormulaEditor.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.TextEdit_EditValueChanging);
            resources.ApplyResources((object) this.rhcmRenumber, "rhcmRenumber");
            this.rhcmRenumber.Id = 16;
            this.rhcmRenumber.ImageIndex = 43;
            this.rhcmRenumber.Name = "rhcmRenumber";
            this.rhcmRenumber.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.rhcmRenumber_ItemClick);
            this.rhcmRenumber.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.rhcmExpandAllChildren, "rhcmExpandAllChildren");
            this.rhcmExpandAllChildren.Id = 17;
            this.rhcmExpandAllChildren.Name = "rhcmExpandAllChildren";
            this.rhcmExpandAllChildren.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.rhcmExpandAllChildren_ItemClick);
            this.rhcmExpandAllChildren.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.rhcmCollapseAllChildren, "rhcmCollapseAllChildren");
            this.rhcmCollapseAllChildren.Id = 18;
            this.rhcmCollapseAllChildren.Name = "rhcmCollapseAllChildren";
            this.rhcmCollapseAllChildren.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.rhcmCollapseAllChildren_ItemClick);
            this.rhcmCollapseAllChildren.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            this.qecmCalculateQuantity.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources((object) this.qecmCalculateQuantity, "qecmCalculateQuantity");
            this.qecmCalculateQuantity.GroupIndex = 1;
            this.qecmCalculateQuantity.Id = 19;
            this.qecmCalculateQuantity.Name = "qecmCalculateQuantity";
            this.qecmCalculateQuantity.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.qecmCalculateQuantity_ItemClick);
            this.qecmCalculateQuantity.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            this.qecmStaticQuantity.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources((object) this.qecmStaticQuantity, "qecmStaticQuantity");
            this.qecmStaticQuantity.GroupIndex = 1;
            this.qecmStaticQuantity.Id = 20;
            this.qecmStaticQuantity.Name = "qecmStaticQuantity";
            this.qecmStaticQuantity.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.qecmStaticQuantity_ItemClick);
            this.qecmStaticQuantity.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.iccmRenumber, "iccmRenumber");
            this.iccmRenumber.Id = 21;
            this.iccmRenumber.Name = "iccmRenumber";
            this.iccmRenumber.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.iccmRenumber_ItemClick);
            this.iccmRenumber.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            this.iccmLock.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources((object) this.iccmLock, "iccmLock");
            this.iccmLock.Id = 22;
            this.iccmLock.Name = "iccmLock";
            this.iccmLock.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.iccmLock_ItemClick);
            this.iccmLock.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.rhcmCopy, "rhcmCopy");
            this.rhcmCopy.Id = 23;
            this.rhcmCopy.ImageIndex = 52;
            this.rhcmCopy.Name = "rhcmCopy";
            this.rhcmCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.rhcmCopy_ItemClick);
            this.rhcmCopy.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.rhcmPaste, "rhcmPaste");
            this.rhcmPaste.Id = 24;
            this.rhcmPaste.ImageIndex = 53;
            this.rhcmPaste.Name = "rhcmPaste";
            this.rhcmPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.rhcmPaste_ItemClick);
            this.rhcmPaste.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.rhcmSelectAll, "rhcmSelectAll");
            this.rhcmSelectAll.Id = 25;
            this.rhcmSelectAll.Name = "rhcmSelectAll";
            resources.ApplyResources((object) this.rhcmCapitalize, "rhcmCapitalize");
            this.rhcmCapitalize.Id = 26;
            this.rhcmCapitalize.Name = "rhcmCapitalize";
            this.rhcmCapitalize.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.rhcmCapitalize_ItemClick);
            this.rhcmCapitalize.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.rhcmFind, "rhcmFind");
            this.rhcmFind.Id = 27;
            this.rhcmFind.Name = "rhcmFind";
            this.rhcmFind.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.rhcmFind_ItemClick);
            this.rhcmFind.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.rhcmReplace, "rhcmReplace");
            this.rhcmReplace.Id = 28;
            this.rhcmReplace.Name = "rhcmReplace";
            this.rhcmReplace.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.rhcmReplace_ItemClick);
            this.rhcmReplace.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.rhcmOpen, "rhcmOpen");
            this.rhcmOpen.Id = 31;
            this.rhcmOpen.Name = "rhcmOpen";
            this.rhcmOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.rhcmOpen_ItemClick);
            this.rhcmOpen.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            this.qtyMethodImageComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[1]
            {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            imageComboBoxItem1.Description = "Each";
            imageComboBoxItem1.ImageIndex = 0;
            imageComboBoxItem1.Value = (object) 1;
            imageComboBoxItem2.Description = "Length";
            imageComboBoxItem2.ImageIndex = 1;
            imageComboBoxItem2.Value = (object) 2;
            imageComboBoxItem3.Description = "Mass";
            imageComboBoxItem3.ImageIndex = 2;
            imageComboBoxItem3.Value = (object) 3;
            imageComboBoxItem4.Description = "Lot";
            imageComboBoxItem4.ImageIndex = 3;
            imageComboBoxItem4.Value = (object) 4;
            imageComboBoxItem5.Description = "Substitution";
            imageComboBoxItem5.ImageIndex = 4;
            imageComboBoxItem5.Value = (object) 5;
            this.qtyMethodImageComboBox.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[5]
            {
        imageComboBoxItem1,
        imageComboBoxItem2,
        imageComboBoxItem3,
        imageComboBoxItem4,
        imageComboBoxItem5
            });
            this.qtyMethodImageComboBox.Name = "qtyMethodImageComboBox";
            this.qtyMethodImageComboBox.SmallImages = (object) this.BOMImageList;
            this.bomStructureImageComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[1]
            {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            this.bomStructureImageComboBox.Name = "bomStructureImageComboBox";
            this.bomStructureImageComboBox.SmallImages = (object) this.BOMImageList;
            resources.ApplyResources((object) this.bomDesignStateEditor, "bomDesignStateEditor");
            this.bomDesignStateEditor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[1]
            {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            this.bomDesignStateEditor.Name = "bomDesignStateEditor";
            this.bomDesignStateEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            resources.ApplyResources((object) this.bomRevitCategoryEditor, "bomRevitCategoryEditor");
            this.bomRevitCategoryEditor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[1]
            {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            this.bomRevitCategoryEditor.Name = "bomRevitCategoryEditor";
            this.bomRevitCategoryEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.bomLockImageComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[1]
            {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            imageComboBoxItem6.ImageIndex = 27;
            imageComboBoxItem6.Value = (object) 1;
            imageComboBoxItem7.ImageIndex = 28;
            imageComboBoxItem7.Value = (object) 2;
            this.bomLockImageComboBox.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[2]
            {
        imageComboBoxItem6,
        imageComboBoxItem7
            });
            this.bomLockImageComboBox.Name = "bomLockImageComboBox";
            this.bomLockImageComboBox.SmallImages = (object) this.BOMImageList;
            this.bomMaterialComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[1]
            {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            this.bomMaterialComboBox.Name = "bomMaterialComboBox";
            this.bomAppearanceComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[1]
            {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            this.bomAppearanceComboBox.Name = "bomAppearanceComboBox";
            this.bomThumbnailEditor.Name = "bomThumbnailEditor";
            this.bomThumbnailEditor.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.bomThumbnailEditor.NullText = this.LoadStringFromResource(24U);
            resources.ApplyResources((object) this.bomDateEditor, "bomDateEditor");
            this.bomDateEditor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[1]
            {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            this.bomDateEditor.Name = "bomDateEditor";
            resources.ApplyResources((object) this.bomCalcEditor, "bomCalcEditor");
            this.bomCalcEditor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[1]
            {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            this.bomCalcEditor.Name = "bomCalcEditor";
            this.bomHyperlinkEditor.Name = "bomHyperlinkEditor";
            resources.ApplyResources((object) this.bomYesNoEditor, "bomYesNoEditor");
            this.bomYesNoEditor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[1]
            {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            this.bomYesNoEditor.Items.AddRange(new object[2]
            {
        (object) resources.GetString("bomYesNoEditor.Items"),
        (object) resources.GetString("bomYesNoEditor.Items1")
            });
            this.bomYesNoEditor.Name = "bomYesNoEditor";
            this.bomYesNoEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            resources.ApplyResources((object)this.panel1, "panel1");
            this.panel1.Controls.Add((System.Windows.Forms.Control) this.tabControl1);
            this.panel1.Name = "panel1";
            resources.ApplyResources((object) this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.MouseUp += new MouseEventHandler(this.tabControl_MouseUp);
            this.tabControl1.MouseClick += new MouseEventHandler(this.tabControl_MouseClick);
            this.tabControl1.SelectedIndexChanged += new EventHandler(this.selectedIndexChanged);
            this.barManager.AllowCustomization = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.AllowShowToolbarsPopup = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[2]
            {
        this.BOMToolbar,
        this.BOMFormulabar
            });
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = (System.Windows.Forms.Control)this;
            this.barManager.Images = (object) this.UnscaledBOMImageList;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[39]
            {
        this.exportBOMData,
        this.insertBOMInNotebook,
        this.chooseColumnsButton,
        this.createIPropButton,
        this.sortButton,
        this.renumberButton,
        this.factoryMemberComboBox,
        (DevExpress.XtraBars.BarItem) this.FormulabarEditbox,
        this.FormulaBuilder,
        (DevExpress.XtraBars.BarItem) this.helpButton,
        this.rhcmRenumber,
        this.rhcmExpandAllChildren,
        this.rhcmCollapseAllChildren,
        this.rhcmCopy,
        this.rhcmPaste,
        this.rhcmSelectAll,
        this.rhcmCapitalize,
        this.rhcmCreateOverrideProperty,
        this.rhcmDeleteOverrideProperty,
        this.rhcmDeleteOverrides,
        this.rhcmCreateOverrides,
        this.rhcmFind,
        this.rhcmReplace,
        this.rhcmOpen,
        this.qecmCalculateQuantity,
        this.qecmStaticQuantity,
        this.viewOptions,
        this.enableBOMView,
        this.disableBOMView,
        this.viewProperties,
        this.iccmRenumber,
        this.iccmLock,
        this.showModelDataButton,
        this.clearModelDataButton,
        this.rowMergeButton,
        this.updateMassPropertiesButton,
        this.createVirtualComponentButton,
        this.hideRowsWith0QtyButton,
        this.automaticRenumberingButton
            });
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[1]
            {
        (DevExpress.XtraEditors.Repository.RepositoryItem) this.repositoryItemImageComboBox1
            });
            this.barManager.ItemPress += new DevExpress.XtraBars.ItemClickEventHandler(this.barManager_ItemPress);
            this.BOMToolbar.BarName = "BOM Toolbar";
            this.BOMToolbar.DockCol = 0;
            this.BOMToolbar.DockRow = 0;
            this.BOMToolbar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.BOMToolbar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[15]
            {
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.exportBOMData, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.insertBOMInNotebook),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.sortButton, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.renumberButton),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.chooseColumnsButton),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.createIPropButton),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.viewOptions),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.factoryMemberComboBox, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.showModelDataButton, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.clearModelDataButton),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rowMergeButton, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.updateMassPropertiesButton, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.createVirtualComponentButton, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.hideRowsWith0QtyButton, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.automaticRenumberingButton, true)
            });
            resources.ApplyResources((object) this.BOMToolbar, "BOMToolbar");
            this.BOMFormulabar.BarName = "Formula Toolbar";
            this.BOMFormulabar.CanDockStyle = (DevExpress.XtraBars.BarCanDockStyle.Floating | DevExpress.XtraBars.BarCanDockStyle.Top | DevExpress.XtraBars.BarCanDockStyle.Bottom);
            this.BOMFormulabar.DockCol = 0;
            this.BOMFormulabar.DockRow = 1;
            this.BOMFormulabar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.BOMFormulabar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[2]
            {
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.FormulaBuilder, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.FormulabarEditbox, true)
            });
            this.BOMFormulabar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources((object) this.BOMFormulabar, "BOMFormulabar");
            resources.ApplyResources((object) this.helpButton, "helpButton");
            this.helpButton.Id = 32;
            this.helpButton.ImageIndex = 20;
            this.helpButton.Name = "helpButton";
            this.helpButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.helpButton_ItemClick);
            this.helpButton.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            this.rhcmCreateOverrideProperty.AllowAllUp = true;
            this.rhcmCreateOverrideProperty.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources((object) this.rhcmCreateOverrideProperty, "rhcmCreateOverrideProperty");
            this.rhcmCreateOverrideProperty.GroupIndex = 1;
            this.rhcmCreateOverrideProperty.Id = 33;
            this.rhcmCreateOverrideProperty.Name = "rhcmCreateOverrideProperty";
            this.rhcmCreateOverrideProperty.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.rhcmCreateOverrideProperty_ItemClick);
            this.rhcmCreateOverrideProperty.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            this.rhcmDeleteOverrideProperty.AllowAllUp = true;
            this.rhcmDeleteOverrideProperty.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources((object) this.rhcmDeleteOverrideProperty, "rhcmDeleteOverrideProperty");
            this.rhcmDeleteOverrideProperty.GroupIndex = 1;
            this.rhcmDeleteOverrideProperty.Id = 34;
            this.rhcmDeleteOverrideProperty.Name = "rhcmDeleteOverrideProperty";
            this.rhcmDeleteOverrideProperty.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.rhcmDeleteOverrideProperty_ItemClick);
            this.rhcmDeleteOverrideProperty.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.rhcmDeleteOverrides, "rhcmDeleteOverrides");
            this.rhcmDeleteOverrides.Id = 35;
            this.rhcmDeleteOverrides.Name = "rhcmDeleteOverrides";
            this.rhcmDeleteOverrides.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.rhcmDeleteOverrides_ItemClick);
            this.rhcmDeleteOverrideProperty.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object) this.rhcmCreateOverrides, "rhcmCreateOverrides");
            this.rhcmCreateOverrides.Id = 36;
            this.rhcmCreateOverrides.Name = "rhcmCreateOverrides";
            this.rhcmCreateOverrides.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.rhcmCreateOverrides_ItemClick);
            this.rhcmDeleteOverrideProperty.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object)this.hideRowsWith0QtyButton, "hideRowsWith0QtyButton");
            this.hideRowsWith0QtyButton.Id = 37;
            this.hideRowsWith0QtyButton.ImageIndex = 57;
            this.hideRowsWith0QtyButton.Name = "hideRowsWith0QtyButton";
            this.hideRowsWith0QtyButton.Hint = resources.GetString("hideRowsWith0QtyButtonON");
            this.hideRowsWith0QtyButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.hideRowsWith0QtyButton_ItemClick);
            this.hideRowsWith0QtyButton.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            resources.ApplyResources((object)this.automaticRenumberingButton, "automaticRenumberingButton");
            this.automaticRenumberingButton.Id = 38;
            this.automaticRenumberingButton.ImageIndex = 58;
            this.automaticRenumberingButton.Name = "automaticRenumberingButton";
            this.automaticRenumberingButton.Hint = resources.GetString("automaticRenumberingButtonON");
            this.automaticRenumberingButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.automaticRenumberingButton_ItemClick);
            this.automaticRenumberingButton.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Postponed;
            this.bomStateImageList = this._CreateBOMStateImageList();
            resources.ApplyResources((object) this.paramName, "paramName");
            this.paramName.FieldName = "paramName";
            this.paramName.Name = "paramName";
            resources.ApplyResources((object) this.paramVal, "paramVal");
            this.paramVal.FieldName = "paramVal";
            this.paramVal.Name = "paramVal";
            resources.ApplyResources((object) this.bomUnitPopupContainerEdit, "bomUnitPopupContainerEdit");
            this.bomUnitPopupContainerEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[1]
            {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            this.bomUnitPopupContainerEdit.Name = "bomUnitPopupContainerEdit";
            this.bomUnitPopupContainerEdit.PopupControl = this.bomUnitPopupContainerControl;
            this.bomUnitPopupContainerEdit.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.bomUnitPopupContainerEdit_QueryResultValue);
            this.bomUnitPopupContainerControl.Controls.Add((Control)this.bomUnitPopupCancel);
            this.bomUnitPopupContainerControl.Controls.Add((Control)this.bomUnitPopupOK);
            this.bomUnitPopupContainerControl.Controls.Add((Control)this.bomUnitPopupTree);
            resources.ApplyResources((object) this.bomUnitPopupContainerControl, "bomUnitPopupContainerControl");
            this.bomUnitPopupContainerControl.Name = "bomUnitPopupContainerControl";
            resources.ApplyResources((object) this.bomUnitPopupCancel, "bomUnitPopupCancel");
            this.bomUnitPopupCancel.DialogResult = DialogResult.Cancel;
            this.bomUnitPopupCancel.Name = "bomUnitPopupCancel";
            this.bomUnitPopupCancel.Click += new EventHandler(this.bomUnitPopupCancel_Click);
            resources.ApplyResources((object) this.bomUnitPopupOK, "bomUnitPopupOK");
            this.bomUnitPopupOK.DialogResult = DialogResult.OK;
            this.bomUnitPopupOK.Name = "bomUnitPopupOK";
            this.bomUnitPopupOK.Click += new EventHandler(this.bomUnitPopupOK_Click);
            resources.ApplyResources((object) this.bomUnitPopupTree, "bomUnitPopupTree");
            this.bomUnitPopupTree.Name = "bomUnitPopupTree";
            this.bomUnitPopupTree.AfterSelect += new TreeViewEventHandler(this.bomUnitPopupTree_AfterSelect);
            resources.ApplyResources((object) this.bomParamPopupContainerEdit, "bomParamPopupContainerEdit");
            this.bomParamPopupContainerEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[1]
            {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            this.bomParamPopupContainerEdit.Name = "bomParamPopupContainerEdit";
            this.bomParamPopupContainerEdit.PopupControl = this.bomParamPopupContainerControl;
            this.bomParamPopupContainerEdit.PopupSizeable = false;
            this.bomParamPopupContainerEdit.ShowPopupCloseButton = false;
            this.bomParamPopupContainerEdit.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.bomParamPopupContainerEdit_QueryResultValue);
            this.bomParamPopupContainerControl.Controls.Add((Control)this.bomParamPopupCancel);
            this.bomParamPopupContainerControl.Controls.Add((Control)this.bomParamPopupOK);
            this.bomParamPopupContainerControl.Controls.Add((Control)this.bomParamPopupTree);
            resources.ApplyResources((object) this.bomParamPopupContainerControl, "bomParamPopupContainerControl");
            this.bomParamPopupContainerControl.Name = "bomParamPopupContainerControl";
            resources.ApplyResources((object) this.bomParamPopupCancel, "bomParamPopupCancel");
            this.bomParamPopupCancel.DialogResult = DialogResult.Cancel;
            this.bomParamPopupCancel.Name = "bomParamPopupCancel";
            this.bomParamPopupCancel.Click += new EventHandler(this.bomParamPopupCancel_Click);
            resources.ApplyResources((object) this.bomParamPopupOK, "bomParamPopupOK");
            this.bomParamPopupOK.DialogResult = DialogResult.OK;
            this.bomParamPopupOK.Name = "bomParamPopupOK";
            this.bomParamPopupOK.Click += new EventHandler(this.bomParamPopupOK_Click);
            resources.ApplyResources((object) this.bomParamPopupTree, "bomParamPopupTree");
            this.bomParamPopupTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[2]
            {
        this.paramName,
        this.paramVal
            });
            this.bomParamPopupTree.Name = "bomParamPopupTree";
            this.bomParamPopupTree.ShowingEditor += new CancelEventHandler(this.bomParamPopupTree_ShowingEditor);
            this.bomParamPopupTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.bomParamPopupTree_FocusedNodeChanged);
            this.bomToolTipController.Appearance.ForeColor = System.Drawing.SystemColors.InfoText;
            this.bomToolTipController.Appearance.Options.UseForeColor = true;
            this.bomToolTipController.CustomDraw += new DevExpress.Utils.ToolTipControllerCustomDrawEventHandler(this.bomToolTipController_CustomDraw);
            this.bomToolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.bomToolTipController_GetActiveObjectInfo);
            this.rowHeaderContextMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[11]
            {
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmOpen),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmRenumber, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmExpandAllChildren, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmCollapseAllChildren),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmCreateOverrides, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmDeleteOverrides),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmCopy, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmPaste),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmCapitalize, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmFind, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmReplace)
            });
            this.rowHeaderContextMenu.Manager = this.barManager;
            this.rowHeaderContextMenu.Name = "rowHeaderContextMenu";
            this.gridCellContextMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[10]
            {
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmOpen),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmDeleteOverrideProperty, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmCreateOverrideProperty),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmCreateOverrides, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmDeleteOverrides),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmCopy, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmPaste),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmCapitalize, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmFind, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmReplace)
            });
            this.gridCellContextMenu.Manager = this.barManager;
            this.gridCellContextMenu.Name = "gridCellContextMenu";
            this.qtyEditContextMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[10]
            {
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmOpen),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmCreateOverrides, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmDeleteOverrides),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.qecmCalculateQuantity, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.qecmStaticQuantity),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmCopy, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmPaste),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmCapitalize, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmFind, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmReplace)
            });
            this.qtyEditContextMenu.Manager = this.barManager;
            this.qtyEditContextMenu.Name = "qtyEditContextMenu";
            this.viewOptionsContextMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[3]
            {
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.enableBOMView),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.disableBOMView),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.viewProperties, true)
            });
            this.viewOptionsContextMenu.Manager = this.barManager;
            this.viewOptionsContextMenu.Name = "viewOptionsContextMenu";
            this.itemCellContextMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[12]
            {
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmOpen),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmDeleteOverrideProperty, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmCreateOverrideProperty),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmCreateOverrides, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmDeleteOverrides),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.iccmRenumber, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.iccmLock),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmCopy, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmPaste),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmCapitalize, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmFind, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmReplace)
            });
            this.itemCellContextMenu.Manager = this.barManager;
            this.itemCellContextMenu.Name = "itemCellContextMenu";
            this.itemIconContextMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[3]
            {
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmOpen),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmCreateOverrides, true),
        new DevExpress.XtraBars.LinkPersistInfo((DevExpress.XtraBars.BarItem) this.rhcmDeleteOverrides)
            });
            this.itemIconContextMenu.Manager = this.barManager;
            this.itemIconContextMenu.Name = "itemIconContextMenu";
            resources.ApplyResources((object)this.doneButton, "doneButton");
            this.doneButton.Name = "doneButton";
            this.doneButton.Click += new EventHandler(this.doneButton_Click);
            resources.ApplyResources((object)this.bomHelpButton, "bomHelpButton");
            this.bomHelpButton.ImageList = this.BOMImageList;
            this.bomHelpButton.Name = "bomHelpButton";
            this.bomHelpButton.Click += new EventHandler(this.bomHelpButton_Click);
            resources.ApplyResources((object)this.ImportLayouts, "ImportLayouts");
            this.ImportLayouts.Name = "ImportLayouts";
            this.bomToolTipController.SetToolTip((Control) this.ImportLayouts, resources.GetString("ImportLayouts.ToolTip"));
            this.ImportLayouts.Click += new EventHandler(this.ImportLayouts_Click);
            resources.ApplyResources((object)this.ExportLayouts, "ExportLayouts");
            this.ExportLayouts.Name = "ExportLayouts";
            this.bomToolTipController.SetToolTip((Control) this.ExportLayouts, resources.GetString("ExportLayouts.ToolTip"));
            this.ExportLayouts.Click += new EventHandler(this.ExportLayouts_Click);
            resources.ApplyResources((object)this, "$this");
            this._SetupPadding();
            this.Controls.Add((Control)this.ExportLayouts);
            this.Controls.Add((Control)this.ImportLayouts);
            this.Controls.Add((Control)this.bomHelpButton);
            this.Controls.Add((Control)this.doneButton);
            this.Controls.Add((Control)this.panel1);
            this.Controls.Add((Control)this.bomUnitPopupContainerControl);
            this.Controls.Add((Control)this.bomParamPopupContainerControl);
            this.Controls.Add((Control)this.barDockControlLeft);
            this.Controls.Add((Control)this.barDockControlRight);
            this.Controls.Add((Control)this.barDockControlBottom);
            this.Controls.Add((Control)this.barDockControlTop);
            this.Name = "GlobalBOM";
            this.Shown += new EventHandler(this.GlobalBOM_Shown);
            this.Load += new EventHandler(this.GlobalBOM_Load);
            this.repositoryItemImageComboBox1.EndInit();
            this.bomFormulaEditor.EndInit();
            this.qtyMethodImageComboBox.EndInit();
            this.bomStructureImageComboBox.EndInit();
            this.bomDesignStateEditor.EndInit();
            this.bomRevitCategoryEditor.EndInit();
            this.bomLockImageComboBox.EndInit();
            this.bomMaterialComboBox.EndInit();
            this.bomAppearanceComboBox.EndInit();
            this.bomThumbnailEditor.EndInit();
            this.bomDateEditor.EndInit();
            this.bomCalcEditor.EndInit();
            this.bomHyperlinkEditor.EndInit();
            this.bomYesNoEditor.EndInit();
            this.panel1.ResumeLayout(false);
            this.barManager.EndInit();
            this.bomUnitPopupContainerEdit.EndInit();
            ((ISupportInitialize) this.bomUnitPopupContainerControl).EndInit();
            this.bomUnitPopupContainerControl.ResumeLayout(false);
            this.bomParamPopupContainerEdit.EndInit();
            ((ISupportInitialize) this.bomParamPopupContainerControl).EndInit();
            this.bomParamPopupContainerControl.ResumeLayout(false);
            ((ISupportInitialize) this.bomParamPopupTree).EndInit();
            ((ISupportInitialize) this.rowHeaderContextMenu).EndInit();
            ((ISupportInitialize) this.gridCellContextMenu).EndInit();
            ((ISupportInitialize) this.qtyEditContextMenu).EndInit();
            ((ISupportInitialize) this.viewOptionsContextMenu).EndInit();
            ((ISupportInitialize) this.itemCellContextMenu).EndInit();
            ((ISupportInitialize) this.itemIconContextMenu).EndInit();
            this.ResumeLayout(false);
        }
    }
}
