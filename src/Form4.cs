/*
 * Lists drawing sheets in a grid and exports the ticked ones to the format chosen on the left
 * panel. A Find click asks MyCad.CreateSheets4 for the sheet list and hands it to
 * MyGrid.ShowSheetTree. The range radios and the context menu then set the checkbox column, and
 * MyGrid.SetSheetTreeCellColor recolours the grid after each change. An Export click walks the
 * rows grouped by drawing path, opens each drawing once, exports its sheets and can merge PDFs per
 * drawing or for the whole run. Format, colour and DPI indices are read from the registry on load
 * and written back on close, and MyCad.ProcessFinished is subscribed only while a find or export
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Inventor;
using TenTec.Windows.iGridLib;
using Path = System.IO.Path;
using Directory = System.IO.Directory;

namespace MegaPart
{
    public partial class Form4 : Form
    {
        /// <summary>
        /// The one shared form handed out by GetInstance. A new form replaces it only when the
        /// field is null or the form has been disposed.
        /// </summary>
        static Form4 instance;
        /// <summary>
        /// Running number put in front of each progress message from MyCad.ProcessFinished. It is
        /// never reset, so numbering carries on across later find and export runs of the same form.
        /// </summary>
        private int count;

        /// <summary>
        /// Configures the grid that InitializeComponent created. The images go into the image list
        /// in a fixed order, so their indices run from 0 for the first to 6 for the last. Anything
        /// that picks grid images by index depends on this order.
        /// </summary>
        public Form4()
        {
            InitializeComponent();

            this.Text = MyAddin.Version + "업데이트: 2026/04";

            // Several rows can be selected at once. The context menu check, uncheck and delete
            // commands act on that selection through MyGrid.GetSelectedRows.
            this.iGrid1.SelectionMode = TenTec.Windows.iGridLib.iGSelectionMode.MultiExtended;

            this.iGrid1.RowHeader.Visible = true;
            this.iGrid1.DefaultRow.Height = 22;
            this.iGrid1.SelCellsBackColorNoFocus = System.Drawing.SystemColors.Highlight;
            this.iGrid1.SelCellsForeColorNoFocus = System.Drawing.SystemColors.HighlightText;
            this.iGrid1.CurCellBackColor = System.Drawing.Color.Plum;
            this.iGrid1.CurCellBackColorNoFocus = System.Drawing.Color.Plum;
            this.iGrid1.CurCellForeColor = System.Drawing.SystemColors.ControlText;
            this.iGrid1.CurCellForeColorNoFocus = System.Drawing.SystemColors.ControlText;
            this.iGrid1.ImageList = new ImageList();
            this.iGrid1.ImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.iGrid1.ImageList.Images.Add(Properties.Resources.emp_16x16);
            this.iGrid1.ImageList.Images.Add(Properties.Resources.iam);
            this.iGrid1.ImageList.Images.Add(Properties.Resources.ipt);
            this.iGrid1.ImageList.Images.Add(Properties.Resources.vir);
            this.iGrid1.ImageList.Images.Add(Properties.Resources.idw);
            this.iGrid1.ImageList.Images.Add(Properties.Resources.dwg);
            this.iGrid1.ImageList.Images.Add(Properties.Resources.checkbox);

            this.iGrid1.RowHeader.HGridLinesStyle.Color = System.Drawing.SystemColors.ControlDark;
            this.iGrid1.RowHeader.VGridLinesStyle.Color = System.Drawing.SystemColors.ControlDark;
            this.iGrid1.GridLines.Horizontal.Color = System.Drawing.SystemColors.ControlDark;
            this.iGrid1.GridLines.HorizontalExtended.Color = System.Drawing.SystemColors.ControlDark;
            this.iGrid1.GridLines.HorizontalLastRow.Color = System.Drawing.SystemColors.ControlDark;
            this.iGrid1.GridLines.Vertical.Color = System.Drawing.SystemColors.ControlDark;
            this.iGrid1.GridLines.VerticalExtended.Color = System.Drawing.SystemColors.ControlDark;
            this.iGrid1.GridLines.VerticalLastCol.Color = System.Drawing.SystemColors.ControlDark;

            this.iGrid1.RowResizeMode = iGRowResizeMode.NotAllowed;

            // The header uses the same image list as the cells, so an image index means the same
            // picture in both places.
            this.iGrid1.Header.ImageList = this.iGrid1.ImageList;
            this.iGrid1.Header.BackColor = System.Drawing.Color.LightYellow;
            this.iGrid1.RowHeader.BackColor = System.Drawing.Color.LightYellow;

            // Cells must be editable so the checkbox column can be toggled. Each committed edit
            // raises AfterCommitEdit, which recolours the grid.
            this.iGrid1.ReadOnly = false;
        }

        /// <summary>
        /// A form closed by the user is disposed, so the next call builds a fresh one. The method
        /// only brings the form to the front; showing it is left to the caller.
        /// </summary>
        public static Form4 GetInstance()
        {
            if (instance == null || instance.IsDisposed)
            {
                instance = new Form4();
            }
            instance.BringToFront();
            return instance;
        }

        /// <summary>
        /// The field keeps pointing at the disposed form afterwards. GetInstance detects that
        /// through IsDisposed.
        /// </summary>
        public static void CloseInstance()
        {
            if (instance != null)
            {
                instance.Close();
                instance.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The license check is awaited first, and the export button is enabled only if it
        /// succeeds. The rest of the setup runs after that await. Setting DataSource with Text and
        /// Type members fills the format list, and SelectedValue later yields the Type value.
        /// Stored indices are applied directly and must lie inside each list. The DPI default of 3
        /// selects "200" from the list 72, 96, 150, 200.
        /// </summary>
        private async void Form4_Load(object sender, EventArgs e)
        {
            this.buttonExport.Enabled = await MyLicense.IsValid();

            this.comboFormat.DisplayMember = "Text";
            this.comboFormat.ValueMember = "Type";
            this.comboFormat.DataSource = MyType.GetTypes();

            int value = MyRegistry.GetValue(Constant.REGISTRY_FORMAT, 0);
            this.comboFormat.SelectedIndex = value;

            value = MyRegistry.GetValue(Constant.REGISTRY_COLOR, 0);
            this.comboColor.SelectedIndex = value;

            value = MyRegistry.GetValue(Constant.REGISTRY_DPI, 3);
            this.comboDpi.SelectedIndex = value;

            UpdateOptionGroups();
        }

        private void Form4_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Writes back the same three indices that Form4_Load reads, so the next session starts
            // with the same choices.
            MyRegistry.SetValue(Constant.REGISTRY_FORMAT, this.comboFormat.SelectedIndex);
            MyRegistry.SetValue(Constant.REGISTRY_COLOR, this.comboColor.SelectedIndex);
            MyRegistry.SetValue(Constant.REGISTRY_DPI, this.comboDpi.SelectedIndex);

            MyGrid.SaveLayout(this.iGrid1);
        }

        private void comboFormat_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateOptionGroups();
        }

        /// <summary>
        /// Enables option groups for the selected format. The range group is on for every listed
        /// format. Colour and DPI are on for PDF and the four image formats. Merge is on only for
        /// PDF. A format matching none of the constants leaves every group as it was.
        /// </summary>
        private void UpdateOptionGroups()
        {
            string format = this.comboFormat.SelectedValue.ToString();

            if (format == Constant.EXTEN_DWG)
            {
                this.groupBoxRange.Enabled = true;
                this.groupBoxColor.Enabled = false;
                this.groupBoxDpi.Enabled = false;
                this.groupBoxMerge.Enabled = false;
            }
            if (format == Constant.EXTEN_DWF)
            {
                this.groupBoxRange.Enabled = true;
                this.groupBoxColor.Enabled = false;
                this.groupBoxDpi.Enabled = false;
                this.groupBoxMerge.Enabled = false;
            }
            if (format == Constant.EXTEN_DWFX)
            {
                this.groupBoxRange.Enabled = true;
                this.groupBoxColor.Enabled = false;
                this.groupBoxDpi.Enabled = false;
                this.groupBoxMerge.Enabled = false;
            }
            if (format == Constant.EXTEN_DXF)
            {
                this.groupBoxRange.Enabled = true;
                this.groupBoxColor.Enabled = false;
                this.groupBoxDpi.Enabled = false;
                this.groupBoxMerge.Enabled = false;
            }
            if (format == Constant.EXTEN_PDF)
            {
                this.groupBoxRange.Enabled = true;
                this.groupBoxColor.Enabled = true;
                this.groupBoxDpi.Enabled = true;
                this.groupBoxMerge.Enabled = true;
            }
            if (format == Constant.EXTEN_JPG)
            {
                this.groupBoxRange.Enabled = true;
                this.groupBoxColor.Enabled = true;
                this.groupBoxDpi.Enabled = true;
                this.groupBoxMerge.Enabled = false;
            }
            if (format == Constant.EXTEN_PNG)
            {
                this.groupBoxRange.Enabled = true;
                this.groupBoxColor.Enabled = true;
                this.groupBoxDpi.Enabled = true;
                this.groupBoxMerge.Enabled = false;
            }
            if (format == Constant.EXTEN_TIF)
            {
                this.groupBoxRange.Enabled = true;
                this.groupBoxColor.Enabled = true;
                this.groupBoxDpi.Enabled = true;
                this.groupBoxMerge.Enabled = false;
            }
            if (format == Constant.EXTEN_BMP)
            {
                this.groupBoxRange.Enabled = true;
                this.groupBoxColor.Enabled = true;
                this.groupBoxDpi.Enabled = true;
                this.groupBoxMerge.Enabled = false;
            }
        }

        /// <summary>
        /// The handler does not read Checked, so it runs the same way when this radio is cleared as
        /// when it is set. It ticks every row, hidden ones included.
        /// </summary>
        private void radioRangeAll_CheckedChanged(object sender, EventArgs e)
        {
            if (this.iGrid1.Rows.Count == 0)
                return;

            foreach (iGRow item in this.iGrid1.Rows)
            {
                item.Cells[Constant.GRID_CHECKBOX].Value = true;
            }

            // Checkbox values have changed, so the cell colours derived from them are recomputed.
            MyGrid.SetSheetTreeCellColor(this.iGrid1);
        }

        private void radioRangeFirst_CheckedChanged(object sender, EventArgs e)
        {
            if (this.iGrid1.Rows.Count == 0)
                return;

            // Only rows whose GRID_SHEET_FIRST cell is true stay ticked. That cell must hold a bool
            // for the cast to work.
            foreach (iGRow item in this.iGrid1.Rows)
            {
                if ((bool)item.Cells[Constant.GRID_SHEET_FIRST].Value)
                    item.Cells[Constant.GRID_CHECKBOX].Value = true;
                else
                    item.Cells[Constant.GRID_CHECKBOX].Value = false;
            }

            MyGrid.SetSheetTreeCellColor(this.iGrid1);
        }

        private void radioRangeActive_CheckedChanged(object sender, EventArgs e)
        {
            if (this.iGrid1.Rows.Count == 0)
                return;

            // Only rows whose GRID_SHEET_ACTIVE cell is true stay ticked. That cell must hold a bool
            // for the cast to work.
            foreach (iGRow item in this.iGrid1.Rows)
            {
                if ((bool)item.Cells[Constant.GRID_SHEET_ACTIVE].Value)
                    item.Cells[Constant.GRID_CHECKBOX].Value = true;
                else
                    item.Cells[Constant.GRID_CHECKBOX].Value = false;
            }

            MyGrid.SetSheetTreeCellColor(this.iGrid1);
        }

        /// <summary>
        /// A user edit, such as ticking a single checkbox, changes which rows are selected for
        /// export, so the colours are refreshed the same way the range radios refresh them.
        /// </summary>
        private void iGrid1_AfterCommitEdit(object sender, iGAfterCommitEditEventArgs e)
        {
            MyGrid.SetSheetTreeCellColor(this.iGrid1);
        }

        private void iGrid1_CustomDrawRowHdrForeground(object sender, iGCustomDrawRowHdrForegroundEventArgs e)
        {
        }

        /// <summary>
        /// Ctrl+A selects every cell and Escape clears the selection. Any other key only switches
        /// the cursor to waiting and back.
        /// </summary>
        private void iGrid1_KeyDown(object sender, KeyEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (e.Control && e.KeyCode == Keys.A)
                {
                    iGrid1.PerformAction(iGActions.SelectAllCells);
                }
                else if (e.KeyCode == Keys.Escape)
                {
                    iGrid1.PerformAction(iGActions.DeselectAllCells);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Find and export run synchronously on the UI thread, so Invalidate and Update force an
        /// immediate repaint instead of waiting for the message loop. For example, the third
        /// message of a session appears as "3: " followed by the message text.
        /// </summary>
        private void MyCad_ProcessFinished(object sender, MyEventArgs e)
        {
            this.statusLabel.Text = (++count) + ": " + e.Message;
            this.statusStrip1.Invalidate(true);
            this.statusStrip1.Update();
        }

        /// <summary>
        /// Nothing happens without an active document. Otherwise the grid is cleared before the new
        /// sheet list is built, so rows from an earlier search never mix with new ones.
        /// </summary>
        private void buttonFind_Click(object sender, EventArgs e)
        {
            if (MyAddin.Application?.ActiveDocument == null)
                return;

            this.iGrid1.Rows.Clear();

            var watch = Stopwatch.StartNew();

            // The handler is attached only for this run and removed in finally. Repeated clicks
            // therefore do not stack subscriptions, even when CreateSheets4 throws.
            MyCad.ProcessFinished += MyCad_ProcessFinished;

            try
            {
                var sheets = MyCad.CreateSheets4();

                int index = 0;

                // Only sheets with a non-empty name get a running number. For names "A", "", "B"
                // the indices become 1, unchanged and 2.
                foreach (var item in sheets)
                {
                    if (item.Name.Length > 0)
                        item.Index = ++index;
                }

                MyGrid.ShowSheetTree(this.iGrid1, sheets);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, MyUI.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                MyCad.ProcessFinished -= MyCad_ProcessFinished;

                // Elapsed time is shown as hours, minutes and seconds, so 75 seconds reads
                // 00:01:15.
                this.statusLabel.Text = "소요 시간: " + watch.Elapsed.ToString(@"hh\:mm\:ss");
            }
        }

        /// <summary>
        /// The license is checked again on every click, not only at load time. The export needs an
        /// active document, at least one grid row, and at least one visible ticked row. The
        /// checkbox cells must hold bools for the casts to work.
        /// </summary>
        private async void buttonExport_Click(object sender, EventArgs e)
        {
            if (! (await MyLicense.IsValid()))
                return;

            if (MyAddin.Application.ActiveDocument == null)
                return;

            if (this.iGrid1.Rows.Count == 0)
                return;

            if ((this.iGrid1.Rows.Cast<iGRow>().Where(x => x.Visible).Where(x => (bool)x.Cells[Constant.GRID_CHECKBOX].Value)).Count() == 0)
            {
                MessageBox.Show(Constant.CHECKBOX_NONE, MyUI.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            MyOption option = new MyOption();

            option.Format = this.comboFormat.SelectedValue.ToString();

            option.Color = this.comboColor.Text;

            option.Dpi = this.comboDpi.Text;

            // Range and Merge hold the radio captions themselves. The merge steps below compare
            // option.Merge against those same captions with MyUtil.Equals1.
            if (this.radioRangeAll.Checked)
                option.Range = this.radioRangeAll.Text;
            else if (this.radioRangeFirst.Checked)
                option.Range = this.radioRangeFirst.Text;
            else if (this.radioRangeActive.Checked)
                option.Range = this.radioRangeActive.Text;

            if (this.radioMergeNone.Checked)
                option.Merge = this.radioMergeNone.Text;
            else if (this.radioMergeFile.Checked)
                option.Merge = this.radioMergeFile.Text;
            else if (this.radioMergeAll.Checked)
                option.Merge = this.radioMergeAll.Text;

            // The last export folder is offered as the start of the folder picker, or nothing is
            // offered if it no longer exists. If the chosen path does not exist, the export stops
            // before any application setting is changed.
            option.Folder = MyRegistry.GetValue(Constant.REGISTRY_EXPORT_FOLDER);

            if (!Directory.Exists(option.Folder))
                option.Folder = "";

            option.Folder = MyUtil.SelectFolder(option.Folder);

            if (!Directory.Exists(option.Folder))
                return;

            MyRegistry.SetValue(Constant.REGISTRY_EXPORT_FOLDER, option.Folder);

            // Five application settings are saved and then switched off for the batch. The outer
            // finally restores all five even if an export throws.
            bool promptSaveForMigration = MyAddin.Application.SaveOptions.PromptSaveForMigration;
            bool silentOperation = MyAddin.Application.SilentOperation;
            bool screenUpdating = MyAddin.Application.ScreenUpdating;
            bool userInteractionDisabled = MyAddin.Application.UserInterfaceManager.UserInteractionDisabled;
            bool mruEnabled = MyAddin.Application.MRUEnabled;

            MyAddin.Application.SaveOptions.PromptSaveForMigration = false;
            MyAddin.Application.SilentOperation = true;
            MyAddin.Application.ScreenUpdating = false;
            MyAddin.Application.UserInterfaceManager.UserInteractionDisabled = true;
            MyAddin.Application.MRUEnabled = false;

            string format = this.comboFormat.SelectedValue.ToString();
            this.Cursor = Cursors.WaitCursor;
            var watch = Stopwatch.StartNew();

            MyCad.ProcessFinished += MyCad_ProcessFinished;

            try
            {
                // allFiles gathers every exported file for the merge-all step. seenPaths makes
                // each drawing path be processed once, although one drawing can fill several rows.
                var allFiles = new List<string>();
                var seenPaths = new HashSet<string>();

                foreach (iGRow item in this.iGrid1.Rows)
                {
                    List<iGRow> sameRows = null;
                    var color = System.Drawing.Color.Empty;

                    try
                    {
                        // Scrolls so the row after the current one is in view, letting the user
                        // follow progress. The last row scrolls to itself.
                        if (item.Index < this.iGrid1.Rows.Count - 1)
                            this.iGrid1.Rows[item.Index + 1].EnsureVisible();
                        else
                            item.EnsureVisible();
                        this.iGrid1.Refresh();

                        var path = item.Cells[Constant.GRID_PATH].Text;

                        if (seenPaths.Contains(path))
                            continue;
                        else
                            seenPaths.Add(path);

                        this.statusLabel.Text = Constant.GRID_LOADING_FILE + Path.GetFileName(path);
                        this.statusStrip1.Update();

                        // The rows of this drawing that are both visible and ticked. Only they are
                        // highlighted, and if there are none the drawing is skipped.
                        sameRows = this.iGrid1.Rows.Cast<iGRow>().Where(x => x.Visible).Where(a => a.Cells[Constant.GRID_PATH].Text.Equals(path)).Where(x => (bool)x.Cells[Constant.GRID_CHECKBOX].Value).ToList();

                        if (sameRows.Count == 0)
                        {
                            // The path is taken out of seenPaths again. A later row with the same
                            // path then runs the same query and is skipped the same way.
                            seenPaths.Remove(path);
                            continue;
                        }

                        // The first row's back colour is kept before the rows are painted
                        // LightCyan to mark the drawing in progress. Every row of the drawing gets
                        // that colour back in finally, also when the drawing cannot be opened, has
                        // no sheets or its export fails.
                        color = sameRows[0].CellStyle.BackColor;

                        foreach (var row in sameRows)
                        {
                            row.CellStyle.BackColor = System.Drawing.Color.LightCyan;
                        }
                        this.iGrid1.Refresh();

                        var doc = MyCad.OpenDrawing1(path);

                        if (doc == null)
                            continue;

                        if (doc.Sheets.Count == 0)
                            continue;

                        // Starts with the active sheet and replaces it for the All or First range;
                        // sheet collections are 1-based, hence Sheets[1]. The range radio picks
                        // the sheets for the whole drawing, and the ticked rows only decide
                        // whether the drawing is exported at all.
                        var sheets = new List<Sheet> { doc.ActiveSheet };

                        if (this.radioRangeAll.Checked)
                            sheets = doc.Sheets.Cast<Sheet>().ToList();
                        else if (this.radioRangeFirst.Checked)
                            sheets = new List<Sheet> { doc.Sheets[1] };

                        List<string> files = null;

                        // Exactly one branch matches each supported format. The four raster
                        // formats share ExportToImage, which receives the format through
                        // option.Format.
                        if (format == Constant.EXTEN_DWG)
                            files = MyCad.ExportToDwg(doc, sheets, option);

                        if (format == Constant.EXTEN_DWF)
                            files = MyCad.ExportToDwf(doc, sheets, option);

                        if (format == Constant.EXTEN_DXF)
                            files = MyCad.ExportToDxf(doc, sheets, option);

                        if (format == Constant.EXTEN_PDF)
                            files = MyCad.ExportToPdf(doc, sheets, option);

                        if (format == Constant.EXTEN_JPG)
                            files = MyCad.ExportToImage(doc, sheets, option);

                        if (format == Constant.EXTEN_PNG)
                            files = MyCad.ExportToImage(doc, sheets, option);

                        if (format == Constant.EXTEN_TIF)
                            files = MyCad.ExportToImage(doc, sheets, option);

                        if (format == Constant.EXTEN_BMP)
                            files = MyCad.ExportToImage(doc, sheets, option);

                        // Files from every format are collected, but only the PDF merge-all step
                        // below reads allFiles.
                        allFiles.AddRange(files);

                        // 병합 저장
                        if (format == Constant.EXTEN_PDF && MyUtil.Equals1(option.Merge, this.radioMergeNone.Text))
                        {
                            // With separate saving, the exported files are handed to MoveToTarget
                            // with the chosen folder. The merge options do not call it; they write
                            // a merged PDF into that folder instead.
                            MyCad.MoveToTarget(files, option.Folder);
                        }
                        if (format == Constant.EXTEN_PDF && MyUtil.Equals1(option.Merge, this.radioMergeFile.Text) && files.Count > 0)
                        {
                            // The merged file is named after the drawing. For example, a drawing
                            // C:\a\Part1.idw becomes <folder>\Part1.pdf.
                            string dest = Path.Combine(option.Folder, Path.GetFileName(path));
                            dest = Path.ChangeExtension(dest, ".pdf");

                            this.statusLabel.Text = Constant.EXPORT_FILE + Path.GetFileName(dest);
                            this.statusStrip1.Update();

                            MyGemBox.MergePdf(files, dest);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, MyUI.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        // 배경 색 변경
                        if (sameRows != null)
                        {
                            foreach (var row in sameRows)
                            {
                                row.CellStyle.BackColor = color;
                            }
                            this.iGrid1.Refresh();
                        }
                    }
                }

                // 병합 저장
                if (format == Constant.EXTEN_PDF && MyUtil.Equals1(option.Merge, this.radioMergeAll.Text) && allFiles.Count > 0)
                {
                    // The merged file is named after the folder holding the drawing in the first
                    // grid row, not the first exported one. For example, a first row of
                    // C:\work\Proj\A.idw gives "Proj" and then <folder>\Proj.pdf.
                    var folder = Path.GetFileName(Path.GetDirectoryName(this.iGrid1.Rows[0].Cells[Constant.GRID_PATH].Text));

                    string dest = Path.Combine(option.Folder, folder);
                    dest = Path.ChangeExtension(dest, ".pdf");

                    this.statusLabel.Text = Constant.EXPORT_FILE + Path.GetFileName(dest);
                    this.statusStrip1.Update();
                    
                    MyGemBox.MergePdf(allFiles, dest);
                }
            }
            finally
            {
                // Restores the five settings in the order they were saved, whatever happened
                // during the loop.
                MyAddin.Application.SaveOptions.PromptSaveForMigration = promptSaveForMigration;
                MyAddin.Application.SilentOperation = silentOperation;
                MyAddin.Application.ScreenUpdating = screenUpdating;
                MyAddin.Application.UserInterfaceManager.UserInteractionDisabled = userInteractionDisabled;
                MyAddin.Application.MRUEnabled = mruEnabled;
                this.Cursor = Cursors.Default;

                MyCad.ProcessFinished -= MyCad_ProcessFinished;
                MyCad.ProcessFinished -= MyCad_ProcessFinished;

                // Replaces the last progress message with the total time of the run, in the same
                // format as Find uses.
                this.statusLabel.Text = "소요 시간: " + watch.Elapsed.ToString(@"hh\:mm\:ss");

                this.Refresh();
            }
        }

        /// <summary>
        /// Opens the last export folder stored in the registry through the shell. If that folder
        /// does not exist, a message with its path is shown instead.
        /// </summary>
        private void buttonOpenFolder_Click(object sender, EventArgs e)
        {
            string path = MyRegistry.GetValue(Constant.REGISTRY_EXPORT_FOLDER);
            
            if (Directory.Exists(path))
            {
                try
                {
                    Process.Start(new ProcessStartInfo() { FileName = path, UseShellExecute = true });
                }
                catch (Exception ex)
                {
                    MessageBox.Show("폴더를 열 수 없습니다: " + ex.Message);
                }
            }
            else
            {
                MessageBox.Show("폴더가 존재하지 않습니다: " + path);
            }
        }

        /// <summary>
        /// Row selection mode needs the row action and cell mode needs the cell action, so the
        /// grid's current mode picks which one runs.
        /// </summary>
        private void menuSelectAll_Click(object sender, EventArgs e)
        {
            if (this.iGrid1.RowMode)
                this.iGrid1.PerformAction(iGActions.SelectAllRows);
            else
                this.iGrid1.PerformAction(iGActions.SelectAllCells);
        }

        /// <summary>
        /// BeginUpdate and EndUpdate sit in try/finally so grid painting resumes even if a cell
        /// assignment throws. The colours are recomputed even when nothing was selected.
        /// </summary>
        private void menuCheck_Click(object sender, EventArgs e)
        {
            var rows = MyGrid.GetSelectedRows(this.iGrid1);

            if (rows.Count > 0)
            {
                this.iGrid1.BeginUpdate();

                try
                {
                    foreach (iGRow row in rows)
                    {
                        row.Cells[Constant.GRID_CHECKBOX].Value = true;
                    }
                }
                finally
                {
                    this.iGrid1.EndUpdate();
                }
            }

            MyGrid.SetSheetTreeCellColor(this.iGrid1);
        }

        private void menuUncheck_Click(object sender, EventArgs e)
        {
            var rows = MyGrid.GetSelectedRows(this.iGrid1);

            if (rows.Count > 0)
            {
                this.iGrid1.BeginUpdate();

                try
                {
                    foreach (iGRow row in rows)
                    {
                        row.Cells[Constant.GRID_CHECKBOX].Value = false;
                    }
                }
                finally
                {
                    this.iGrid1.EndUpdate();
                }
            }

            MyGrid.SetSheetTreeCellColor(this.iGrid1);
        }

        /// <summary>
        /// Rows are removed from the highest index down. Removing a row shifts the indices below
        /// it, so with rows 2 and 5 selected, taking 2 first would turn 5 into 4.
        /// </summary>
        private void menuDelete_Click(object sender, EventArgs e)
        {
            var rows = MyGrid.GetSelectedRows(this.iGrid1).OrderByDescending(x => x.Index).ToList();

            if (rows.Count == 0)
                return;

            foreach (var row in rows)
            {
                this.iGrid1.Rows.RemoveAt(row.Index);
            }
        }

        /// <summary>
        /// Opens the drawing of the current row and activates the sheet named in that row. Names
        /// are compared case-insensitively and the first match wins. With no match, the drawing
        /// keeps its active sheet. A failed open shows the path in a message.
        /// </summary>
        private void menuOpen_Click(object sender, EventArgs e)
        {
            if (this.iGrid1.CurRow == null)
                return;

            string path = this.iGrid1.CurRow.Cells[Constant.GRID_PATH].Text;
            Document doc = MyCad.OpenDrawing(path, true);

            if (doc == null)
            {
                MessageBox.Show(Constant.NOT_FOUND_DRAWING + path);
                return;
            }

            if (doc is DrawingDocument docDwg)
            {
                string sheetName = this.iGrid1.CurRow.Cells[Constant.GRID_SHEET].Text;

                foreach (Sheet sheet in docDwg.Sheets)
                {
                    if (sheet.Name.Equals(sheetName, StringComparison.OrdinalIgnoreCase))
                    {
                        sheet.Activate();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Closes the drawing whose path is in the current row. Nothing happens when no row is
        /// current.
        /// </summary>
        private void menuClose_Click(object sender, EventArgs e)
        {
            if (this.iGrid1.CurRow == null)
                return;

            string path = this.iGrid1.CurRow.Cells[Constant.GRID_PATH].Text;
            MyCad.CloseDrawing(path);
        }
    }
}
