namespace MegaPart
{
    partial class Form4
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.buttonOpenFolder = new System.Windows.Forms.Button();
            this.buttonExport = new System.Windows.Forms.Button();
            this.groupBoxMerge = new System.Windows.Forms.GroupBox();
            this.radioMergeAll = new System.Windows.Forms.RadioButton();
            this.radioMergeFile = new System.Windows.Forms.RadioButton();
            this.radioMergeNone = new System.Windows.Forms.RadioButton();
            this.groupBoxDpi = new System.Windows.Forms.GroupBox();
            this.comboDpi = new System.Windows.Forms.ComboBox();
            this.groupBoxColor = new System.Windows.Forms.GroupBox();
            this.comboColor = new System.Windows.Forms.ComboBox();
            this.groupBoxRange = new System.Windows.Forms.GroupBox();
            this.radioRangeActive = new System.Windows.Forms.RadioButton();
            this.radioRangeFirst = new System.Windows.Forms.RadioButton();
            this.radioRangeAll = new System.Windows.Forms.RadioButton();
            this.groupBoxFormat = new System.Windows.Forms.GroupBox();
            this.comboFormat = new System.Windows.Forms.ComboBox();
            this.groupBoxFind = new System.Windows.Forms.GroupBox();
            this.buttonFind = new System.Windows.Forms.Button();
            this.iGrid1 = new TenTec.Windows.iGridLib.iGrid();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUncheck = new System.Windows.Forms.ToolStripMenuItem();
            this.separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuClose = new System.Windows.Forms.ToolStripMenuItem();
            this.iGrid1DefaultCellStyle = new TenTec.Windows.iGridLib.iGCellStyle(true);
            this.iGrid1DefaultColHdrStyle = new TenTec.Windows.iGridLib.iGColHdrStyle(true);
            this.iGrid1RowTextColCellStyle = new TenTec.Windows.iGridLib.iGCellStyle(true);
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBoxMerge.SuspendLayout();
            this.groupBoxDpi.SuspendLayout();
            this.groupBoxColor.SuspendLayout();
            this.groupBoxRange.SuspendLayout();
            this.groupBoxFormat.SuspendLayout();
            this.groupBoxFind.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iGrid1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 419);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(624, 22);
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(22, 17);
            this.statusLabel.Text = "...";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.buttonOpenFolder);
            this.splitContainer1.Panel1.Controls.Add(this.buttonExport);
            this.splitContainer1.Panel1.Controls.Add(this.groupBoxMerge);
            this.splitContainer1.Panel1.Controls.Add(this.groupBoxDpi);
            this.splitContainer1.Panel1.Controls.Add(this.groupBoxColor);
            this.splitContainer1.Panel1.Controls.Add(this.groupBoxRange);
            this.splitContainer1.Panel1.Controls.Add(this.groupBoxFormat);
            this.splitContainer1.Panel1.Controls.Add(this.groupBoxFind);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.iGrid1);
            this.splitContainer1.Size = new System.Drawing.Size(624, 419);
            this.splitContainer1.SplitterDistance = 200;
            this.splitContainer1.TabIndex = 1;
            // 
            // buttonOpenFolder
            // 
            this.buttonOpenFolder.Image = global::MegaPart.Properties.Resources.document_open_4;
            this.buttonOpenFolder.Location = new System.Drawing.Point(165, 394);
            this.buttonOpenFolder.Name = "buttonOpenFolder";
            this.buttonOpenFolder.Size = new System.Drawing.Size(32, 23);
            this.buttonOpenFolder.TabIndex = 7;
            this.buttonOpenFolder.UseVisualStyleBackColor = true;
            this.buttonOpenFolder.Click += new System.EventHandler(this.buttonOpenFolder_Click);
            // 
            // buttonExport
            // 
            this.buttonExport.ForeColor = System.Drawing.Color.Blue;
            this.buttonExport.Location = new System.Drawing.Point(3, 394);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(156, 23);
            this.buttonExport.TabIndex = 6;
            this.buttonExport.Text = "내보내기";
            this.buttonExport.UseVisualStyleBackColor = true;
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // groupBoxMerge
            // 
            this.groupBoxMerge.Controls.Add(this.radioMergeAll);
            this.groupBoxMerge.Controls.Add(this.radioMergeFile);
            this.groupBoxMerge.Controls.Add(this.radioMergeNone);
            this.groupBoxMerge.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxMerge.Location = new System.Drawing.Point(0, 290);
            this.groupBoxMerge.Name = "groupBoxMerge";
            this.groupBoxMerge.Size = new System.Drawing.Size(200, 98);
            this.groupBoxMerge.TabIndex = 5;
            this.groupBoxMerge.TabStop = false;
            this.groupBoxMerge.Text = "PDF 병합";
            // 
            // radioMergeAll
            // 
            this.radioMergeAll.AutoSize = true;
            this.radioMergeAll.Location = new System.Drawing.Point(6, 72);
            this.radioMergeAll.Name = "radioMergeAll";
            this.radioMergeAll.Size = new System.Drawing.Size(101, 19);
            this.radioMergeAll.TabIndex = 3;
            this.radioMergeAll.TabStop = true;
            this.radioMergeAll.Text = "전체 병합";
            this.radioMergeAll.UseVisualStyleBackColor = true;
            // 
            // radioMergeFile
            // 
            this.radioMergeFile.AutoSize = true;
            this.radioMergeFile.Location = new System.Drawing.Point(6, 47);
            this.radioMergeFile.Name = "radioMergeFile";
            this.radioMergeFile.Size = new System.Drawing.Size(109, 19);
            this.radioMergeFile.TabIndex = 2;
            this.radioMergeFile.TabStop = true;
            this.radioMergeFile.Text = "파일별 병합";
            this.radioMergeFile.UseVisualStyleBackColor = true;
            // 
            // radioMergeNone
            // 
            this.radioMergeNone.AutoSize = true;
            this.radioMergeNone.Checked = true;
            this.radioMergeNone.Location = new System.Drawing.Point(6, 22);
            this.radioMergeNone.Name = "radioMergeNone";
            this.radioMergeNone.Size = new System.Drawing.Size(103, 19);
            this.radioMergeNone.TabIndex = 1;
            this.radioMergeNone.TabStop = true;
            this.radioMergeNone.Text = "개별 저장";
            this.radioMergeNone.UseVisualStyleBackColor = true;
            // 
            // groupBoxDpi
            // 
            this.groupBoxDpi.Controls.Add(this.comboDpi);
            this.groupBoxDpi.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxDpi.Location = new System.Drawing.Point(0, 242);
            this.groupBoxDpi.Name = "groupBoxDpi";
            this.groupBoxDpi.Size = new System.Drawing.Size(200, 48);
            this.groupBoxDpi.TabIndex = 4;
            this.groupBoxDpi.TabStop = false;
            this.groupBoxDpi.Text = "해상도 (DPI)";
            // 
            // comboDpi
            // 
            this.comboDpi.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboDpi.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDpi.FormattingEnabled = true;
            this.comboDpi.Items.AddRange(new object[] {
            "72",
            "96",
            "150",
            "200",
            "300",
            "600",
            "1200"});
            this.comboDpi.Location = new System.Drawing.Point(3, 19);
            this.comboDpi.Name = "comboDpi";
            this.comboDpi.Size = new System.Drawing.Size(194, 23);
            this.comboDpi.TabIndex = 2;
            // 
            // groupBoxColor
            // 
            this.groupBoxColor.Controls.Add(this.comboColor);
            this.groupBoxColor.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxColor.Location = new System.Drawing.Point(0, 194);
            this.groupBoxColor.Name = "groupBoxColor";
            this.groupBoxColor.Size = new System.Drawing.Size(200, 48);
            this.groupBoxColor.TabIndex = 3;
            this.groupBoxColor.TabStop = false;
            this.groupBoxColor.Text = "색상";
            // 
            // comboColor
            // 
            this.comboColor.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboColor.FormattingEnabled = true;
            this.comboColor.Items.AddRange(new object[] {
            "컬러",
            "흑백"});
            this.comboColor.Location = new System.Drawing.Point(3, 19);
            this.comboColor.Name = "comboColor";
            this.comboColor.Size = new System.Drawing.Size(194, 23);
            this.comboColor.TabIndex = 1;
            // 
            // groupBoxRange
            // 
            this.groupBoxRange.Controls.Add(this.radioRangeActive);
            this.groupBoxRange.Controls.Add(this.radioRangeFirst);
            this.groupBoxRange.Controls.Add(this.radioRangeAll);
            this.groupBoxRange.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxRange.Location = new System.Drawing.Point(0, 96);
            this.groupBoxRange.Name = "groupBoxRange";
            this.groupBoxRange.Size = new System.Drawing.Size(200, 98);
            this.groupBoxRange.TabIndex = 2;
            this.groupBoxRange.TabStop = false;
            this.groupBoxRange.Text = "시트 범위";
            // 
            // radioRangeActive
            // 
            this.radioRangeActive.AutoSize = true;
            this.radioRangeActive.Location = new System.Drawing.Point(6, 72);
            this.radioRangeActive.Name = "radioRangeActive";
            this.radioRangeActive.Size = new System.Drawing.Size(92, 19);
            this.radioRangeActive.TabIndex = 2;
            this.radioRangeActive.Text = "활성 시트";
            this.radioRangeActive.UseVisualStyleBackColor = true;
            this.radioRangeActive.CheckedChanged += new System.EventHandler(this.radioRangeActive_CheckedChanged);
            // 
            // radioRangeFirst
            // 
            this.radioRangeFirst.AutoSize = true;
            this.radioRangeFirst.Location = new System.Drawing.Point(6, 47);
            this.radioRangeFirst.Name = "radioRangeFirst";
            this.radioRangeFirst.Size = new System.Drawing.Size(81, 19);
            this.radioRangeFirst.TabIndex = 1;
            this.radioRangeFirst.Text = "첫 시트";
            this.radioRangeFirst.UseVisualStyleBackColor = true;
            this.radioRangeFirst.CheckedChanged += new System.EventHandler(this.radioRangeFirst_CheckedChanged);
            // 
            // radioRangeAll
            // 
            this.radioRangeAll.AutoSize = true;
            this.radioRangeAll.Checked = true;
            this.radioRangeAll.Location = new System.Drawing.Point(6, 22);
            this.radioRangeAll.Name = "radioRangeAll";
            this.radioRangeAll.Size = new System.Drawing.Size(78, 19);
            this.radioRangeAll.TabIndex = 0;
            this.radioRangeAll.TabStop = true;
            this.radioRangeAll.Text = "전체 시트";
            this.radioRangeAll.UseVisualStyleBackColor = true;
            this.radioRangeAll.CheckedChanged += new System.EventHandler(this.radioRangeAll_CheckedChanged);
            // 
            // groupBoxFormat
            // 
            this.groupBoxFormat.Controls.Add(this.comboFormat);
            this.groupBoxFormat.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxFormat.Location = new System.Drawing.Point(0, 48);
            this.groupBoxFormat.Name = "groupBoxFormat";
            this.groupBoxFormat.Size = new System.Drawing.Size(200, 48);
            this.groupBoxFormat.TabIndex = 1;
            this.groupBoxFormat.TabStop = false;
            this.groupBoxFormat.Text = "파일 형식";
            // 
            // comboFormat
            // 
            this.comboFormat.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboFormat.FormattingEnabled = true;
            this.comboFormat.Location = new System.Drawing.Point(3, 19);
            this.comboFormat.Name = "comboFormat";
            this.comboFormat.Size = new System.Drawing.Size(194, 23);
            this.comboFormat.TabIndex = 0;
            this.comboFormat.SelectedIndexChanged += new System.EventHandler(this.comboFormat_SelectedIndexChanged);
            // 
            // groupBoxFind
            // 
            this.groupBoxFind.Controls.Add(this.buttonFind);
            this.groupBoxFind.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxFind.Location = new System.Drawing.Point(0, 0);
            this.groupBoxFind.Name = "groupBoxFind";
            this.groupBoxFind.Size = new System.Drawing.Size(200, 48);
            this.groupBoxFind.TabIndex = 0;
            this.groupBoxFind.TabStop = false;
            this.groupBoxFind.Text = "도면";
            // 
            // buttonFind
            // 
            this.buttonFind.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonFind.Location = new System.Drawing.Point(3, 19);
            this.buttonFind.Name = "buttonFind";
            this.buttonFind.Size = new System.Drawing.Size(194, 23);
            this.buttonFind.TabIndex = 0;
            this.buttonFind.Text = "도면 목록 가져오기";
            this.buttonFind.UseVisualStyleBackColor = true;
            this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
            // 
            // iGrid1
            // 
            this.iGrid1.ContextMenuStrip = this.contextMenuStrip1;
            this.iGrid1.DefaultCol.CellStyle = this.iGrid1DefaultCellStyle;
            this.iGrid1.DefaultCol.ColHdrStyle = this.iGrid1DefaultColHdrStyle;
            this.iGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.iGrid1.Location = new System.Drawing.Point(0, 0);
            this.iGrid1.Name = "iGrid1";
            this.iGrid1.Size = new System.Drawing.Size(420, 419);
            this.iGrid1.TabIndex = 0;
            this.iGrid1.AfterCommitEdit += new TenTec.Windows.iGridLib.iGAfterCommitEditEventHandler(this.iGrid1_AfterCommitEdit);
            this.iGrid1.CustomDrawRowHdrForeground += new TenTec.Windows.iGridLib.iGCustomDrawRowHdrForegroundEventHandler(this.iGrid1_CustomDrawRowHdrForeground);
            this.iGrid1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.iGrid1_KeyDown);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuSelectAll,
            this.menuCheck,
            this.menuUncheck,
            this.separator1,
            this.menuDelete,
            this.separator2,
            this.menuOpen,
            this.menuClose});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(170, 148);
            // 
            // menuSelectAll
            // 
            this.menuSelectAll.Name = "menuSelectAll";
            this.menuSelectAll.Size = new System.Drawing.Size(169, 22);
            this.menuSelectAll.Text = "모두 선택";
            this.menuSelectAll.Click += new System.EventHandler(this.menuSelectAll_Click);
            // 
            // menuCheck
            // 
            this.menuCheck.Name = "menuCheck";
            this.menuCheck.Size = new System.Drawing.Size(169, 22);
            this.menuCheck.Text = "선택 항목 체크";
            this.menuCheck.Click += new System.EventHandler(this.menuCheck_Click);
            // 
            // menuUncheck
            // 
            this.menuUncheck.Name = "menuUncheck";
            this.menuUncheck.Size = new System.Drawing.Size(169, 22);
            this.menuUncheck.Text = "선택 항목 체크 해제";
            this.menuUncheck.Click += new System.EventHandler(this.menuUncheck_Click);
            // 
            // separator1
            // 
            this.separator1.Name = "separator1";
            this.separator1.Size = new System.Drawing.Size(166, 6);
            // 
            // menuDelete
            // 
            this.menuDelete.Name = "menuDelete";
            this.menuDelete.Size = new System.Drawing.Size(169, 22);
            this.menuDelete.Text = "선택 항목 삭제";
            this.menuDelete.Click += new System.EventHandler(this.menuDelete_Click);
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
            this.separator2.Size = new System.Drawing.Size(166, 6);
            // 
            // menuOpen
            // 
            this.menuOpen.Name = "menuOpen";
            this.menuOpen.Size = new System.Drawing.Size(169, 22);
            this.menuOpen.Text = "도면 열기";
            this.menuOpen.Click += new System.EventHandler(this.menuOpen_Click);
            // 
            // menuClose
            // 
            this.menuClose.Name = "menuClose";
            this.menuClose.Size = new System.Drawing.Size(169, 22);
            this.menuClose.Text = "도면 닫기";
            this.menuClose.Click += new System.EventHandler(this.menuClose_Click);
            // 
            // Form4
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 441);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Font = new System.Drawing.Font("맑은 고딕", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "Form4";
            this.Text = "Form4";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form4_FormClosing);
            this.Load += new System.EventHandler(this.Form4_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBoxMerge.ResumeLayout(false);
            this.groupBoxMerge.PerformLayout();
            this.groupBoxDpi.ResumeLayout(false);
            this.groupBoxColor.ResumeLayout(false);
            this.groupBoxRange.ResumeLayout(false);
            this.groupBoxRange.PerformLayout();
            this.groupBoxFormat.ResumeLayout(false);
            this.groupBoxFind.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.iGrid1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox groupBoxColor;
        private System.Windows.Forms.GroupBox groupBoxRange;
        private System.Windows.Forms.GroupBox groupBoxFormat;
        private System.Windows.Forms.GroupBox groupBoxFind;
        private System.Windows.Forms.GroupBox groupBoxDpi;
        private System.Windows.Forms.GroupBox groupBoxMerge;
        private System.Windows.Forms.Button buttonFind;
        private System.Windows.Forms.RadioButton radioRangeActive;
        private System.Windows.Forms.RadioButton radioRangeFirst;
        private System.Windows.Forms.RadioButton radioRangeAll;
        private System.Windows.Forms.ComboBox comboFormat;
        private System.Windows.Forms.RadioButton radioMergeNone;
        private System.Windows.Forms.ComboBox comboDpi;
        private System.Windows.Forms.ComboBox comboColor;
        private System.Windows.Forms.Button buttonExport;
        private System.Windows.Forms.RadioButton radioMergeAll;
        private System.Windows.Forms.RadioButton radioMergeFile;
        private System.Windows.Forms.Button buttonOpenFolder;
        private TenTec.Windows.iGridLib.iGrid iGrid1;
        private TenTec.Windows.iGridLib.iGCellStyle iGrid1DefaultCellStyle;
        private TenTec.Windows.iGridLib.iGColHdrStyle iGrid1DefaultColHdrStyle;
        private TenTec.Windows.iGridLib.iGCellStyle iGrid1RowTextColCellStyle;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menuSelectAll;
        private System.Windows.Forms.ToolStripMenuItem menuDelete;
        private System.Windows.Forms.ToolStripSeparator separator2;
        private System.Windows.Forms.ToolStripMenuItem menuOpen;
        private System.Windows.Forms.ToolStripMenuItem menuClose;
        private System.Windows.Forms.ToolStripMenuItem menuCheck;
        private System.Windows.Forms.ToolStripMenuItem menuUncheck;
        private System.Windows.Forms.ToolStripSeparator separator1;
    }
}
