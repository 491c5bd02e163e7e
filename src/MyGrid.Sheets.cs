/*
 * Loads a list of MySheet objects into an iGrid, either as a flat list where the user ticks sheets
 * and types new values (ShowSheets) or as a read-only tree (ShowSheetTree). Both show methods
 * build a DataTable with MyUtil.GetDataTable1, refill the grid between SaveLayout and ReadLayout,
 * hide every column and then show a fixed set in a fixed order. They also map Icon1 text to a Type
 * icon, give each row its own Border1 and Title1 style, and end by calling their colour pass. The
 * colour passes shade rows in bands that switch each time Path changes, then lock and grey every
 * unticked row. They set ForeColor on the per-row styles, so they rely on a show method having
 * created those styles first.
 */
using TenTec.Windows.iGridLib;
using System.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace MegaPart
{
    public static partial class MyGrid
    {

        /// <summary>
        /// Runs all setup inside BeginUpdate and EndUpdate, so the grid repaints once at the end.
        /// Any exception stops the setup at that point and its message is shown in a box; the
        /// finally block still calls EndUpdate, so the grid is never left frozen.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowSheets(this iGrid iGrid1, List<MySheet> pages)
        {
            iGrid1.BeginUpdate();
            try
            {
                // Each call rebuilds the grid from the full list passed in, so rows from an
                // earlier call do not carry over.
                var tbl = MyUtil.GetDataTable1(pages);

                // The layout is saved before FillWithData rebuilds the columns and read back after
                // it. Every column setting below runs after ReadLayout, so for those properties
                // these values win over whatever was restored.
                SaveLayout(iGrid1);
                iGrid1.FillWithData(tbl);
                ReadLayout(iGrid1);

                // Hiding every column first means any table column not named below stays out of
                // sight. Icon1 is one of these, and its text is still read further down.
                foreach (iGCol col in iGrid1.Cols)
                {
                    col.Visible = false;
                    col.CellStyle.ReadOnly = iGBool.True;
                }


                iGrid1.TreeCol = iGrid1.Cols["FileName"];
                iGrid1.Cols["Checked"].Visible = true;
                iGrid1.Cols["Index"].Visible = true;
                iGrid1.Cols["FileName"].Visible = true;
                iGrid1.Cols["Type"].Visible = true;
                iGrid1.Cols["Name"].Visible = true;
                iGrid1.Cols["Title"].Visible = true;
                iGrid1.Cols["Border"].Visible = true;
                iGrid1.Cols["Size"].Visible = true;
                iGrid1.Cols["Orientation"].Visible = true;
                iGrid1.Cols["Title1"].Visible = true;
                iGrid1.Cols["Path1"].Visible = true;
                iGrid1.Cols["Border1"].Visible = true;
                iGrid1.Cols["Path"].Visible = true;

                // Only the tick box and the two new-value columns accept edits. Per row,
                // SetSheetCellColor locks them again for unticked sheets.
                iGrid1.Cols["Checked"].CellStyle.ReadOnly = iGBool.False;
                iGrid1.Cols["Border1"].CellStyle.ReadOnly = iGBool.False;
                iGrid1.Cols["Title1"].CellStyle.ReadOnly = iGBool.False;

                iGrid1.Cols["Border1"].CellStyle.ForeColor = Color.Blue;
                iGrid1.Cols["Title1"].CellStyle.ForeColor = Color.Blue;
                iGrid1.Cols["Border1"].ColHdrStyle.ForeColor = Color.Blue;
                iGrid1.Cols["Title1"].ColHdrStyle.ForeColor = Color.Blue;

                // Fixes the display position of each visible column, from 0 for the tick box to 12
                // for Path.
                iGrid1.Cols["Checked"].Order = 0;
                iGrid1.Cols["Index"].Order = 1;
                iGrid1.Cols["FileName"].Order = 2;
                iGrid1.Cols["Type"].Order = 3;
                iGrid1.Cols["Name"].Order = 4;
                iGrid1.Cols["Title"].Order = 5;
                iGrid1.Cols["Border"].Order = 6;
                iGrid1.Cols["Size"].Order = 7;
                iGrid1.Cols["Orientation"].Order = 8;
                iGrid1.Cols["Title1"].Order = 9;
                iGrid1.Cols["Path1"].Order = 10;
                iGrid1.Cols["Border1"].Order = 11;
                iGrid1.Cols["Path"].Order = 12;

                // Pins the tick box, tree and icon columns so the user cannot drag them out of
                // place.
                iGrid1.Cols["Checked"].AllowMoving = false;
                iGrid1.Cols["FileName"].AllowMoving = false;
                iGrid1.Cols["Type"].AllowMoving = false;

                // Turns the tick column into a narrow 22-pixel box with no caption and a tri-state
                // header image. SingleClickEdit lets one click toggle a cell.
                if (iGrid1.Cols.KeyExists("Checked"))
                {
                    iGrid1.Cols["Checked"].Width = 22;
                    iGrid1.Cols["Checked"].Text = "";
                    iGrid1.Cols["Checked"].AllowSizing = false;
                    iGrid1.Cols["Checked"].CellStyle.ReadOnly = iGBool.False;
                    iGrid1.Cols["Checked"].CellStyle.ImageAlign = iGContentAlignment.MiddleCenter;
                    iGrid1.Cols["Checked"].CellStyle.SingleClickEdit = iGBool.True;
                    iGrid1.Cols["Checked"].ColHdrStyle.ImageAlign = iGContentAlignment.MiddleRight;
                    iGrid1.Cols["Checked"].ColHdrStyle.Flags = iGColHdrFlags.TriState;
                    iGrid1.Cols["Checked"].ImageIndex = 6;
                }

                // The Type column shows only an icon, so it gets the same fixed 22-pixel width and
                // an empty caption.
                if (iGrid1.Cols.KeyExists("Type"))
                {
                    iGrid1.Cols["Type"].Width = 22;
                    iGrid1.Cols["Type"].Text = "";
                    iGrid1.Cols["Type"].AllowSizing = false;
                    iGrid1.Cols["Type"].ColHdrStyle.ImageAlign = iGContentAlignment.MiddleCenter;
                    iGrid1.Cols["Type"].ColHdrStyle.Flags = iGColHdrFlags.TriState;
                    iGrid1.Cols["Type"].ImageIndex = 0;
                }

                // Pads Index to the digit count of the row count. With 250 rows, "250".Length is
                // 3, the format becomes "{0:D3}", and 7 shows as 007.
                int digits = iGrid1.Rows.Count.ToString().Length;

                foreach (iGRow row in iGrid1.Rows)
                {
                    row.Cells["Index"].FormatString = "{0:D" + digits.ToString() + "}";

                    // Icon1 selects the Type image: "param_var_require_access" gives 1,
                    // "param_var_prohibit_access" gives 2, and any other text, including empty,
                    // gives 0.
                    if (row.Cells["Icon1"].Text == "param_var_require_access")
                    {
                        row.Cells["Type"].ImageIndex = 1;
                    }
                    else if (row.Cells["Icon1"].Text == "param_var_prohibit_access")
                    {
                        row.Cells["Type"].ImageIndex = 2;
                    }
                    else
                    {
                        row.Cells["Type"].ImageIndex = 0;
                    }
                    // Each row gets its own cell style so that SetSheetCellColor can change ForeColor
                    // on one cell without touching the column style or other rows.
                    row.Cells["Border1"].Style = new iGCellStyle();
                    row.Cells["Title1"].Style = new iGCellStyle();
                }

                // Called last because it sets ForeColor through the per-row styles created in the
                // loop above.
                SetSheetCellColor(iGrid1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                iGrid1.EndUpdate();
            }
        }

        /// <summary>
        /// Makes two passes over the rows in their current order: first it sets band colours by
        /// Path, then it applies the tick state. An empty grid returns before BeginUpdate, so
        /// BeginUpdate and EndUpdate stay paired.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetSheetCellColor(this iGrid iGrid1)
        {
            if (iGrid1.Rows.Count == 0) return;
            iGrid1.BeginUpdate();
            try
            {
                // Seeds the banding. Every later row takes its colour from the row before it, so
                // row 0 fixes the starting band.
                iGrid1.Rows[0].CellStyle.BackColor = SystemColors.Window;
                // Compares each row with the next one. For Paths A, A, B, C, C the rows become
                // Window, Window, Moccasin, Window, Window.
                for (int i = 0; i < iGrid1.Rows.Count - 1; i++)
                {
                    string KEY2 = iGrid1.Rows[i].Cells["Path"].Text;
                    string KEY1 = iGrid1.Rows[i + 1].Cells["Path"].Text;

                    if (KEY1 == KEY2)
                    {
                        iGrid1.Rows[i + 1].CellStyle.BackColor = iGrid1.Rows[i].CellStyle.BackColor;
                    }
                    else
                    {
                        // Each row's colour is written in the step before it is read as row i. So
                        // a Gainsboro left by an earlier call never reaches this test, and the
                        // bands alternate only between Window and Moccasin.
                        if (iGrid1.Rows[i].CellStyle.BackColor == SystemColors.Window)
                        {
                            iGrid1.Rows[i + 1].CellStyle.BackColor = Color.Moccasin;
                        }
                        else
                        {
                            iGrid1.Rows[i + 1].CellStyle.BackColor = SystemColors.Window;
                        }
                    }
                }


                // Runs after banding is complete, so the Gainsboro set for unticked rows replaces
                // their band colour without shifting the alternation of their neighbours.
                foreach (iGRow row in iGrid1.Rows)
                {
                    // The cast requires Checked to hold a bool in every row. Any other value
                    // throws here and ends the pass for the remaining rows.
                    if ((bool)row.Cells["Checked"].Value)
                    {
                        // A ticked row reopens its two new-value cells for editing and shows them
                        // in blue.
                        row.Cells["Border1"].ReadOnly = iGBool.False;
                        row.Cells["Title1"].ReadOnly = iGBool.False;
                        row.Cells["Border1"].Style.ForeColor = Color.Blue;
                        row.Cells["Title1"].Style.ForeColor = Color.Blue;
                    }
                    else
                    {
                        row.Cells["Border1"].ReadOnly = iGBool.True;
                        row.Cells["Title1"].ReadOnly = iGBool.True;
                        row.Cells["Border1"].Style.ForeColor = SystemColors.ControlText;
                        row.Cells["Title1"].Style.ForeColor = SystemColors.ControlText;
                        // Greys the whole unticked row, overriding the band colour chosen in the
                        // first pass.
                        row.CellStyle.BackColor = Color.Gainsboro;
                    }
                }

            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs whether or not the pass completes. Any exception in this method is caught
                // and ignored without a message.
                iGrid1.EndUpdate();
            }
        }

        #region Tree view

        /// <summary>
        /// Tree view of the same data. The editing columns stay hidden, and nesting comes from
        /// Level.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowSheetTree(this iGrid iGrid1, List<MySheet> sheets)
        {
            // Follows the same fill, layout and icon steps as ShowSheets, with the same error
            // handling and the same guaranteed EndUpdate.
            iGrid1.BeginUpdate();
            try
            {
                var tbl = MyUtil.GetDataTable1(sheets);

                SaveLayout(iGrid1);
                iGrid1.FillWithData(tbl);
                ReadLayout(iGrid1);

                foreach (iGCol col in iGrid1.Cols)
                {
                    col.Visible = false;
                    col.CellStyle.ReadOnly = iGBool.True;
                }

                iGrid1.TreeCol = iGrid1.Cols["FileName"];
                // Every one of these columns is already hidden by the loop above. Index is given
                // the first position and is pinned instead of the tick box.
                iGrid1.Cols["Checked"].Visible = false;
                iGrid1.Cols["Index"].Visible = true;
                iGrid1.Cols["FileName"].Visible = true;
                iGrid1.Cols["Type"].Visible = true;
                iGrid1.Cols["Type1"].Visible = false;
                iGrid1.Cols["Name"].Visible = true;
                iGrid1.Cols["Title"].Visible = true;
                iGrid1.Cols["Border"].Visible = true;
                iGrid1.Cols["Size"].Visible = false;
                iGrid1.Cols["Orientation"].Visible = false;
                iGrid1.Cols["Title1"].Visible = false;
                iGrid1.Cols["Path1"].Visible = false;
                iGrid1.Cols["Border1"].Visible = false;
                iGrid1.Cols["Path"].Visible = true;

                // Sets the order only for the seven visible columns, from 0 for Index to 6 for
                // Path.
                iGrid1.Cols["Index"].Order = 0;
                iGrid1.Cols["FileName"].Order = 1;
                iGrid1.Cols["Type"].Order = 2;
                iGrid1.Cols["Name"].Order = 3;
                iGrid1.Cols["Title"].Order = 4;
                iGrid1.Cols["Border"].Order = 5;
                iGrid1.Cols["Path"].Order = 6;

                iGrid1.Cols["Index"].AllowMoving = false;
                iGrid1.Cols["FileName"].AllowMoving = false;
                iGrid1.Cols["Type"].AllowMoving = false;

                if (iGrid1.Cols.KeyExists("Type"))
                {
                    iGrid1.Cols["Type"].Width = 22;
                    iGrid1.Cols["Type"].Text = "";
                    iGrid1.Cols["Type"].AllowSizing = false;
                    iGrid1.Cols["Type"].ColHdrStyle.ImageAlign = iGContentAlignment.MiddleCenter;
                    iGrid1.Cols["Type"].ColHdrStyle.Flags = iGColHdrFlags.TriState;
                    iGrid1.Cols["Type"].ImageIndex = 0;
                }

                int digits = iGrid1.Rows.Count.ToString().Length;

                foreach (iGRow row in iGrid1.Rows)
                {
                    row.Cells["Index"].FormatString = "{0:D" + digits.ToString() + "}";

                    if (row.Cells["Icon1"].Text == "param_var_require_access")
                    {
                        row.Cells["Type"].ImageIndex = 1;
                    }
                    else if (row.Cells["Icon1"].Text == "param_var_prohibit_access")
                    {
                        row.Cells["Type"].ImageIndex = 2;
                    }
                    else
                    {
                        row.Cells["Type"].ImageIndex = 0;
                    }
                    // These styles are created even though both columns are hidden, because
                    // SetSheetTreeCellColor writes ForeColor on them.
                    row.Cells["Border1"].Style = new iGCellStyle();
                    row.Cells["Title1"].Style = new iGCellStyle();
                }


                // Set before any row gets its level.
                iGrid1.SortByLevels = true;
                // Walks the rows by index. Each row's nesting depth is copied from its Level cell.
                for (int i = 0; i < iGrid1.Rows.Count; i++)
                {
                    // Level must be an int, or the unboxing cast throws. Level-0 rows are
                    // hidden, so only their descendants appear.
                    iGrid1.Rows[i].Level = (int)iGrid1.Rows[i].Cells["Level"].Value;
                    if (iGrid1.Rows[i].Level == 0)
                        iGrid1.Rows[i].Visible = false;
                }

                // Banding walks Rows by index and ignores Visible, so the hidden level-0 rows
                // still take part when deciding where the Path bands switch.
                SetSheetTreeCellColor(iGrid1);
            }
            catch (Exception ex)
            {
                // An invalid Level value stops the setup here, leaving the remaining rows without
                // a level and the colour pass unrun.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                iGrid1.EndUpdate();
            }
        }

        /// <summary>
        /// Applies the same two-pass colouring as SetSheetCellColor. Here, though, a failure is
        /// reported in a message box instead of being ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetSheetTreeCellColor(this iGrid iGrid1)
        {
            if (iGrid1.Rows.Count == 0) return;
            iGrid1.BeginUpdate();
            try
            {
                // Same banding and tick rules as SetSheetCellColor, applied to the tree view.
                iGrid1.Rows[0].CellStyle.BackColor = SystemColors.Window;
                for (int i = 0; i < iGrid1.Rows.Count - 1; i++)
                {
                    string KEY2 = iGrid1.Rows[i].Cells["Path"].Text;
                    string KEY1 = iGrid1.Rows[i + 1].Cells["Path"].Text;

                    if (KEY1 == KEY2)
                    {
                        iGrid1.Rows[i + 1].CellStyle.BackColor = iGrid1.Rows[i].CellStyle.BackColor;
                    }
                    else
                    {
                        if (iGrid1.Rows[i].CellStyle.BackColor == SystemColors.Window)
                        {
                            iGrid1.Rows[i + 1].CellStyle.BackColor = Color.Moccasin;
                        }
                        else
                        {
                            iGrid1.Rows[i + 1].CellStyle.BackColor = SystemColors.Window;
                        }
                    }
                }


                foreach (iGRow row in iGrid1.Rows)
                {
                    // Checked is hidden in the tree view, but every row must still hold a bool in
                    // it, or this cast throws and the message box appears.
                    if ((bool)row.Cells["Checked"].Value)
                    {
                        row.Cells["Border1"].ReadOnly = iGBool.False;
                        row.Cells["Title1"].ReadOnly = iGBool.False;
                        row.Cells["Border1"].Style.ForeColor = Color.Blue;
                        row.Cells["Title1"].Style.ForeColor = Color.Blue;
                    }
                    else
                    {
                        row.Cells["Border1"].ReadOnly = iGBool.True;
                        row.Cells["Title1"].ReadOnly = iGBool.True;
                        row.Cells["Border1"].Style.ForeColor = SystemColors.ControlText;
                        row.Cells["Title1"].Style.ForeColor = SystemColors.ControlText;
                        // Unticked rows are greyed in the tree as well, even though their editing
                        // columns are not shown there.
                        row.CellStyle.BackColor = Color.Gainsboro;
                    }
                }

            }
            catch (Exception ex)
            {
                // The message is shown while the grid is still inside BeginUpdate. EndUpdate
                // follows in the finally block.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                iGrid1.EndUpdate();
            }
        }



        #endregion



    }
}
