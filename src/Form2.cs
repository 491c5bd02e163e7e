/*
 * Loads the component list of the active Inventor document into a single shared iGrid window,
 * where the user filters, sorts, edits and finds or replaces cell text, then runs a batch that
 * copies, renames and replaces files. The grid is the shared state: MyCad fills it, and the MyGrid
 * helpers read, synchronize, save and recolor it. Several values persist in the registry: size,
 * location, side, rule and save folder. A load runs GetComponents, ShowComponents2 and then
 * SetRowVisibility, and edits usually go through Synchronize2, SaveContents and SetCellColor2.
 * Long Inventor operations save five application settings and restore them in finally blocks.
 */
namespace MegaPart
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Text;
	using TenTec.Windows.iGridLib;
	using MegaPart.Properties;

	public partial class Form2 : Form
	{
		/// <summary>
		/// InitializeComponent has to run first, because every setting below changes controls that
		/// the designer code creates.
		/// </summary>
		public Form2()
		{
			this.InitializeComponent();

			this.Text = MyAddin.Version + " https://github.com/Elnodex/MegaPart.git";
			this.iGrid1.SortByLevels = true;

			//グリッドの表示スタイル
			this.iGrid1.SelectionMode = iGSelectionMode.MultiExtended;
			this.iGrid1.SelCellsBackColor = SystemColors.Highlight;
			this.iGrid1.SelCellsForeColor = SystemColors.HighlightText;
			this.iGrid1.SelCellsBackColorNoFocus = SystemColors.Highlight;
			this.iGrid1.SelCellsForeColorNoFocus = SystemColors.HighlightText;
			this.iGrid1.CurCellBackColor = Color.Plum;
			this.iGrid1.CurCellBackColorNoFocus = Color.Plum;
			this.iGrid1.CurCellForeColor = SystemColors.ControlText;
			this.iGrid1.CurCellForeColorNoFocus = SystemColors.ControlText;

			this.iGrid1.SilentValidation = true;
			this.iGrid1.VScrollBar.Visibility = iGScrollBarVisibility.Always;
			this.iGrid1.HScrollBar.Visibility = iGScrollBarVisibility.Always;
			this.iGrid1.DefaultRow.Height = 22;
			this.iGrid1.RowResizeMode = iGRowResizeMode.None;
			this.iGrid1.RowHeader.Visible = true;
			this.iGrid1.TreeLines.Visible = true;
			this.iGrid1.TreeLines.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
			this.iGrid1.GridLines.Horizontal.Color = SystemColors.ControlDark;
			this.iGrid1.GridLines.HorizontalExtended.Color = SystemColors.ControlDark;
			this.iGrid1.GridLines.HorizontalLastRow.Color = SystemColors.ControlDark;
			this.iGrid1.GridLines.Vertical.Color = SystemColors.ControlDark;
			this.iGrid1.GridLines.VerticalExtended.Color = SystemColors.ControlDark;
			this.iGrid1.GridLines.VerticalLastCol.Color = SystemColors.ControlDark;

			// The order in which images are added fixes their indices, and SetRowVisibility treats
			// image index 1 in the Component column as an external component. The header shares
			// the same list.
			this.iGrid1.ImageList = new ImageList();
			this.iGrid1.ImageList.ImageSize = new Size(16, 16);
			this.iGrid1.ImageList.Images.Add(Resources.emp_16x16);
			this.iGrid1.ImageList.Images.Add(Resources.iam);
			this.iGrid1.ImageList.Images.Add(Resources.ipt);
			this.iGrid1.ImageList.Images.Add(Resources.lib);
			this.iGrid1.ImageList.Images.Add(Resources.vir);
			this.iGrid1.ImageList.Images.Add(Resources.idw);
			this.iGrid1.ImageList.Images.Add(Resources.dwg);
			this.iGrid1.Header.ImageList = this.iGrid1.ImageList;

			this.iGrid1.Header.BackColor = SystemColors.Window;
			this.iGrid1.RowHeader.BackColor = Color.LightYellow;
			this.iGrid1.RowHeader.HGridLinesStyle.Color = SystemColors.ControlDark;
			this.iGrid1.RowHeader.VGridLinesStyle.Color = SystemColors.ControlDark;

			// The first four images back the four custom buttons added below. The order in which
			// those buttons are added is the e.Index that HScrollBarCustomButtonClick switches on
			// (0 expand level, 1 collapse level, 2 expand all, 3 collapse all).
			this.iGrid1.ScrollBarSettings.ImageList = new ImageList();
			this.iGrid1.ScrollBarSettings.ImageList.Images.Add(Resources.expand);
			this.iGrid1.ScrollBarSettings.ImageList.Images.Add(Resources.collapse);
			this.iGrid1.ScrollBarSettings.ImageList.Images.Add(Resources.expand_all);
			this.iGrid1.ScrollBarSettings.ImageList.Images.Add(Resources.collapse_all);
			this.iGrid1.ScrollBarSettings.ImageList.Images.Add(Resources.select_all);
			this.iGrid1.HScrollBar.CustomButtons.Add(iGScrollBarCustomButtonAlign.Near, 0, "Expand Level");
			this.iGrid1.HScrollBar.CustomButtons.Add(iGScrollBarCustomButtonAlign.Near, 1, "Collapse Level");
			this.iGrid1.HScrollBar.CustomButtons.Add(iGScrollBarCustomButtonAlign.Near, 2, "Expand All");
			this.iGrid1.HScrollBar.CustomButtons.Add(iGScrollBarCustomButtonAlign.Near, 3, "Collapse All");
		}

		#region メンバ変数

		/// <summary>
		/// The one window that GetInstance hands out. It is created again once the previous window
		/// has been disposed.
		/// </summary>
		private static Form2 instance;

		#endregion


		#region メソッド

		/// <summary>
		/// Creates a new window when none exists or when the last one was disposed, for example
		/// after the user closed it. It only brings the window to the front, so the caller must
		/// still show it.
		/// </summary>
		public static Form2 GetInstance()
		{
			if (instance == null || instance.IsDisposed)
			{
				instance = new Form2();
			}
			instance.BringToFront();
			return instance;
		}

		/// <summary>
		/// Close raises FormClosing, which saves the layout and registry values before Dispose. The
		/// field keeps the disposed form, and GetInstance detects that through IsDisposed.
		/// </summary>
		public static void CloseInstance()
		{
			if (instance != null)
			{
				instance.Close();
				instance.Dispose();
			}
		}

		/// <summary>
		/// The license check is awaited first, so the Rename menu item and the Execute button are
		/// enabled only when it succeeds. Grid setup and the restore from the registry run after
		/// the await completes.
		/// </summary>
		private async void Form2_Load(object sender, EventArgs e)
		{
			ToolStripMenuItem exportItem = this.tsmiRename;
			Button openItem = this.btnExecute;
			bool enabled = await MyLicense.IsValid();
			openItem.Enabled = exportItem.Enabled = enabled;

			//Grid クリア
			MyGrid.ShowComponents2(this.iGrid1, new List<MyComp>());
			// Setting the index raises cbView_SelectedIndexChanged, so SetRowVisibility runs here
			// against the grid that was just built from an empty list.
			this.cbView.SelectedIndex = 0;
			// Reads the side index saved by Form2_FormClosing, with 0 as the default when no value
			// is stored.
			int index = MyRegistry.GetValue(MY.Side, 0);
			this.cbSide.SelectedIndex = index;
			// This is set before cbRule_ApplySaveFolder is attached below, so it neither remaps
			// folders nor asks for a folder at startup.
			this.cbRule.SelectedIndex = 0;

			// Gives tooltips to the two folder buttons, which show only images.
			ToolTip tip = new ToolTip() { AutoPopDelay = 5000, InitialDelay = 500, ReshowDelay = 200, ShowAlways = true };
			tip.SetToolTip(this.btnSelectFolder, "Select open folder");
			tip.SetToolTip(this.btnOpenFolder, "Open folder");

			//静的フォームサイズ設定
			string value = MyRegistry.GetValue(MY.Size);
			// A missing or malformed registry value makes ConvertFromString throw. The error is
			// ignored and the designer size stays. Setting Size raises Form2_SizeChanged, which
			// writes the value back.
			try
			{
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Size));
				this.Size = (Size)converter.ConvertFromString(value);
			}
			catch { }

			// Location is restored the same way, and a bad stored value leaves the default
			// position.
			value = MyRegistry.GetValue(MY.Location);
			try
			{
				Point point = (Point)TypeDescriptor.GetConverter(typeof(Point)).ConvertFromString(value);
				this.Location = point;
			}
			catch { }

			// From here on, a rule change runs the empty designer handler and also remaps the
			// output folders through cbRule_ApplySaveFolder.
			this.cbRule.SelectedIndexChanged += cbRule_ApplySaveFolder;
			this.iGrid1.HScrollBarCustomButtonClick += HScrollBarCustomButtonClick;
		}

		/// <summary>
		/// Saves the grid layout, closes the preview window and stores side, rule and location.
		/// Size is not stored here because Form2_SizeChanged writes it on every change.
		/// </summary>
		private void Form2_FormClosing(object sender, FormClosingEventArgs e)
		{
			//静的フォームサイズ確認
			MyGrid.SaveLayout(this.iGrid1);
			PreView.CloseInstance();

			MyRegistry.SetValue(MY.Side, this.cbSide.SelectedIndex);
			MyRegistry.SetValue(MY.Rule, this.cbRule.SelectedIndex);

			TypeConverter converter = TypeDescriptor.GetConverter(typeof(Point));
			string location = converter.ConvertToString(this.Location);
			MyRegistry.SetValue(MY.Location, location);
		}

		/// <summary>
		/// The find and replace boxes split the form width minus 711 px, with at least 200 px in
		/// total. For example, width 1111 gives 400, so each box is 200 px; width 800 gives 89,
		/// clamped to 200, so each box is 100 px.
		/// </summary>
		private void Form2_SizeChanged(object sender, EventArgs e)
		{
			try
			{
				int width = this.Size.Width - 711;
				if (width < 200) { width = 200; }
				this.tsTxtFind.Size = new Size(width / 2, 25);
				this.tsTxtReplace.Size = new Size(width / 2, 25);

				//静的フォームサイズに保管
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Size));
				string size = converter.ConvertToString(this.Size);
				MyRegistry.SetValue(MY.Size, size);
			}
			catch { }
		}

		/// <summary>
		/// Does nothing with fewer than two rows. EndUpdate comes after every branch, so the grid
		/// repaints once per click.
		/// </summary>
		private void HScrollBarCustomButtonClick(object sender, iGScrollBarCustomButtonClickEventArgs e)
		{
			//Check the grid whether has any row
			if (this.iGrid1.Rows.Count < 2)
			{
				return;
			}

			this.iGrid1.BeginUpdate();
			if (e.Index == 0)
			{
				// Expand level picks the first row that has a visible, collapsed tree button and
				// expands every row at that row's level. If no such row exists, row 0's level is
				// used. Example: collapsed nodes at levels 1 and 2, with level 1 first in order,
				// expands all level-1 rows.
				iGRow row = this.iGrid1.Rows.Cast<iGRow>().Where(x => x.TreeButton == iGTreeButtonState.Visible && x.Expanded == false).FirstOrDefault();
				if (row == null) { row = this.iGrid1.Rows[0]; }
				for (int i = 0; i < this.iGrid1.Rows.Count; i++)
				{
					if (this.iGrid1.Rows[i].Level == row.Level)
					{
						this.iGrid1.Rows[i].Expanded = true;
					}
				}
			}
			else if (e.Index == 1)
			{
				// Collapse level finds the deepest level among expanded rows that have a visible
				// tree button, then collapses that level and every deeper one. If nothing is
				// expanded, level stays -1 and every row is collapsed.
				int level = -1;
				foreach (iGRow row in this.iGrid1.Rows)
				{
					if ((row.Level > level) && (row.TreeButton == iGTreeButtonState.Visible) && row.Expanded)
					{
						level = row.Level;
					}

				}

				foreach (iGRow row in this.iGrid1.Rows)
				{
					if (row.Level >= level)
					{
						row.Expanded = false;
					}
				}
			}
			else if (e.Index == 2)
			{
				this.iGrid1.PerformAction(iGActions.ExpandAll);
			}
			else if (e.Index == 3)
			{
				// After collapsing everything, row 0 is expanded again so that the top level stays
				// visible.
				this.iGrid1.PerformAction(iGActions.CollapseAll);
				this.iGrid1.Rows[0].Expanded = true;
			}
			this.iGrid1.EndUpdate();
		}

		/// <summary>
		/// The edited cell is synchronized first. The Use column is not saved here, while other
		/// columns are. Colors are refreshed for the whole grid and the elapsed time goes to the
		/// status bar.
		/// </summary>
		private void Cell_AfterCommitEdit(object sender, iGAfterCommitEditEventArgs e)
		{
			Stopwatch watch = new Stopwatch();
			watch.Start();
			//Synchronize and save content
			MyGrid.Synchronize2(this.iGrid1.Cells[e.RowIndex, e.ColIndex]);
			if (this.iGrid1.Cols[e.ColIndex].Key != MG.Use)
			{
				MyGrid.SaveContents(this.iGrid1);
			}
			MyGrid.SetCellColor2(this.iGrid1);

			this.statusLabel.Text = watch.Elapsed.ToString(@"hh\:mm\:ss\.fff");
		}

		/// <summary>
		/// The grid sets e.Exception when the typed text cannot become the column's value type. The
		/// message names that type and the edit is cancelled, so the old value stays.
		/// </summary>
		private void Cell_BeforeCommitEdit(object sender, iGBeforeCommitEditEventArgs e)
		{
			if (e.Exception != null)
			{
				MessageBox.Show("Wrong value entered! The cell should be type of "
					+ this.iGrid1.Cols[e.ColIndex].CellStyle.ValueType.ToString());
				e.Result = iGEditResult.Cancel;
				return;
			}
		}

		/// <summary>
		/// Turns off the grid's default double-click handling for every cell.
		/// </summary>
		private void Cell_DoubleClick(object sender, iGCellDoubleClickEventArgs e)
		{
			e.DoDefault = false;
		}

		/// <summary>
		/// A click on the sort sign selects all cells instead of sorting, and a standard header
		/// click selects the whole column. The Use and Path columns return before DoDefault is
		/// cleared, so the grid's default header handling still runs for them.
		/// </summary>
		private void Col_ColHdrClick(object sender, iGColHdrClickEventArgs e)
		{
			if (e.Kind == iGColHdrKind.SortSign)
			{
				this.iGrid1.PerformAction(iGActions.SelectAllCells);
			}
			else if (e.Kind == iGColHdrKind.Standard)
			{
				if (this.iGrid1.Cols[e.ColIndex].Key == MG.Use) { return; }
				if (this.iGrid1.Cols[e.ColIndex].Key == MG.Path) { return; }
				foreach (iGCell cell in this.iGrid1.Cols[e.ColIndex].Cells)
				{
					cell.Selected = true;
				}
			}
			e.DoDefault = false;
		}

		private void Col_ColHdrDoubleClick(object sender, iGColHdrDoubleClickEventArgs e)
		{
			// Reacts only to the Component column. The sender is the grid that raised the event.
			iGrid grid = sender as iGrid;
			if (grid.Cols[e.ColIndex].Key != MC.Component) { return; }

			// Uses the same three-state cycle as tsBtnSort. Unchecked sorts components descending,
			// Checked sorts them ascending, and Indeterminate returns to MG.Index order. Unlike
			// tsBtnSort_Click, it does not refill the MG.Clons column.
			switch (this.tsBtnSort.CheckState)
			{
				case CheckState.Unchecked:
					this.tsBtnSort.CheckState = CheckState.Checked;
					break;
				case CheckState.Checked:
					this.tsBtnSort.CheckState = CheckState.Indeterminate;
					break;
				case CheckState.Indeterminate:
					this.tsBtnSort.CheckState = CheckState.Unchecked;
					break;
			}

			grid.BeginUpdate();
			try
			{
				grid.SortObject.Clear();
				if (this.tsBtnSort.CheckState == CheckState.Unchecked)
				{
					grid.SortObject.Add(MC.Component, iGSortOrder.Descending);
				}
				else if (this.tsBtnSort.CheckState == CheckState.Checked)
				{
					grid.SortObject.Add(MC.Component, iGSortOrder.Ascending);
				}
				else if (this.tsBtnSort.CheckState == CheckState.Indeterminate)
				{
					grid.SortObject.Add(MG.Index, iGSortOrder.Ascending);
				}
				grid.Sort();
			}
			finally
			{
				grid.EndUpdate();
			}
		}

		/// <summary>
		/// Row numbers in the row header are drawn by MyGrid.
		/// </summary>
		private void iGrid1_CustomDrawRowHdrForeground(object sender, iGCustomDrawRowHdrForegroundEventArgs e)
		{
			//[行ヘッダ　番号表示
			MyGrid.ShowRowNumber1(this.iGrid1, e);
		}

		/// <summary>
		/// Shows the thumbnail of the new current row when Picture is checked, then takes focus
		/// back to this form.
		/// </summary>
		private void iGrid1_CurRowChanged(object sender, iGCurRowChangedEventArgs e)
		{
			MyTool.ShowThumbnail(this.iGrid1.CurRow, this.chkPicture.Checked);
			this.Focus();
		}

		/// <summary>
		/// Keyboard shortcuts on the grid. Ctrl+C and Ctrl+V return inside the try block, so the
		/// cursor is still reset but their own status text is not overwritten by the elapsed time
		/// at the end. Any other key only updates that time.
		/// </summary>
		private void GridKeyDown(object sender, KeyEventArgs e)
		{
			//経過タイマー
			Stopwatch watch = new Stopwatch();
			watch.Start();
			//コピー、ペーストまたは切り取りは、操作が遅くそのプロセスを表示
			this.Cursor = Cursors.WaitCursor;
			try
			{
				//Ctrl+C
				if (e.Control && e.KeyCode == Keys.C)
				{
					MyGrid.CopyToClipboard(this.iGrid1, this.statusLabel);
					return;
				}
				//Ctrl+V
				else if (e.Control && e.KeyCode == Keys.V)
				{
					// The paste returns how many cells it loaded. The contents are then saved and
					// the colors refreshed.
					int count = MyGrid.PasteFromClipboard(this.iGrid1, this.Name);
					MyGrid.SaveContents(this.iGrid1);
					MyGrid.SetCellColor2(this.iGrid1);
					// A count of 0 shows only the elapsed time. Otherwise, for example, 3 gives "3
					// cells loaded." and 1 drops the plural s.
					if (count == 0)
					{
						this.statusLabel.Text = string.Format("{0}", watch.Elapsed);
					}
					else
					{
						this.statusLabel.Text = string.Format("{0} cell{1} loaded. " + "\t{2} ms"
							, count, count > 1 ? "s" : "", watch.Elapsed);
					}
					return;
					//全部元に戻す（undo Contents)
				}
				else if (e.Control && e.KeyCode == Keys.Z)
				{
					// Undo is followed by a color refresh, because the restored values may change
					// the cell states.
					MyGrid.UndoContents(this.iGrid1);
					MyGrid.SetCellColor2(this.iGrid1);

					//セルの中のテキストを全部選択する
				}
				else if (e.Control && e.KeyCode == Keys.A)
				{
					this.iGrid1.PerformAction(iGActions.SelectAllCells);

					//セルの中に削除する
				}
				else if (e.KeyCode == Keys.Delete)
				{
					// After the selected cells are cleared, each one is synchronized separately
					// from a snapshot list, then the whole grid is saved and recolored.
					MyGrid.Delete(this.iGrid1);
					this.iGrid1.SelectedCells.Cast<iGCell>().ToList().ForEach(x => MyGrid.Synchronize2(x));
					MyGrid.SaveContents(this.iGrid1);
					MyGrid.SetCellColor2(this.iGrid1);

					//選ばれた部品はキャンセルする
				}
				else if (e.KeyCode == Keys.Escape)
				{
					// Escape only clears the selection. Values are not touched.
					this.iGrid1.PerformAction(iGActions.DeselectAllCells);
				}
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
			//テキストに置き換える
			this.statusLabel.Text = watch.Elapsed.ToString(@"hh\:mm\:ss\.fff");
		}

		//行表示のフィルタリング
		public void SetRowVisibility()
		{
			// Sorting by MG.Index first puts rows back in index order. Both views rely on this:
			// the tree for parent and child order, the list for choosing the first row of each
			// path. The finally block runs even after the early return.
			this.iGrid1.BeginUpdate();
			try
			{
				this.iGrid1.SortObject.Clear();
				this.iGrid1.SortObject.Add(MG.Index, iGSortOrder.Ascending);
				this.iGrid1.Sort();

				// Index 0 of cbView is Tree and index 1 is List.
				bool showTree = this.cbView.SelectedIndex == 0;//Tree
				bool showExternal = this.chkExternal.Checked;
				bool showVirtual = this.chkVirtual.Checked;
				bool onlyTop = this.chkOnlyTop.Checked;
				if (showTree)
				{
					this.iGrid1.TreeCol = this.iGrid1.Cols[MC.Component];
					this.iGrid1.TreeLines.Visible = true;

					this.iGrid1.Cols[MG.Type1].Visible = true;
					this.iGrid1.Cols[MC.Icon].Visible = true;
					this.iGrid1.Cols[MC.Level].Visible = true;

					this.iGrid1.Header.BackColor = SystemColors.Window;
					this.iGrid1.RowHeader.BackColor = SystemColors.Window;
					foreach (iGRow row in this.iGrid1.Rows)
					{
						// The list view flattens the levels; the tree takes them back from the Level
						// column.
						row.Level = (int)row.Cells[MC.Level].Value;
						// A row counts as external only when its Component icon has index 1. Every
						// other row follows the Parts checkbox instead of the Assy checkbox.
						bool external = row.Cells[MC.Component].ImageIndex == 1;
						bool readOnly = row.CellStyle.ReadOnly == iGBool.True;
						bool isShow = external ? showExternal : showVirtual;
						// With "Fixed only" checked, only read-only rows stay visible. For
						// example, an external row that is not read-only is hidden even when Assy
						// is checked.
						if (onlyTop && (!readOnly))
						{
							isShow = false;
						}
						row.Visible = isShow;
						// Only external rows get a tree button, and only while Assy is shown. With
						// Assy unchecked no row can be expanded.
						if (showExternal)
						{
							row.TreeButton = external ? iGTreeButtonState.Visible : iGTreeButtonState.Absent;
						}
						else
						{
							row.TreeButton = iGTreeButtonState.Absent;
						}
					}
					// Returning here still runs the finally block, so the count label is refreshed
					// in both views.
					return;
				}

				// The list view flattens the tree, hides the type, icon and level columns, and
				// switches the header to a cyan tint.
				this.iGrid1.TreeLines.Visible = false;
				this.iGrid1.Cols[MG.Type1].Visible = false;
				this.iGrid1.Cols[MC.Icon].Visible = false;
				this.iGrid1.Cols[MG.Name].Visible = true;
				this.iGrid1.Cols[MC.Level].Visible = false;

				this.iGrid1.Header.BackColor = Color.LightCyan;
				this.iGrid1.RowHeader.BackColor = Color.LightCyan;

				// Keeps the index of the first row for each distinct Path text, using the index
				// order set above. Example: rows 0, 3 and 7 share one file, so only row 0 can be
				// shown and each file appears once.
				HashSet<int> firstRows = this.iGrid1.Rows
					.Cast<iGRow>()
					.GroupBy(x => x.Cells[MG.Path].Text)
					.Select(x => x.First().Index)
					.ToHashSet();
				foreach (iGRow row in this.iGrid1.Rows)
				{
					row.Level = 0;
					row.TreeButton = iGTreeButtonState.NotSet;
					if (firstRows.Contains(row.Index))
					{
						bool external = row.Cells[MC.Component].ImageIndex == 1;
						bool readOnly = row.CellStyle.ReadOnly == iGBool.True;
						bool isShow = external ? showExternal : showVirtual;
						if (onlyTop && (!readOnly))
						{
							isShow = false;
						}
						row.Visible = isShow;
					}
					else
					{
						row.Visible = false;
					}
				}
			}
			finally
			{
				// Visible rows are counted after EndUpdate. The #,0 format groups thousands, so
				// 1234 is shown as 1,234.
				this.iGrid1.EndUpdate();
				int rows = this.iGrid1.Rows.Cast<iGRow>().Count(x => x.Visible);
				this.countLabel.Text = string.Format("{0:#,0}件", rows);
			}
		}

		#region イベントハンドラ

		/// <summary>
		/// Progress messages from MyCad and MyGrid. Invalidate and Update repaint the status strip
		/// at once, because the UI thread stays busy until the long operation ends.
		/// </summary>
		private void myEvent_WriteEvent(object sender, MyEventArgs e)
		{
			this.statusLabel.Text = e.Message;
			this.statusStrip1.Invalidate(true);
			this.statusStrip1.Update();
		}

		/// <summary>
		/// Needs an active document. Filters are reset to their defaults before Rows.Clear, so any
		/// change handler they raise, including the rule change handler, still works on the rows
		/// from the previous load.
		/// </summary>
		private void btnLoad_Click(object sender, EventArgs e)
		{
			if (MyAddin.Application.ActiveDocument == null) { return; }

			this.cbView.SelectedIndex = 0;
			this.cbRule.SelectedIndex = 0;
			this.chkExternal.Checked = true;
			this.chkVirtual.Checked = true;
			this.chkOnlyTop.Checked = false;
			this.chkConst.Checked = false;
			this.iGrid1.Rows.Clear();
			this.Cursor = Cursors.WaitCursor;
			MyCad.ProcessFinished += myEvent_WriteEvent;
			//中断時にインベンターの設定を元に戻すための一時保管
			bool saveOption = MyAddin.Application.SaveOptions.PromptSaveForMigration;
			bool silentOption = MyAddin.Application.SilentOperation;
			bool updateOption = MyAddin.Application.ScreenUpdating;
			bool userInteractionDisabled = MyAddin.Application.UserInterfaceManager.UserInteractionDisabled;
			bool mruOption = MyAddin.Application.MRUEnabled;
			//save preferences and disable options
			MyAddin.Application.SaveOptions.PromptSaveForMigration = false;
			MyAddin.Application.SilentOperation = true;
			MyAddin.Application.ScreenUpdating = false;
			MyAddin.Application.UserInterfaceManager.UserInteractionDisabled = true;
			MyAddin.Application.MRUEnabled = false;

			Stopwatch watch = new Stopwatch();
			watch.Start();
			try
			{
				// The current layout is saved before ShowComponents2 rebuilds the grid, and
				// SetRowVisibility then applies the filters that were reset above. The status
				// shows the load time as hh:mm:ss.
				List<MyComp> list = MyCad.GetComponents();
				MyGrid.SaveLayout(this.iGrid1);
				MyGrid.ShowComponents2(this.iGrid1, list);
				SetRowVisibility();
				this.statusLabel.Text = "読み込み時間：" + watch.Elapsed.ToString(@"hh\:mm\:ss");
			}
			finally
			{
				//Restore prompting for converting from old to new version.
				MyAddin.Application.SaveOptions.PromptSaveForMigration = saveOption;
				//Restore silent operation.
				MyAddin.Application.SilentOperation = silentOption;
				//Restore screen updating.
				MyAddin.Application.ScreenUpdating = updateOption;
				//Restore user interaction.
				MyAddin.Application.UserInterfaceManager.UserInteractionDisabled = userInteractionDisabled;
				//Restore MRU entries.
				MyAddin.Application.MRUEnabled = mruOption;
				this.Cursor = Cursors.Default;
				MyCad.ProcessFinished -= myEvent_WriteEvent;
				MyCad.ProcessFinished -= myEvent_WriteEvent;
			}
		}

		/// <summary>
		/// The license is checked again on every click, and the method needs an active document and
		/// at least one row.
		/// </summary>
		private async void btnExecute_Click(object sender, EventArgs e)
		{
			if (await MyLicense.IsValid())
			{
				if (MyAddin.Application?.ActiveDocument == null) { return; }
				if (this.iGrid1.Rows.Count == 0) { return; }

				// Missing master drawing files are listed by file name only, and the user chooses
				// whether to continue anyway.
				List<string> list = MyGrid.CheckFileExists(this.iGrid1);
				if (list.Count > 0)
				{
					StringBuilder builder = new StringBuilder("以下マスター図面ファイルが見つかりません。\r\n");
					foreach (string file in list)
					{
						builder.AppendLine(Path.GetFileName(file));
					}
					if (MessageBox.Show(builder.ToString(), "MegaPart確認",
						MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
					{
						return;
					}
				}
				string activeFile = MyAddin.Application.ActiveDocument.FullFileName;
				// The first row alone decides the target file and folder that are compared with
				// the active document.
				string targetFile = MyGrid.GetFilePath1(this.iGrid1.Rows[0]);
				string activeFolder = Path.GetDirectoryName(activeFile) ?? string.Empty;
				string targetFolder = Path.GetDirectoryName(targetFile) ?? string.Empty;
				// The folder test and the file test each need a separate Yes, followed by a final
				// general confirmation.
				if (MyUtil.Equals1(activeFolder, targetFolder))
				{
					if (MessageBox.Show("選択したフォルダ内のファイルを上書きしようとしています。"
						, "MegaPart確認"
						, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
					{
						return;
					}
				}

				if (MyUtil.Equals1(activeFile, targetFile))
				{
					if (MessageBox.Show("このフォルダはアセンブリを開いているフォルダですが、よろしいですか。"
						, "MegaPart確認"
						, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
					{
						return;
					}
				}
				string info = "メイン部品を含める、すべての部品が作成されます。";
				info += "\r\nデータ量によっては時間がかかります。";
				info += "\r\nよろしいですか。";
				if (MessageBox.Show(info, "MegaPart確認", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
				{
					return;
				}

				//ドキュメント認証を保存
				Inventor.Application app = MyAddin.Application;
				bool promptSaveForMigration = app.SaveOptions.PromptSaveForMigration;
				bool silentOperation = app.SilentOperation;
				bool screenUpdating = app.ScreenUpdating;
				bool userInteractionDisabled = app.UserInterfaceManager.UserInteractionDisabled;
				bool mruEnabled = app.MRUEnabled;
				app.SaveOptions.PromptSaveForMigration = false;
				app.SilentOperation = true;
				app.ScreenUpdating = false;
				app.UserInterfaceManager.UserInteractionDisabled = true;
				app.MRUEnabled = false;

				//イベントハンドラの設定
				MyGrid.ProcessFinished += myEvent_WriteEvent;
				Stopwatch watch = Stopwatch.StartNew();
				this.statusLabel.Text = "移管開始";
				this.statusStrip1.Update();

				this.Cursor = Cursors.WaitCursor;
				// The open-folder button stays disabled while files are being processed.
				this.btnOpenFolder.Enabled = false;
				try
				{
					//メイン処理
					MyGrid.CopyFiles(this.iGrid1);
					MyGrid.RenameVirtualParts(this.iGrid1);
					MyGrid.ReplaceParts(this.iGrid1);
					MyGrid.ReplaceDrawing(this.iGrid1);
					MyCad.Activate(MyGrid.GetTargetFile(this.iGrid1));
				}
				catch (Exception ex)
				{
					MessageBox.Show("ファイルの処理中に問題が発生しました。\r\n" + ex.Message,
						"MegaPart確認", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				finally
				{
					//ドキュメント認証の回復
					app.SaveOptions.PromptSaveForMigration = promptSaveForMigration;
					app.SilentOperation = silentOperation;
					app.ScreenUpdating = screenUpdating;
					app.UserInterfaceManager.UserInteractionDisabled = userInteractionDisabled;
					app.MRUEnabled = mruEnabled;
					//イベントハンドラの削除／
					MyGrid.ProcessFinished -= myEvent_WriteEvent;
					this.btnOpenFolder.Enabled = true;
					this.Cursor = Cursors.Default;
					// The active view is redrawn after screen updating has been restored.
					app.ActiveView.Update();
				}
				// Elapsed time for the whole batch. It goes to the status bar and is shown in a
				// message box.
				string info2 = string.Format("終了時間：{0}", watch.Elapsed);
				this.statusLabel.Text = info2;
				this.statusStrip1.Update();
				//メッセージボックス
				MessageBox.Show(info2, "MegaPart確認", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void btnSelectFolder_Click(object sender, EventArgs e)
		{
			//free to select
			string folder = MyRegistry.GetValue(MY.SaveFolder);
			// The dialog starts at the last saved folder. An empty result means the user
			// cancelled.
			folder = MyUtil.SelectFolder(folder);
			if (folder.Length == 0)
			{
				return;
			}

			//check folder with grid
			string safeParentFolder = MyGrid.GetSafeCommonParent(this.iGrid1);
			// Choosing the folder that the rows already share as their common parent changes
			// nothing and is not stored.
			if (MyUtil.Equals1(folder, safeParentFolder))
			{
				return;
			}

			MyRegistry.SetValue(MY.SaveFolder, folder);
			RenameMainFolder(folder);
		}

		/// <summary>
		/// Opens the saved output folder through the shell. A folder that does not exist, or a
		/// shell error, only produces a message.
		/// </summary>
		private void btnOpenFolder_Click(object sender, EventArgs e)
		{
			string folder = MyRegistry.GetValue(MY.SaveFolder);
			if (Directory.Exists(folder))
			{
				try
				{
					Process.Start(new ProcessStartInfo { FileName = folder, UseShellExecute = true });
				}
				catch (Exception exc)
				{
					MessageBox.Show("保管フォルダを開くことできない場合があります。"
						+ "\r\n'" + exc.Message + "\r\nフォルダをご手動で開いてください。");
				}
			}
			else
			{
				MessageBox.Show("フォルダ\'" + folder + "\'は存在しません。");
			}
		}

		/// <summary>
		/// Each of the three filter checkboxes rebuilds row visibility from scratch.
		/// </summary>
		private void chkExternal_CheckedChanged(object sender, EventArgs e)
		{
			SetRowVisibility();
		}

		private void chkVirtual_CheckedChanged(object sender, EventArgs e)
		{
			SetRowVisibility();
		}

		private void chkOnlyTop_CheckedChanged(object sender, EventArgs e)
		{
			SetRowVisibility();
		}

		private void chkConst_CheckedChanged(object sender, EventArgs e)
		{
			// Sets Use on every row whose component is const to this checkbox's state and then
			// refreshes colors. No Synchronize2 or SaveContents call is made here.
			CheckBox checkBox = sender as CheckBox;
			this.iGrid1.BeginUpdate();
			try
			{
				foreach (iGRow row in this.iGrid1.Rows)	//constタイを変更する
				{
					// The Component cell's Value holds the MyComp object itself, not just its
					// name.
					if ((row.Cells[MC.Component].Value as MyComp).IsConst)
					{
						row.Cells[MG.Use].Value = checkBox.Checked;
					}
				}
				MyGrid.SetCellColor2(this.iGrid1);
			}
			finally
			{
				this.iGrid1.EndUpdate();
			}
		}

		/// <summary>
		/// Toggling Picture shows or hides the thumbnail of the current row straight away.
		/// </summary>
		private void chkPicture_CheckedChanged(object sender, EventArgs e)
		{
			MyTool.ShowThumbnail(this.iGrid1.CurRow, this.chkPicture.Checked);
			this.Focus();
		}

		private void cbView_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetRowVisibility();
		}

		private void cbSide_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Folder remapping on a rule change is done by cbRule_ApplySaveFolder, which Form2_Load
		/// attaches.
		/// </summary>
		private void cbRule_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		//出力ファイル名の変更
		private void RenameMainFolder(string newValue)
		{
			//前方一致でないと、すべてを置き換える方法を補助する
			string parentFolder = MyGrid.GetSafeCommonParent(this.iGrid1);
			// The common parent of the row paths is the prefix being replaced. When it is empty,
			// nothing is changed.
			if (parentFolder.Length == 0)
			{
				return;
			}

			//サブフォルダ、繰り返し
			if (this.cbRule.SelectedIndex == 0)
			{
				this.iGrid1.BeginUpdate();
				try
				{
					foreach (iGRow row in this.iGrid1.Rows)
					{
						// Read-only rows keep their MG.Path1 value in both rules.
						if (row.CellStyle.ReadOnly != iGBool.True)   //固定部品は出力しない
						{
							string dirPath = row.Cells[MG.Path].Text;
							// MG.Path1 receives a folder, not a file. For C:\A\sub\p.ipt, the path
							// passed to MyUtil.RenameFolder is C:\A\sub, together with the common
							// parent and the new folder.
							dirPath = Path.GetDirectoryName(dirPath);									//保存先
							row.Cells[MG.Path1].Value = MyUtil.RenameFolder(dirPath, parentFolder, newValue);	//置換後
						}
					}
				}
				finally
				{
					this.iGrid1.EndUpdate();
					MyGrid.SetCellColor2(this.iGrid1);
					MyGrid.SaveContents(this.iGrid1);
				}
			}
			else
			{
				//同じフォルダに繰り返し
				this.iGrid1.BeginUpdate();
				try
				{
					foreach (iGRow row in this.iGrid1.Rows)
					{
						if (row.CellStyle.ReadOnly != iGBool.True)   //固定部品は出力しない
						{
							// With the same-folder rule, every editable row gets the chosen folder
							// as it is, so subfolders are dropped.
							row.Cells[MG.Path1].Value = newValue;
						}
					}
				}
				finally
				{
					// Colors and saved contents are refreshed after EndUpdate, also when the loop
					// throws.
					this.iGrid1.EndUpdate();
					MyGrid.SetCellColor2(this.iGrid1);
					MyGrid.SaveContents(this.iGrid1);
				}
			}
		}

		private void cbRule_ApplySaveFolder(object sender, EventArgs e)
		{
			// Needs a saved folder that still exists. Otherwise only a message is shown and no row
			// changes.
			string folder = MyRegistry.GetValue(MY.SaveFolder);
			if (folder.Length == 0 || (!Directory.Exists(folder)))
			{
				MessageBox.Show("フォルダを指定してください。");
				return;
			}
			RenameMainFolder(folder);
		}

		//Set toggle state
		private void tsBtnSort_Click(object sender, EventArgs e)
		{
			// Cycles Checked, then Indeterminate, then Unchecked, and back to Checked. The sort
			// for each state matches Col_ColHdrDoubleClick.
			switch (tsBtnSort.CheckState)
			{
				case CheckState.Checked:
					tsBtnSort.CheckState = CheckState.Indeterminate;
					break;
				case CheckState.Indeterminate:
					tsBtnSort.CheckState = CheckState.Unchecked;
					break;
				case CheckState.Unchecked:
					tsBtnSort.CheckState = CheckState.Checked;
					break;
			}

			this.iGrid1.BeginUpdate();
			try
			{
				this.iGrid1.SortObject.Clear();
				if (this.tsBtnSort.CheckState == CheckState.Unchecked)
				{
					this.iGrid1.SortObject.Add(MC.Component, iGSortOrder.Descending);
				}
				else if (this.tsBtnSort.CheckState == CheckState.Checked)
				{
					this.iGrid1.SortObject.Add(MC.Component, iGSortOrder.Ascending);
				}
				else if (this.tsBtnSort.CheckState == CheckState.Indeterminate)
				{
					this.iGrid1.SortObject.Add(MG.Index, iGSortOrder.Ascending);
				}
				this.iGrid1.Sort();
			}
			finally
			{
				this.iGrid1.EndUpdate();
			}

			//まとめのファイル名
			this.iGrid1.BeginUpdate();
			try
			{
				// Rows are grouped by Path after the sort, so the indices written below are the
				// new row positions.
				List<IGrouping<string, iGRow>> list = this.iGrid1.Rows.Cast<iGRow>().GroupBy(x => x.Cells[MG.Path].Text).ToList();
				//同じノードの行をまとめて処理
				for (int j = 0; j < list.Count; j++)
				{
					//選択した行のインデックスを連結
					string text = list[j].Select(x => x.Index.ToString()).Aggregate((x, y) => x + ":" + y);//"00:01:02"
					//まとめて登録(同じノードの行)
					foreach (iGRow row in list[j])
					{
						// Every row of a group gets the same colon-joined list of the group's
						// indices. For example, rows 2, 5 and 9 on one file each receive "2:5:9".
						row.Cells[MG.Clons].Value = text;
					}
				}
			}
			finally
			{
				this.iGrid1.EndUpdate();
			}
		}

		//クリップボードのアクションによるPV
		private void tsBtnCopy_Click(object sender, EventArgs e)
		{
			// Same copy as Ctrl+C in GridKeyDown.
			MyGrid.CopyToClipboard(this.iGrid1, this.statusLabel);
		}

		/// <summary>
		/// Same paste, save, recolor and status sequence as Ctrl+V in GridKeyDown.
		/// </summary>
		private void tsBtnPaste_Click(object sender, EventArgs e)
		{
			//グリッドの初期化
			Stopwatch watch = new Stopwatch();
			watch.Start();

			//clipboardからリロードグリッド
			int count = MyGrid.PasteFromClipboard(this.iGrid1, this.Name);
			MyGrid.SaveContents(this.iGrid1);
			MyGrid.SetCellColor2(this.iGrid1);
			if (count == 0)
			{
				this.statusLabel.Text = string.Format("{0}", watch.Elapsed);
			}
			else
			{
				this.statusLabel.Text = string.Format("{0} cell{1} loaded. " + "\t{2} ms"
					, count, count > 1 ? "s" : "", watch.Elapsed);
			}
		}

		//アンドゥ操作によるPV
		private void tsBtnUndo_Click(object sender, EventArgs e)
		{
			//経過タイマー
			Stopwatch watch = new Stopwatch();
			// Same undo as Ctrl+Z in GridKeyDown, with the elapsed time shown afterwards.
			watch.Start();
			//アンドゥ（Undo）の手続き
			MyGrid.UndoContents(this.iGrid1);
			MyGrid.SetCellColor2(this.iGrid1);
			this.statusLabel.Text = string.Format("戻す。Elapsed={0}", watch.Elapsed);
		}

		private void tsBtnFind_Click(object sender, EventArgs e)
		{
			// ForeColor turns WindowText only in ClearTextBoxHandler, so the gray placeholder text
			// is rejected as empty input.
			if (this.tsTxtFind.ForeColor != SystemColors.WindowText)
			{
				MessageBox.Show("検索内容を記入してください。", "MegaPart情報", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			string findText = this.tsTxtFind.Text;
			if (findText.Length == 0)
			{
				MessageBox.Show("検索内容を記入してください。", "MegaPart情報", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			// Matching ignores case because both sides are upper-cased. A leading or trailing * is
			// stripped, and each strip is checked for leaving nothing, so "*" alone is refused.
			string pattern = findText.ToUpper();
			//for mechanism exclusively *xxx*
			if (findText.StartsWith("*")) { pattern = pattern.Substring(1); }
			if (pattern.Length == 0)
			{
				MessageBox.Show("検索内容を記入してください。", "MegaPart情報", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (findText.EndsWith("*")) { pattern = pattern.Substring(0, pattern.Length - 1); }
			if (pattern.Length == 0)
			{
				MessageBox.Show("検索内容を記入してください。", "MegaPart情報", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			// The current cell must be in a column that is not read-only. Cells that are already
			// selected are not checked one by one.
			if (this.iGrid1.CurCell == null || this.iGrid1.CurCell.Col.CellStyle.ReadOnly == iGBool.True)
			{
				MessageBox.Show("置換（変更）が可能の列またはセルを指定してください。\r\n　固定列、計算値列への変更はできません", "MegaPart情報", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			if (this.iGrid1.SelectedCells.Count == 0)
			{
				MessageBox.Show("列またはセルを指定してください。", "MegaPart情報", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			this.iGrid1.BeginUpdate();
			try
			{
				// A single selected cell widens the search to the whole column of the current
				// cell.
				if (this.iGrid1.SelectedCells.Count == 1)
				{
					foreach (iGCell cell in this.iGrid1.CurCell.Col.Cells)
					{
						cell.Selected = true;
					}
				}
				//选择框的查找字符串
				foreach (iGCell cell in this.iGrid1.SelectedCells.Cast<iGCell>().ToList())
				{
					// "*BOLT" keeps cells ending in BOLT, "BOLT*" keeps cells starting with it,
					// and "BOLT" or "*BOLT*" keeps cells that contain it. Cells that do not match
					// are deselected.
					string text = cell.Text.ToUpper();
					if (findText.StartsWith("*") && (!findText.EndsWith("*")))
					{
						cell.Selected = text.EndsWith(pattern);
					}
					else if ((!findText.StartsWith("*")) && findText.EndsWith("*"))
					{
						cell.Selected = text.StartsWith(pattern);
					}
					else
					{
						cell.Selected = text.Contains(pattern);
					}
				}
				// The first match becomes the current cell, where Replace starts.
				if (this.iGrid1.SelectedCells.Count > 0)
				{
					this.iGrid1.CurCell = this.iGrid1.SelectedCells[0];
				}
			}
			finally
			{
				this.iGrid1.EndUpdate();
			}

			// The status reports several matches, exactly one match, or none.
			int selectCount = this.iGrid1.SelectedCells.Count;
			if (selectCount > 1)
			{
				this.statusLabel.Text = string.Format("{0}件一致したデータがあります。\r\n\r\n検索文字を入力して検索ボタンで置換できます。", selectCount);
				return;
			}
			if (selectCount == 1)
			{
				this.statusLabel.Text = "検索文字を置き換えてください。";
			}
			else
			{
				this.statusLabel.Text = "データがない";
			}
		}

		private void tsBtnReplace_Click(object sender, EventArgs e)
		{
			// Does nothing until the find box has been entered and there is a current or selected
			// cell. Without a current cell, the first selected cell becomes current.
			if (this.tsTxtFind.ForeColor != SystemColors.WindowText)
			{
				return;
			}
			if (this.iGrid1.CurCell == null && this.iGrid1.SelectedCells.Count == 0)
			{
				return;
			}
			if (this.iGrid1.CurCell == null && this.iGrid1.SelectedCells.Count > 0)
			{
				this.iGrid1.CurCell = this.iGrid1.SelectedCells[0];
			}

			//値の検出
			string findText = this.tsTxtFind.Text;
			// Text made only of asterisks leaves nothing to search for.
			if (findText.Replace("*", "").Length == 0)
			{
				return;
			}
			string value = "";
			this.iGrid1.BeginUpdate();
			//検索する部分を置き換える
			try
			{
				//文字列置換
				value = MyGrid.Replace(this.iGrid1.CurCell, findText, tsTxtReplace.Text);
				//値が空またはnullかどうかを確認します
				if (value.Length == 0)
				{
					//モジュールの名前で形状を確認する
					Form form = this.iGrid1.FindForm();
					string formName = form != null ? form.Name : string.Empty;
					//置換後の名前を書き込む
					if (formName.EndsWith("Excel1"))
					{
						MyGrid.Synchronize1(this.iGrid1.CurCell, false);
					}
					else if (formName.EndsWith("Excel2"))
					{
						MyGrid.Synchronize2(this.iGrid1.CurCell);
					}
				}
				//次のセルにカーソルを移動する
				MyGrid.MoveToNextSelectedCell(this.iGrid1);
			}
			finally
			{
				this.iGrid1.EndUpdate();
				//文字列置換の場合に限り、ファイルに書き出し
				if (value.Length == 0)
				{
					// Contents are saved only after a successful replacement.
					MyGrid.SaveContents(this.iGrid1);
				}
			}

			//終了メッセージ
			if (value.Length == 0)
			{
				this.statusLabel.Text = "置換完了";
			}
			else
			{
				MessageBox.Show(value, "MegaPart情報", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				this.statusLabel.Text = value;
			}
		}

		//置換
		private void tsBtnSkip_Click(object sender, EventArgs e)
		{
			// Moves on without replacing. A null current cell means the selection is used up, and
			// the status asks the user to start again.
			MyGrid.MoveToNextSelectedCell(this.iGrid1);
			this.statusLabel.Text = this.iGrid1.CurCell == null ? "▶ボタンを押して初期化してください。" : "置き換えないでスルーする。";
		}

		//リスト置き換えの実行
		private void tsBtnReplaceAll_Click(object sender, EventArgs e)
		{
			if (this.tsTxtFind.ForeColor != SystemColors.WindowText)
			{
				return;
			}
			// Needs a touched find box and a current cell. Each selected cell counts as done when
			// MyGrid.Replace returns an empty string, with the find text passed on asterisks
			// included.
			if (this.iGrid1.CurCell == null)
			{
				return;
			}

			//一致する置き換え処理
			string result = MyGrid.ProcessSelectedCells(this.iGrid1, x => MyGrid.Replace(x, tsTxtFind.Text, tsTxtReplace.Text).Length == 0
				, "操作が完了しました。", "操作が中断しました。", this.statusLabel);
			this.statusLabel.Text = result;
		}

		//前方に置換（加长功能）
		private void tsBtnPrefix_Click(object sender, EventArgs e)
		{
			// Only string columns are changed, and the lambda reports false for any other column.
			// For example, affix "A-" turns "123" into "A-123".
			if (this.iGrid1.SelectedCells.Count == 0)
			{
				return;
			}
			string result = MyGrid.ProcessSelectedCells(this.iGrid1, x =>
			{
				if (x.Col.CellStyle.ValueType == typeof(string))
				{
					x.Value = tsTxtAffix.Text + x.Text;
					return true;
				}
				return false;
			}, "操作が完了しました。", "操作が中断しました。", this.statusLabel);
			this.statusLabel.Text = result;
		}

		//さらに置換（加长功能）
		private void tsBtnSuffix_Click(object sender, EventArgs e)
		{
			// Works like the prefix action but appends: affix "-R" turns "123" into "123-R".
			if (this.iGrid1.SelectedCells.Count == 0)
			{
				return;
			}
			string result = MyGrid.ProcessSelectedCells(this.iGrid1, x =>
			{
				if (x.Col.CellStyle.ValueType == typeof(string))
				{
					x.Value = x.Text + tsTxtAffix.Text;
					return true;
				}
				return false;
			}, "操作が完了しました。", "操作が中断しました。", this.statusLabel);
			this.statusLabel.Text = result;
		}

		//イベント処理
		private void ClearTextBoxHandler(object sender, EventArgs e)
		{
			//TextBoxをクリアし、テキストの色をWindowTextにする
			if (sender is ToolStripTextBox textBox)
			{
				// Runs every time the box gains focus, so any earlier text is cleared. The
				// WindowText color marks the box as filled in by the user, which find and replace
				// check.
				textBox.Text = "";
				textBox.ForeColor = SystemColors.WindowText;
			}
		}

		private void tsmiSelectInvalid_Click(object sender, EventArgs e)
		{
			// Selected rows get Use turned off when const and on otherwise. Each row is
			// synchronized, and colors refresh even when no row is selected.
			List<iGRow> rows = MyGrid.GetSelectedRows(this.iGrid1);
			if (rows.Count > 0)
			{
				this.iGrid1.BeginUpdate();
				try
				{
					foreach (var row in rows)
					{
						if ((bool)row.Cells[MG.IsConst].Value)
						{
							row.Cells[MG.Use].Value = false;
						}
						else
						{
							row.Cells[MG.Use].Value = true;
						}
						MyGrid.Synchronize2(row.Cells[MG.Use]);
					}
				}
				finally
				{
					this.iGrid1.EndUpdate();
				}
			}
			MyGrid.SetCellColor2(this.iGrid1);
		}

		private void tsmiSelectNone_Click(object sender, EventArgs e)
		{
			// Turns off Use for every selected row and synchronizes each one.
			List<iGRow> rows = MyGrid.GetSelectedRows(this.iGrid1);
			if (rows.Count > 0)
			{
				this.iGrid1.BeginUpdate();
				try
				{
					foreach (var row in rows)
					{
						row.Cells[MG.Use].Value = false;
						MyGrid.Synchronize2(row.Cells[MG.Use]);
					}
				}
				finally
				{
					this.iGrid1.EndUpdate();
				}
			}
			MyGrid.SetCellColor2(this.iGrid1);
		}

		private void tsmiSelectRelated_Click(object sender, EventArgs e)
		{
			if (this.iGrid1.CurCell == null)
			{
				return;
			}

			// Adds every row sharing the current row's Path to the selection, all cells included.
			// The count always includes the current row, and existing selections stay.
			string path = this.iGrid1.CurCell.Row.Cells[MG.Path].Text;
			var list = this.iGrid1.Rows.Cast<iGRow>().Where(x => x.Cells[MG.Path].Text == path).ToList();
			this.statusLabel.Text = "選択数 : " + list.Count;
			if (list.Count == 0)
			{
				return;
			}

			foreach (var row in list)
			{
				foreach (iGCell cell in row.Cells)
				{
					cell.Selected = true;
				}
			}
		}

		//キャンセルする
		private void tsmiRename_Click(object sender, EventArgs e)
		{
			// Needs a current cell. The selection is then narrowed to the Component cell of the
			// current row.
			if (this.iGrid1.CurCell == null)
			{
				MessageBox.Show("キャンセルするファイル情報が指定されていません。\r\nリスト番号（行ヘッダー）をクリックしてください。",
					"MegaPart情報", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			this.iGrid1.PerformAction(iGActions.DeselectAllCells);
			this.iGrid1.CurCell = this.iGrid1.Rows[this.iGrid1.CurRow.Index].Cells[MC.Component];
			this.iGrid1.CurCell.Selected = true;

			Form7 dialog = Form7.GetInstance();
			// Both dialog boxes start with the old name, and the Tag carries the full path.
			// Cancelling or keeping the name stops before anything is renamed.
			dialog.textBox1.Text = dialog.textBox2.Text = this.iGrid1.CurCell.Text;
			dialog.textBox1.Tag = this.iGrid1.CurRow.Cells[MG.Path].Text;
			if (dialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			if (MyUtil.Equals1(dialog.textBox1.Text, dialog.textBox2.Text))
			{
				MessageBox.Show("前後のファイル名が同じ、操作を中断します", "MegaPart確認", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}

			Stopwatch watch = Stopwatch.StartNew();
			this.Cursor = Cursors.WaitCursor;
			this.statusLabel.Text = "置換開始" + dialog.textBox1.Text + "⇒" + dialog.textBox2.Text;
			statusStrip1.Update();
			var path = this.iGrid1.CurRow.Cells[MG.Path].Text;
			string newFileFullPath;
			if (path.Contains(MC.Pilcrow))
			{
				// A virtual part's path is the assembly path, MC.Pilcrow and the part name; the
				// trimmed new name takes the place of the part name.
				newFileFullPath = path.Substring(0, path.IndexOf(MC.Pilcrow) + 1) + dialog.textBox2.Text.Trim();
			}
			else
			{
				// A file keeps its folder and extension and takes the trimmed new name. For
				// example, C:\W\bracket.ipt with "plate " becomes C:\W\plate.ipt.
				newFileFullPath = Path.Combine(
					Path.GetDirectoryName(path) ?? string.Empty,
					dialog.textBox2.Text.Trim() + Path.GetExtension(path));
			}

			try
			{
				var doc = MyCad.RenameComponent(path, newFileFullPath);
				// The grid shows the new name and path even when no document is returned. In that
				// case the method returns quietly, with no deletion and no finish message.
				this.iGrid1.CurCell.Value = newFileFullPath.Contains(MC.Pilcrow) ?
					newFileFullPath.Substring(newFileFullPath.IndexOf(MC.Pilcrow) + 1)
					: Path.GetFileNameWithoutExtension(newFileFullPath);
				this.iGrid1.CurRow.Cells[MG.Path].Value = newFileFullPath;

				if (doc == null)
				{
					return;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("操作できない原因:" + ex.Message, "MegaPart確認", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}

			//テキストファイル削除（オプション）
			if (dialog.checkBox1.Checked)
			{
				// With the dialog's checkbox set, the old path and its .txt and .csv siblings are
				// deleted when present, such as bracket.txt and bracket.csv. Failures are ignored.
				foreach (string file in new string[] { path, Path.ChangeExtension(path, ".txt"), Path.ChangeExtension(path, ".csv") })
				{
					if (File.Exists(file))
					{
						try { File.Delete(file); } catch { }
					}
				}
			}
			string text = string.Format("完了 - 演算時間：{0}", watch.Elapsed);
			this.statusLabel.Text = text;
			statusStrip1.Update();
			MessageBox.Show(text, "MegaPart情報", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		//ファイル操作
		private void tsmiOpenDocument_Click(object sender, EventArgs e)
		{
			// Opens the document at the current row's Path. Without a current cell, nothing
			// happens.
			if (this.iGrid1.CurCell == null) { return; }
			string path = this.iGrid1.CurCell.Row.Cells[MG.Path].Text;
			MyCad.OpenDocument(path, true);
		}

		private void tsmiCloseDocument_Click(object sender, EventArgs e)
		{
			// Closes the document at the current row's Path.
			if (this.iGrid1.CurCell == null) { return; }
			string path = this.iGrid1.CurCell.Row.Cells[MG.Path].Text;
			MyCad.CloseDocument(path);
		}

		private void tsmiOpenDrawing_Click(object sender, EventArgs e)
		{
			if (this.iGrid1.CurCell == null) { return; }
			string path = this.iGrid1.CurCell.Row.Cells[MG.Path].Text;
			// A null result from OpenDrawing produces a message instead of opening a drawing.
			if (MyCad.OpenDrawing(path, true) == null)
			{
				MessageBox.Show("部品表を含まない図面ファイルです。");
			}
		}

		private void tsmiCloseDrawing_Click(object sender, EventArgs e)
		{
			// Closes the drawing that belongs to the current row's Path.
			if (this.iGrid1.CurCell == null) { return; }
			string path = this.iGrid1.CurCell.Row.Cells[MG.Path].Text;
			MyCad.CloseDrawing(path);
		}

		#endregion イベントハンドラ

		#endregion
	}
}
