namespace MegaPart
{
	partial class Form2
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.springLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.countLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.tsBtnSort = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsBtnCopy = new System.Windows.Forms.ToolStripButton();
			this.tsBtnPaste = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsBtnUndo = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.tsTxtFind = new System.Windows.Forms.ToolStripTextBox();
			this.tsBtnFind = new System.Windows.Forms.ToolStripButton();
			this.tsTxtReplace = new System.Windows.Forms.ToolStripTextBox();
			this.tsBtnReplace = new System.Windows.Forms.ToolStripButton();
			this.tsBtnSkip = new System.Windows.Forms.ToolStripButton();
			this.tsBtnReplaceAll = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.tsTxtAffix = new System.Windows.Forms.ToolStripTextBox();
			this.tsBtnPrefix = new System.Windows.Forms.ToolStripButton();
			this.tsBtnSuffix = new System.Windows.Forms.ToolStripButton();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.iGrid1 = new TenTec.Windows.iGridLib.iGrid();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsmiSelectInvalid = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiSelectNone = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsmiSelectRelated = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsmiRename = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.tsmiOpenDocument = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiCloseDocument = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.tsmiOpenDrawing = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiCloseDrawing = new System.Windows.Forms.ToolStripMenuItem();
			this.iGrid1DefaultCellStyle = new TenTec.Windows.iGridLib.iGCellStyle(true);
			this.iGrid1DefaultColHdrStyle = new TenTec.Windows.iGridLib.iGColHdrStyle(true);
			this.btnSelectFolder = new System.Windows.Forms.Button();
			this.btnOpenFolder = new System.Windows.Forms.Button();
			this.btnExecute = new System.Windows.Forms.Button();
			this.chkPicture = new System.Windows.Forms.CheckBox();
			this.chkConst = new System.Windows.Forms.CheckBox();
			this.cbRule = new System.Windows.Forms.ComboBox();
			this.cbSide = new System.Windows.Forms.ComboBox();
			this.chkOnlyTop = new System.Windows.Forms.CheckBox();
			this.chkVirtual = new System.Windows.Forms.CheckBox();
			this.chkExternal = new System.Windows.Forms.CheckBox();
			this.cbView = new System.Windows.Forms.ComboBox();
			this.btnLoad = new System.Windows.Forms.Button();
			this.iGrid1RowTextColCellStyle = new TenTec.Windows.iGridLib.iGCellStyle(true);
			this.statusStrip1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.iGrid1)).BeginInit();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.statusLabel,
			this.springLabel,
			this.countLabel});
			this.statusStrip1.Location = new System.Drawing.Point(0, 503);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(974, 22);
			this.statusStrip1.TabIndex = 0;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// statusLabel
			// 
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(22, 17);
			this.statusLabel.Text = "-";
			// 
			// springLabel
			// 
			this.springLabel.Name = "springLabel";
			this.springLabel.Size = new System.Drawing.Size(915, 17);
			this.springLabel.Spring = true;
			// 
			// countLabel
			// 
			this.countLabel.Name = "countLabel";
			this.countLabel.Size = new System.Drawing.Size(22, 17);
			this.countLabel.Text = "-";
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsBtnSort,
			this.toolStripSeparator1,
			this.tsBtnCopy,
			this.tsBtnPaste,
			this.toolStripSeparator2,
			this.tsBtnUndo,
			this.toolStripSeparator3,
			this.tsTxtFind,
			this.tsBtnFind,
			this.tsTxtReplace,
			this.tsBtnReplace,
			this.tsBtnSkip,
			this.tsBtnReplaceAll,
			this.toolStripSeparator4,
			this.tsTxtAffix,
			this.tsBtnPrefix,
			this.tsBtnSuffix});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(974, 25);
			this.toolStrip1.TabIndex = 1;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// tsBtnSort
			// 
			this.tsBtnSort.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnSort.Image = global::MegaPart.Properties.Resources.arrow_sort;
			this.tsBtnSort.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnSort.Name = "tsBtnSort";
			this.tsBtnSort.Size = new System.Drawing.Size(23, 22);
			this.tsBtnSort.Text = "tsBtnSort";
			this.tsBtnSort.ToolTipText = "Sort by component";
			this.tsBtnSort.Click += new System.EventHandler(this.tsBtnSort_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// tsBtnCopy
			// 
			this.tsBtnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnCopy.Image = global::MegaPart.Properties.Resources.edit_copy_7;
			this.tsBtnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnCopy.Name = "tsBtnCopy";
			this.tsBtnCopy.Size = new System.Drawing.Size(23, 22);
			this.tsBtnCopy.Text = "tsBtnCopy";
			this.tsBtnCopy.ToolTipText = "Copy";
			this.tsBtnCopy.Click += new System.EventHandler(this.tsBtnCopy_Click);
			// 
			// tsBtnPaste
			// 
			this.tsBtnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnPaste.Image = global::MegaPart.Properties.Resources.edit_paste_7;
			this.tsBtnPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnPaste.Name = "tsBtnPaste";
			this.tsBtnPaste.Size = new System.Drawing.Size(23, 22);
			this.tsBtnPaste.Text = "tsBtnPaste";
			this.tsBtnPaste.ToolTipText = "Paste";
			this.tsBtnPaste.Click += new System.EventHandler(this.tsBtnPaste_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// tsBtnUndo
			// 
			this.tsBtnUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnUndo.Image = global::MegaPart.Properties.Resources.edit_undo_5;
			this.tsBtnUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnUndo.Name = "tsBtnUndo";
			this.tsBtnUndo.Size = new System.Drawing.Size(23, 22);
			this.tsBtnUndo.Text = "tsBtnUndo";
			this.tsBtnUndo.ToolTipText = "Undo";
			this.tsBtnUndo.Click += new System.EventHandler(this.tsBtnUndo_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// tsTxtFind
			// 
			this.tsTxtFind.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tsTxtFind.Font = new System.Drawing.Font("Meiryo UI", 9F);
			this.tsTxtFind.ForeColor = System.Drawing.Color.DimGray;
			this.tsTxtFind.Name = "tsTxtFind";
			this.tsTxtFind.Size = new System.Drawing.Size(200, 25);
			this.tsTxtFind.Text = "Find text";
			this.tsTxtFind.Enter += new System.EventHandler(this.ClearTextBoxHandler);
			// 
			// tsBtnFind
			// 
			this.tsBtnFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnFind.Image = global::MegaPart.Properties.Resources.edit_find_8;
			this.tsBtnFind.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnFind.Name = "tsBtnFind";
			this.tsBtnFind.Size = new System.Drawing.Size(23, 22);
			this.tsBtnFind.Text = "tsBtnFind";
			this.tsBtnFind.ToolTipText = "Find";
			this.tsBtnFind.Click += new System.EventHandler(this.tsBtnFind_Click);
			// 
			// tsTxtReplace
			// 
			this.tsTxtReplace.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tsTxtReplace.Font = new System.Drawing.Font("Meiryo UI", 9F);
			this.tsTxtReplace.Name = "tsTxtReplace";
			this.tsTxtReplace.Size = new System.Drawing.Size(200, 25);
			// 
			// tsBtnReplace
			// 
			this.tsBtnReplace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnReplace.Image = global::MegaPart.Properties.Resources.edit_find_replace_8;
			this.tsBtnReplace.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnReplace.Name = "tsBtnReplace";
			this.tsBtnReplace.Size = new System.Drawing.Size(23, 22);
			this.tsBtnReplace.Text = "tsBtnReplace";
			this.tsBtnReplace.ToolTipText = "Replace";
			this.tsBtnReplace.Click += new System.EventHandler(this.tsBtnReplace_Click);
			// 
			// tsBtnSkip
			// 
			this.tsBtnSkip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnSkip.Image = global::MegaPart.Properties.Resources.edit_find_skip8;
			this.tsBtnSkip.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnSkip.Name = "tsBtnSkip";
			this.tsBtnSkip.Size = new System.Drawing.Size(23, 22);
			this.tsBtnSkip.Text = "tsBtnSkip";
			this.tsBtnSkip.ToolTipText = "Skip";
			this.tsBtnSkip.Click += new System.EventHandler(this.tsBtnSkip_Click);
			// 
			// tsBtnReplaceAll
			// 
			this.tsBtnReplaceAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnReplaceAll.Image = global::MegaPart.Properties.Resources.edit_find_replace_all_8;
			this.tsBtnReplaceAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnReplaceAll.Name = "tsBtnReplaceAll";
			this.tsBtnReplaceAll.Size = new System.Drawing.Size(23, 22);
			this.tsBtnReplaceAll.Text = "tsBtnReplaceAll";
			this.tsBtnReplaceAll.ToolTipText = "Replace all";
			this.tsBtnReplaceAll.Click += new System.EventHandler(this.tsBtnReplaceAll_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// tsTxtAffix
			// 
			this.tsTxtAffix.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tsTxtAffix.Font = new System.Drawing.Font("Meiryo UI", 9F);
			this.tsTxtAffix.Name = "tsTxtAffix";
			this.tsTxtAffix.Size = new System.Drawing.Size(40, 25);
			// 
			// tsBtnPrefix
			// 
			this.tsBtnPrefix.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnPrefix.Image = global::MegaPart.Properties.Resources.insert_prefix;
			this.tsBtnPrefix.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnPrefix.Name = "tsBtnPrefix";
			this.tsBtnPrefix.Size = new System.Drawing.Size(23, 22);
			this.tsBtnPrefix.Text = "tsBtnPrefix";
			this.tsBtnPrefix.ToolTipText = "Add prefix";
			this.tsBtnPrefix.Click += new System.EventHandler(this.tsBtnPrefix_Click);
			// 
			// tsBtnSuffix
			// 
			this.tsBtnSuffix.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsBtnSuffix.Image = global::MegaPart.Properties.Resources.insert_suffix;
			this.tsBtnSuffix.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsBtnSuffix.Name = "tsBtnSuffix";
			this.tsBtnSuffix.Size = new System.Drawing.Size(23, 22);
			this.tsBtnSuffix.Text = "tsBtnSuffix";
			this.tsBtnSuffix.ToolTipText = "Add suffix";
			this.tsBtnSuffix.Click += new System.EventHandler(this.tsBtnSuffix_Click);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer1.IsSplitterFixed = true;
			this.splitContainer1.Location = new System.Drawing.Point(0, 25);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.iGrid1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.btnSelectFolder);
			this.splitContainer1.Panel2.Controls.Add(this.btnOpenFolder);
			this.splitContainer1.Panel2.Controls.Add(this.btnExecute);
			this.splitContainer1.Panel2.Controls.Add(this.chkPicture);
			this.splitContainer1.Panel2.Controls.Add(this.chkConst);
			this.splitContainer1.Panel2.Controls.Add(this.cbRule);
			this.splitContainer1.Panel2.Controls.Add(this.cbSide);
			this.splitContainer1.Panel2.Controls.Add(this.chkOnlyTop);
			this.splitContainer1.Panel2.Controls.Add(this.chkVirtual);
			this.splitContainer1.Panel2.Controls.Add(this.chkExternal);
			this.splitContainer1.Panel2.Controls.Add(this.cbView);
			this.splitContainer1.Panel2.Controls.Add(this.btnLoad);
			this.splitContainer1.Size = new System.Drawing.Size(974, 478);
			this.splitContainer1.SplitterDistance = 449;
			this.splitContainer1.TabIndex = 2;
			// 
			// iGrid1
			// 
			this.iGrid1.ContextMenuStrip = this.contextMenuStrip1;
			this.iGrid1.CurCellBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
			this.iGrid1.DefaultCol.CellStyle = this.iGrid1DefaultCellStyle;
			this.iGrid1.DefaultCol.ColHdrStyle = this.iGrid1DefaultColHdrStyle;
			this.iGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.iGrid1.Location = new System.Drawing.Point(0, 0);
			this.iGrid1.Name = "iGrid1";
			this.iGrid1.Size = new System.Drawing.Size(974, 449);
			this.iGrid1.TabIndex = 0;
			this.iGrid1.BeforeCommitEdit += new TenTec.Windows.iGridLib.iGBeforeCommitEditEventHandler(this.Cell_BeforeCommitEdit);
			this.iGrid1.AfterCommitEdit += new TenTec.Windows.iGridLib.iGAfterCommitEditEventHandler(this.Cell_AfterCommitEdit);
			this.iGrid1.ColHdrClick += new TenTec.Windows.iGridLib.iGColHdrClickEventHandler(this.Col_ColHdrClick);
			this.iGrid1.ColHdrDoubleClick += new TenTec.Windows.iGridLib.iGColHdrDoubleClickEventHandler(this.Col_ColHdrDoubleClick);
			this.iGrid1.CellDoubleClick += new TenTec.Windows.iGridLib.iGCellDoubleClickEventHandler(this.Cell_DoubleClick);
			this.iGrid1.CustomDrawRowHdrForeground += new TenTec.Windows.iGridLib.iGCustomDrawRowHdrForegroundEventHandler(this.iGrid1_CustomDrawRowHdrForeground);
			this.iGrid1.CurRowChanged += new TenTec.Windows.iGridLib.iGCurRowChangedEventHandler(this.iGrid1_CurRowChanged);
			this.iGrid1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridKeyDown);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsmiSelectInvalid,
			this.tsmiSelectNone,
			this.menuSeparator1,
			this.tsmiSelectRelated,
			this.menuSeparator2,
			this.tsmiRename,
			this.menuSeparator3,
			this.tsmiOpenDocument,
			this.tsmiCloseDocument,
			this.menuSeparator4,
			this.tsmiOpenDrawing,
			this.tsmiCloseDrawing});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(200, 204);
			// 
			// tsmiSelectInvalid
			// 
			this.tsmiSelectInvalid.Name = "tsmiSelectInvalid";
			this.tsmiSelectInvalid.Size = new System.Drawing.Size(199, 22);
			this.tsmiSelectInvalid.Text = "Check valid rows";
			this.tsmiSelectInvalid.Click += new System.EventHandler(this.tsmiSelectInvalid_Click);
			// 
			// tsmiSelectNone
			// 
			this.tsmiSelectNone.Name = "tsmiSelectNone";
			this.tsmiSelectNone.Size = new System.Drawing.Size(199, 22);
			this.tsmiSelectNone.Text = "Uncheck rows";
			this.tsmiSelectNone.Click += new System.EventHandler(this.tsmiSelectNone_Click);
			// 
			// menuSeparator1
			// 
			this.menuSeparator1.Name = "menuSeparator1";
			this.menuSeparator1.Size = new System.Drawing.Size(196, 6);
			// 
			// tsmiSelectRelated
			// 
			this.tsmiSelectRelated.Name = "tsmiSelectRelated";
			this.tsmiSelectRelated.Size = new System.Drawing.Size(199, 22);
			this.tsmiSelectRelated.Text = "Select related rows";
			this.tsmiSelectRelated.Click += new System.EventHandler(this.tsmiSelectRelated_Click);
			// 
			// menuSeparator2
			// 
			this.menuSeparator2.Name = "menuSeparator2";
			this.menuSeparator2.Size = new System.Drawing.Size(196, 6);
			// 
			// tsmiRename
			// 
			this.tsmiRename.ForeColor = System.Drawing.Color.Blue;
			this.tsmiRename.Name = "tsmiRename";
			this.tsmiRename.Size = new System.Drawing.Size(199, 22);
			this.tsmiRename.Text = "Rename component...";
			this.tsmiRename.Click += new System.EventHandler(this.tsmiRename_Click);
			// 
			// menuSeparator3
			// 
			this.menuSeparator3.Name = "menuSeparator3";
			this.menuSeparator3.Size = new System.Drawing.Size(196, 6);
			// 
			// tsmiOpenDocument
			// 
			this.tsmiOpenDocument.Name = "tsmiOpenDocument";
			this.tsmiOpenDocument.Size = new System.Drawing.Size(199, 22);
			this.tsmiOpenDocument.Text = "Open document";
			this.tsmiOpenDocument.Click += new System.EventHandler(this.tsmiOpenDocument_Click);
			// 
			// tsmiCloseDocument
			// 
			this.tsmiCloseDocument.Name = "tsmiCloseDocument";
			this.tsmiCloseDocument.Size = new System.Drawing.Size(199, 22);
			this.tsmiCloseDocument.Text = "Close document";
			this.tsmiCloseDocument.Click += new System.EventHandler(this.tsmiCloseDocument_Click);
			// 
			// menuSeparator4
			// 
			this.menuSeparator4.Name = "menuSeparator4";
			this.menuSeparator4.Size = new System.Drawing.Size(196, 6);
			// 
			// tsmiOpenDrawing
			// 
			this.tsmiOpenDrawing.Name = "tsmiOpenDrawing";
			this.tsmiOpenDrawing.Size = new System.Drawing.Size(199, 22);
			this.tsmiOpenDrawing.Text = "Open drawing";
			this.tsmiOpenDrawing.Click += new System.EventHandler(this.tsmiOpenDrawing_Click);
			// 
			// tsmiCloseDrawing
			// 
			this.tsmiCloseDrawing.Name = "tsmiCloseDrawing";
			this.tsmiCloseDrawing.Size = new System.Drawing.Size(199, 22);
			this.tsmiCloseDrawing.Text = "Close drawing";
			this.tsmiCloseDrawing.Click += new System.EventHandler(this.tsmiCloseDrawing_Click);
			// 
			// btnSelectFolder
			// 
			this.btnSelectFolder.ForeColor = System.Drawing.Color.Blue;
			this.btnSelectFolder.Image = global::MegaPart.Properties.Resources.document_open_5;
			this.btnSelectFolder.Location = new System.Drawing.Point(750, 1);
			this.btnSelectFolder.Name = "btnSelectFolder";
			this.btnSelectFolder.Size = new System.Drawing.Size(30, 23);
			this.btnSelectFolder.TabIndex = 11;
			this.btnSelectFolder.UseVisualStyleBackColor = true;
			this.btnSelectFolder.Click += new System.EventHandler(this.btnSelectFolder_Click);
			// 
			// btnOpenFolder
			// 
			this.btnOpenFolder.ForeColor = System.Drawing.Color.Blue;
			this.btnOpenFolder.Image = global::MegaPart.Properties.Resources.document_open_4;
			this.btnOpenFolder.Location = new System.Drawing.Point(872, 1);
			this.btnOpenFolder.Name = "btnOpenFolder";
			this.btnOpenFolder.Size = new System.Drawing.Size(30, 23);
			this.btnOpenFolder.TabIndex = 10;
			this.btnOpenFolder.UseVisualStyleBackColor = true;
			this.btnOpenFolder.Click += new System.EventHandler(this.btnOpenFolder_Click);
			// 
			// btnExecute
			// 
			this.btnExecute.ForeColor = System.Drawing.Color.Blue;
			this.btnExecute.Location = new System.Drawing.Point(786, 1);
			this.btnExecute.Name = "btnExecute";
			this.btnExecute.Size = new System.Drawing.Size(80, 23);
			this.btnExecute.TabIndex = 9;
			this.btnExecute.Text = "Execute";
			this.btnExecute.UseVisualStyleBackColor = true;
			this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
			// 
			// chkPicture
			// 
			this.chkPicture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkPicture.AutoSize = true;
			this.chkPicture.Location = new System.Drawing.Point(904, 3);
			this.chkPicture.Name = "chkPicture";
			this.chkPicture.Size = new System.Drawing.Size(67, 19);
			this.chkPicture.TabIndex = 8;
			this.chkPicture.Text = "Picture";
			this.chkPicture.UseVisualStyleBackColor = true;
			this.chkPicture.CheckedChanged += new System.EventHandler(this.chkPicture_CheckedChanged);
			// 
			// chkConst
			// 
			this.chkConst.AutoSize = true;
			this.chkConst.BackColor = System.Drawing.SystemColors.Control;
			this.chkConst.ForeColor = System.Drawing.Color.Blue;
			this.chkConst.Location = new System.Drawing.Point(368, 3);
			this.chkConst.Name = "chkConst";
			this.chkConst.Size = new System.Drawing.Size(94, 19);
			this.chkConst.TabIndex = 7;
			this.chkConst.Text = "Const parts";
			this.chkConst.UseVisualStyleBackColor = false;
			this.chkConst.CheckedChanged += new System.EventHandler(this.chkConst_CheckedChanged);
			// 
			// cbRule
			// 
			this.cbRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbRule.FormattingEnabled = true;
			this.cbRule.Items.AddRange(new object[] {
			"Keep subfolders",
			"Same folder"});
			this.cbRule.Location = new System.Drawing.Point(594, 1);
			this.cbRule.Name = "cbRule";
			this.cbRule.Size = new System.Drawing.Size(150, 23);
			this.cbRule.TabIndex = 6;
			this.cbRule.SelectedIndexChanged += new System.EventHandler(this.cbRule_SelectedIndexChanged);
			// 
			// cbSide
			// 
			this.cbSide.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSide.FormattingEnabled = true;
			this.cbSide.Items.AddRange(new object[] {
			"Option 1",
			"Option 2"});
			this.cbSide.Location = new System.Drawing.Point(468, 1);
			this.cbSide.Name = "cbSide";
			this.cbSide.Size = new System.Drawing.Size(120, 23);
			this.cbSide.TabIndex = 5;
			this.cbSide.SelectedIndexChanged += new System.EventHandler(this.cbSide_SelectedIndexChanged);
			// 
			// chkOnlyTop
			// 
			this.chkOnlyTop.AutoSize = true;
			this.chkOnlyTop.Location = new System.Drawing.Point(293, 3);
			this.chkOnlyTop.Name = "chkOnlyTop";
			this.chkOnlyTop.Size = new System.Drawing.Size(71, 19);
			this.chkOnlyTop.TabIndex = 4;
			this.chkOnlyTop.Text = "Fixed only";
			this.chkOnlyTop.UseVisualStyleBackColor = true;
			this.chkOnlyTop.CheckedChanged += new System.EventHandler(this.chkOnlyTop_CheckedChanged);
			// 
			// chkVirtual
			// 
			this.chkVirtual.AutoSize = true;
			this.chkVirtual.Checked = true;
			this.chkVirtual.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkVirtual.Location = new System.Drawing.Point(247, 3);
			this.chkVirtual.Name = "chkVirtual";
			this.chkVirtual.Size = new System.Drawing.Size(40, 19);
			this.chkVirtual.TabIndex = 3;
			this.chkVirtual.Text = "Parts";
			this.chkVirtual.UseVisualStyleBackColor = true;
			this.chkVirtual.CheckedChanged += new System.EventHandler(this.chkVirtual_CheckedChanged);
			// 
			// chkExternal
			// 
			this.chkExternal.AutoSize = true;
			this.chkExternal.Checked = true;
			this.chkExternal.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkExternal.Location = new System.Drawing.Point(195, 3);
			this.chkExternal.Name = "chkExternal";
			this.chkExternal.Size = new System.Drawing.Size(46, 19);
			this.chkExternal.TabIndex = 2;
			this.chkExternal.Text = "Assy";
			this.chkExternal.UseVisualStyleBackColor = true;
			this.chkExternal.CheckedChanged += new System.EventHandler(this.chkExternal_CheckedChanged);
			// 
			// cbView
			// 
			this.cbView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbView.FormattingEnabled = true;
			this.cbView.Items.AddRange(new object[] {
			"Tree",
			"List"});
			this.cbView.Location = new System.Drawing.Point(109, 1);
			this.cbView.Name = "cbView";
			this.cbView.Size = new System.Drawing.Size(80, 23);
			this.cbView.TabIndex = 1;
			this.cbView.SelectedIndexChanged += new System.EventHandler(this.cbView_SelectedIndexChanged);
			// 
			// btnLoad
			// 
			this.btnLoad.Location = new System.Drawing.Point(3, 1);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(100, 23);
			this.btnLoad.TabIndex = 0;
			this.btnLoad.Text = "Load";
			this.btnLoad.UseVisualStyleBackColor = true;
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// Form2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(974, 525);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.statusStrip1);
			this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MinimumSize = new System.Drawing.Size(990, 260);
			this.Name = "Form2";
			this.Text = "Form2";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form2_FormClosing);
			this.Load += new System.EventHandler(this.Form2_Load);
			this.SizeChanged += new System.EventHandler(this.Form2_SizeChanged);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.iGrid1)).EndInit();
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel statusLabel;
		private System.Windows.Forms.ToolStripStatusLabel springLabel;
		private System.Windows.Forms.ToolStripStatusLabel countLabel;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton tsBtnSort;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton tsBtnCopy;
		private System.Windows.Forms.ToolStripButton tsBtnPaste;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton tsBtnUndo;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripTextBox tsTxtFind;
		private System.Windows.Forms.ToolStripButton tsBtnFind;
		private System.Windows.Forms.ToolStripTextBox tsTxtReplace;
		private System.Windows.Forms.ToolStripButton tsBtnReplace;
		private System.Windows.Forms.ToolStripButton tsBtnSkip;
		private System.Windows.Forms.ToolStripButton tsBtnReplaceAll;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripTextBox tsTxtAffix;
		private System.Windows.Forms.ToolStripButton tsBtnPrefix;
		private System.Windows.Forms.ToolStripButton tsBtnSuffix;
		private TenTec.Windows.iGridLib.iGrid iGrid1;
		private TenTec.Windows.iGridLib.iGCellStyle iGrid1DefaultCellStyle;
		private TenTec.Windows.iGridLib.iGColHdrStyle iGrid1DefaultColHdrStyle;
		private TenTec.Windows.iGridLib.iGCellStyle iGrid1RowTextColCellStyle;
		private System.Windows.Forms.Button btnLoad;
		private System.Windows.Forms.ComboBox cbView;
		private System.Windows.Forms.CheckBox chkOnlyTop;
		private System.Windows.Forms.CheckBox chkVirtual;
		private System.Windows.Forms.CheckBox chkExternal;
		private System.Windows.Forms.ComboBox cbSide;
		private System.Windows.Forms.CheckBox chkConst;
		private System.Windows.Forms.ComboBox cbRule;
		private System.Windows.Forms.Button btnOpenFolder;
		private System.Windows.Forms.Button btnExecute;
		private System.Windows.Forms.CheckBox chkPicture;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem tsmiSelectInvalid;
		private System.Windows.Forms.ToolStripMenuItem tsmiSelectNone;
		private System.Windows.Forms.ToolStripMenuItem tsmiSelectRelated;
		private System.Windows.Forms.ToolStripMenuItem tsmiRename;
		private System.Windows.Forms.ToolStripMenuItem tsmiOpenDrawing;
		private System.Windows.Forms.ToolStripSeparator menuSeparator1;
		private System.Windows.Forms.ToolStripSeparator menuSeparator2;
		private System.Windows.Forms.ToolStripSeparator menuSeparator3;
		private System.Windows.Forms.ToolStripMenuItem tsmiCloseDrawing;
		private System.Windows.Forms.ToolStripMenuItem tsmiOpenDocument;
		private System.Windows.Forms.ToolStripMenuItem tsmiCloseDocument;
		private System.Windows.Forms.ToolStripSeparator menuSeparator4;
		private System.Windows.Forms.Button btnSelectFolder;
	}
}
