/*
 * Extension methods for the iGrid control that copy selected cells to the clipboard, paste
 * clipboard text back into cells, run an action over selected cells, step through a selection, and
 * raise a status event. Copy walks the bounding rectangle of the selection in display order and
 * writes tab-separated text. Paste reads the clipboard into a padded 2-D string table through
 * GetTableFromClipboard, tiles it over the target range by modulo, and stores each value with
 * SetValue. Every method that edits or recolors cells wraps its work in BeginUpdate/EndUpdate. The
 * owning form's name, compared with MyUtil.Equals1, decides whether Synchronize1/SetCellColor1
 * (Form3) or Synchronize2/SetCellColor2 (Form4) follow the edits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using TenTec.Windows.iGridLib;

namespace MegaPart
{
    public static partial class MyGrid
    {
        #region Utility

        /// <summary>
        /// Builds a path from three cells of the row: Path1 as the directory, Name_B as the file
        /// name and Type as the extension. For example, on Windows "docs", "report" and "txt" give
        /// "docs\report.txt".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFilePath1(this iGRow row)
        {
            if (row is null)
            {
                return string.Empty;
            }

            // Null cell text becomes an empty string, so neither Path.Combine nor the final
            // concatenation receives null.
            string directory = row.Cells[MG.Path1].Text ?? string.Empty;
            string fileName = row.Cells[MG.Name_B].Text ?? string.Empty;
            string extention = row.Cells[MG.Type].Text ?? string.Empty;

            string filePath = Path.Combine(directory, fileName);

            // A dot is added only when the extension is non-empty and does not already start with
            // one, so "txt" and ".txt" give the same result, and an empty Type leaves the combined
            // path as it is.
            if (!string.IsNullOrEmpty(extention) && !extention.StartsWith("."))
            {
                extention = "." + extention;
            }

            return filePath + extention;
        }


        /// <summary>
        /// Runs cellAction on each distinct selected cell in an editable column and counts true as
        /// success and false as failure. It then synchronizes and recolors by form name and saves
        /// when anything succeeded. Finally it reports to the status label and a warning box, and
        /// returns the status message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ProcessSelectedCells(
            this iGrid iGrid1,
            Func<iGCell, bool> cellAction,
            string sMessage,
            string fMessage,
            ToolStripStatusLabel statusLabel)  
        {
            // With nothing selected it returns the no-selection message at once, without touching
            // the label, the grid colors or the saved contents.
            if (iGrid1.SelectedCells.Count == 0)
            {
                return "一項目（行）が選択されていません！";
            }
            
            int sCount = 0;
            int fCount = 0;
            Form form = iGrid1.FindForm();
            // A grid that is not hosted on a form gets an empty name, so neither the Form3 branch
            // nor the Form4 branch runs.
            string formName = form is not null ? form.Name : string.Empty;

            // Distinct drops repeated entries by iGCell equality, so a cell listed twice in
            // SelectedCells is processed and counted once.
            List<iGCell> iGCells =
                iGrid1
                .SelectedCells.Cast<iGCell>()
                .Distinct()
                .ToList();

            List<iGCell> iGCellsCompleted = new();

            iGrid1.BeginUpdate();

            try
            {
                // 変更する必要がある各 iGCellセルのProcess関数を呼び出します
                foreach (var cell in iGCells)
                {
                    // Only the column style's ReadOnly flag is checked here. Cells in read-only
                    // columns are skipped and count as neither a success nor a failure.
                    if (cell.Col.CellStyle.ReadOnly != iGBool.True)
                    {
                        if (cellAction(cell))  
                        {
                            iGCellsCompleted.Add(cell);
                            sCount++;
                        }
                        else
                        {
                            fCount++;
                        }
                    }
                }

                // ユーザー指定に従って値を更新します
                foreach (var cell in iGCellsCompleted)
                {
                    // ユーザー指定と値を合わせます
                    if (MyUtil.Equals1(formName, "Form3"))
                    {
                        // Synchronization runs in a second pass, over successful cells only, after
                        // every action has already been applied to the grid.
                        Synchronize1(cell, false);
                    }
                    else if (MyUtil.Equals1(formName, "Form4"))
                    {
                        Synchronize2(cell);
                    }
                }

                // BackColorを更新します
                if (MyUtil.Equals1(formName, "Form3"))
                {
                    // Colors are recomputed once for the whole grid after all cells are handled,
                    // not once per cell.
                    SetCellColor1(iGrid1);
                }
                else if (MyUtil.Equals1(formName, "Form4"))
                {
                    SetCellColor2(iGrid1);
                }
            }
            finally
            {
                // EndUpdate sits in finally, so an exception from cellAction or from a sync call
                // does not leave the grid stuck in update mode.
                iGrid1.EndUpdate();
            }

            // This text remains the result when no cell succeeded, including when every selected
            // cell was skipped as read-only.
            string sMsg = "なにも実行されませんでした。";

            if (sCount > 0)
            {
                // SaveContents runs only when at least one cell succeeded, and only after
                // EndUpdate has closed the batch.
                SaveContents(iGrid1);

                // The count is added only for more than one success. For example, three successes
                // give "…に成功しました。 : 3 件", while one success gives the sentence without a count.
                if (sCount > 1)
                {
                    sMsg = $"{sMessage}に成功しました。 : {sCount} 件";
                }
                else
                {
                    sMsg = $"{sMessage}に成功しました。";
                }
            }           

            // The label may be null. Calling Update on its owner paints the new text immediately
            // instead of waiting for the next idle repaint.
            if (statusLabel != null)
            {
                statusLabel.Text = sMsg;
                statusLabel.Owner?.Update();
            }

            // Failures get their own warning box even when some cells succeeded; the returned text
            // still describes only the successes.
            if (fCount > 0)
            {
                MessageBox.Show($"{fMessage}に失敗しました。 : {fCount} 件", 
                    "警告", 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Warning);
            }

            return sMsg;
        }



        /// <summary>
        /// Deselects the current cell, makes the first remaining selected cell current and scrolls
        /// to it, then recolors by form name. Each call removes the cell just left from the
        /// selection, so repeated calls step through the selection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void MoveToNextSelectedCell(this iGrid iGrid1)
        {
            // Without a current cell nothing changes, and the selection is left as it is.
            if (iGrid1.CurCell is null)
            {
                return;
            }

            Form form = iGrid1.FindForm();
            string formName = form is not null ? form.Name : string.Empty;

            iGrid1.BeginUpdate();

            try
            {
                // Deselecting before reading SelectedCells keeps the cell just left from being
                // picked again as SelectedCells[0].
                iGrid1.CurCell.Selected = false;

                if (iGrid1.SelectedCells.Count > 0)
                {
                    iGrid1.CurCell = iGrid1.SelectedCells[0];
                }
                else
                {
                    // When the deselected cell was the last selected one, the grid ends with no
                    // current cell, and the EnsureVisible step below is skipped.
                    iGrid1.CurCell = null;
                }

                if (iGrid1.CurCell is not null)
                {
                    iGrid1.CurCell.EnsureVisible();
                }

                if (MyUtil.Equals1(formName, "Form3"))
                {
                    SetCellColor1(iGrid1);
                }
                else if (MyUtil.Equals1(formName, "Form4"))
                {
                    SetCellColor2(iGrid1);
                }
            }
            finally
            {
                iGrid1.EndUpdate();
            }
        }
        #endregion

        #region Event Methods

        // Method To Raise Event
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OnUpdateStatus(MyEventArgs e)
            => UpdateStatus?.Invoke(sender: null, e);

        // Method To Raise Event
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OnUpdateStatus(string text)
        {
            // The event is raised with a null sender, and nothing happens when no handler is
            // subscribed.
            var e = new MyEventArgs(text);
            UpdateStatus?.Invoke(sender: null, e);
        }

        #endregion

        #region Copy/Paste

        // エクセルのように選択した範囲部分だけまとめてコピーできるようにする。 

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CopyToClipboard(this iGrid iGrid1)
        {
            // -1 is no selection
            // 0 is 0 row(s) selected
            // >0 num of cell(s) in clipboard from selected row(s)
            // -2 is ExternalException
            // -3 is other error

            if (iGrid1.RowMode && iGrid1.SelectedRows.Count == 0)
            {
                // In row mode the selection is judged by SelectedRows, and otherwise by
                // SelectedCells. Either one being empty gives -1.
                return -1;
            }
            else if (!iGrid1.RowMode && iGrid1.SelectedCells.Count == 0)
            {
                return -1;
            }

            // colIndexMin, colIndexMax

            int colIndexMin = -1;
            int colIndexMax = -1;

            if (iGrid1.RowMode)
            {
                // Row mode copies every column, from display order 0 to the last one.
                colIndexMin = 0;
                colIndexMax = iGrid1.Cols.Count - 1;
            }
            else
            {
                List<iGCell> iGCells =
                    iGrid1
                    .SelectedCells.Cast<iGCell>()
                    .ToList();

                // The bounds are display orders (Col.Order), not column indexes, so the copied
                // rectangle follows the column layout as the user sees it after reordering.
                colIndexMin = iGCells.Min(c => c.Col.Order);
                colIndexMax = iGCells.Max(c => c.Col.Order);
            }

            // rowIndexMin, rowIndexMax

            int rowIndexMin = -1;
            int rowIndexMax = -1;

            if (iGrid1.RowMode)
            {
                // The range runs from the first to the last entry of SelectedRows. Rows between
                // them are walked as well, and each cell's own Selected flag decides whether its
                // value is written.
                rowIndexMin = iGrid1.SelectedRows[0].Index;
                rowIndexMax = iGrid1.SelectedRows[iGrid1.SelectedRows.Count - 1].Index;
            }
            else
            {
                List<iGCell> iGCells =
                    iGrid1
                    .SelectedCells.Cast<iGCell>()
                    .ToList();

                // Cell mode uses the bounding box of the selection. For example, cells at row
                // 2/order 1 and row 4/order 3 give rows 2–4 and orders 1–3, and the unselected
                // cells inside become empty fields.
                rowIndexMin = iGCells.Min(c => c.RowIndex);
                rowIndexMax = iGCells.Max(c => c.RowIndex);
            }

            // sb

            var sb = new StringBuilder();
            int cellsCopiedCount = 0;

            for (int rowIndex = rowIndexMin; rowIndex <= rowIndexMax; rowIndex++)
            {
                // Hidden rows are skipped entirely, so they add no blank line to the text.
                if (iGrid1.Rows[rowIndex].Visible)
                {
                    // A line break goes before each row after the first output, so rows are
                    // separated rather than terminated.
                    if (sb.Length > 0)
                    {
                        sb.AppendLine();
                    }


                    // Columns are walked by display order through FromOrder, within the range of
                    // display orders the selection covers.
                    for (int colIndex = colIndexMin; colIndex <= colIndexMax; colIndex++)
                    {
                        // FromOrder maps the display order back to a column, and col.Index is what
                        // addresses the cell.
                        iGCol col = iGrid1.Cols.FromOrder(colIndex);

                        if (col.Visible)
                        {
                            iGCell iGCell = iGrid1.Cells[rowIndex, col.Index];

                            // An unselected visible cell inside the rectangle adds nothing, but
                            // the tab below is still appended, which keeps later fields in their
                            // columns when the text is pasted.
                            if (iGCell.Selected)
                            {
                                // The cell's own ValueType wins, and the column style's type is
                                // the fallback.
                                Type type = iGCell.ValueType ?? iGCell.Col.CellStyle.ValueType;

                                // A DBNull value copies as "True" in a bool-typed cell and as an
                                // empty field otherwise.
                                if (iGCell.Value == DBNull.Value)
                                {
                                    if (type == typeof(bool))
                                    {
                                        sb.Append("True");
                                    }
                                    else
                                    {
                                        sb.Append(string.Empty);
                                    }
                                }
                                else
                                {
                                    if (type == typeof(bool))
                                    {
                                        // A bool-typed cell whose value is not a bool, or is null,
                                        // copies as "False".
                                        sb.Append((iGCell.Value as bool? ?? false) ? "True" : "False");
                                    }
                                    else
                                    {
                                        // Non-bool cells copy their displayed Text rather than the
                                        // raw Value, so the display formatting is what lands on
                                        // the clipboard.
                                        sb.Append(iGCell.Text ?? string.Empty);
                                    }
                                }

                                cellsCopiedCount++;
                            }

                            if (colIndex != colIndexMax)
                            {
                                sb.Append('\t');
                            }
                        }
                    }
                }
            }

            // Only trailing CR/LF characters are trimmed. Trailing tabs are kept.
            string text = sb.ToString().TrimEnd(new char[] { '\r', '\n' });

            // Copying requires both non-empty text and at least one copied cell; otherwise the
            // result is 0 and the clipboard is left unchanged.
            if (!string.IsNullOrEmpty(text) && cellsCopiedCount > 0)
            {
                // Clipboard
                try
                {
                    // Passing true keeps the text on the clipboard after the application exits.
                    Clipboard.SetDataObject(text, true);
                    return cellsCopiedCount;
                }
                catch (ExternalException)
                {
                    // Clipboard raises ExternalException when it cannot be opened, for example
                    // while another process holds it.
                    return -2;
                }
                catch
                {
                    return -3;
                }
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// セルの内容をクリップボードにコピーする
        /// </summary>
        /// <returns>セルの個数 or エラー:-1,-2,-3</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CopyToClipboard(
            this iGrid iGrid1,
            ToolStripStatusLabel toolStripStatusLabel1)
        {
            // Every branch below writes to the label, so the label must be non-null.
            int ret = CopyToClipboard(iGrid1);

            // -1 and 0 show the same text but with a warning and an information icon respectively.
            // -2 and -3 both report that the clipboard is unavailable.
            switch (ret)
            {
                case -1:
                    toolStripStatusLabel1.Text = "コピーする項目（行）がありません。";
                    MessageBox.Show(
                        toolStripStatusLabel1.Text,
                        "拡張子の変更",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    break;
                case -3:
                case -2:
                    toolStripStatusLabel1.Text = "クリップボードが使えません！";
                    MessageBox.Show(
                        toolStripStatusLabel1.Text,
                        "拡張子の変更",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    break;
                case 0:
                    toolStripStatusLabel1.Text = "コピーする項目（行）がありません。";
                    MessageBox.Show(
                        toolStripStatusLabel1.Text,
                        "拡張子の変更",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    break;
                default:
                    // A successful copy only updates the label and shows no dialog.
                    toolStripStatusLabel1.Text = $"項目（行）から{ret}個のセルがコピーされました。{(ret == 1 ? "個" : "個")}";
                    break;
            }

            return ret;
        }



        /// <summary>
        /// クリップボードの内容を取得する
        /// </summary>
        /// <returns>クリップボードの内容<string[..,..]></string[..,..]></returns>
        /// <remarks>separator = "\r\n" or "\n" or "\r"</remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[,] GetTableFromClipboard()
        {
            // クリップボードの内容が文字かどうかをチェック
            if (!Clipboard.ContainsText())
            {
                // Non-text clipboard content gives null, which callers treat as nothing to paste.
                return null;
            }

            // クリップボードより文字を取得し、行ごとに分割
            string[] rows =
                Clipboard
                .GetText()
                .Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);


            if (rows.Length == 0)
            {
                return null;
            }

            // Only one trailing empty line is dropped. For example, "a\tb\r\nc\td\r\n" splits into
            // "a\tb", "c\td" and "", which leaves two rows; empty lines in the middle stay as rows
            // holding one empty field.
            if (rows[rows.Length - 1].Length == 0)
            {
                // Excel等からはコピー時最終行に空行が作られるので、克服
                rows = rows.Take(rows.Length - 1).ToArray();
            }

            // 文字列の２次元配列を作成する。空文字を格納
            string[][] cols = rows.Select(r => r.Split('\t')).ToArray();
            // The width is taken from the longest row. For example, the lines "a\tb\tc" and "d"
            // give a 2×3 table whose second row is "d", "", "".
            int maxLength = cols.Max(c => c.Length);
            int rowCount = cols.Length;

            var table = new string[rowCount, maxLength];

            for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                for (int colIndex = 0; colIndex < cols[rowIndex].Length; colIndex++)
                {
                    // クリップボードの内容で初期化していきます
                    table[rowIndex, colIndex] = cols[rowIndex][colIndex];
                }

                // ソースの行からはみ出た部分には空文字を入れます
                for (int colIndex = cols[rowIndex].Length; colIndex < maxLength; colIndex++)
                {
                    // Padding leaves no null entries, so paste code can index any position within
                    // the table's bounds.
                    table[rowIndex, colIndex] = string.Empty;
                }
            }

            return table;
        }



        /// <summary>
        /// クリップボードの内容をセルに貼り付け
        /// </summary>
        /// <param name="iGrid1">対象iGrid</param>
        /// <param name="form">form.Name</param>
        /// <returns>貼り付けられたセルの数</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int PasteFromClipboard(
            this iGrid iGrid1,
            string form)
        {
            // An empty grid returns 0 without any message.
            if (iGrid1.Rows.Count == 0)
            {
                return 0;
            }

            if (iGrid1.Cols.Count == 0)
            {
                return 0;
            }

            if (iGrid1.CurCell is null)
            {
                MessageBox.Show("セルが選択されていません！");
                return 0;
            }

            if (!Clipboard.ContainsText())
            {
                // A missing text format is reported through the UpdateStatus event rather than a
                // dialog.
                MyGrid.OnUpdateStatus("クリップボードにコピー可能な内容がありません。");
                return 0;
            }

            string text = Clipboard.GetText();

            // 文字がない
            if (string.IsNullOrEmpty(text))
            {
                MyGrid.OnUpdateStatus("クリップボードにコピー可能な内容がありません。");
                return 0;
            }

            // row文字列
            string[] rows =
                text
                    .Split(
                        new string[] { "\r\n", "\n", "\r" },
                        StringSplitOptions.RemoveEmptyEntries);

            // 行がない
            if (rows.Length == 0)
            {
                // Text made only of line breaks leaves no entries here and pastes nothing. The
                // split result serves only this check, and the table itself is built from a fresh
                // clipboard read in GetTableFromClipboard.
                return 0;
            }

            // クリップボードの内容を取得し、２次元配列を作成
            string[,] clipboardTable = GetTableFromClipboard();

            // Clipboardに文字列がない
            if (clipboardTable == null)
            {
                // The fresh read can still return null, for example when the clipboard no longer
                // holds text.
                MyGrid.OnUpdateStatus("クリップボードにコピー可能な内容がありません。");
                return 0;
            }

            // Paste対象 Area の colIndexMin, colIndexMax
            // RowMode時自動に値がセットされる
            int colIndexMin = -1;
            int colIndexMax = -1;

            if (iGrid1.RowMode)
            {
                // Grid全域（上段～下段） 同じ列に Paste
                colIndexMin = 0;
                colIndexMax = iGrid1.Cols.Count - 1;
            }
            else
            {
                // Ctrl+C 記憶によるPaste
                colIndexMin = iGrid1.SelectedCells.Cast<iGCell>().Min(cc => cc.Col.Order);
                colIndexMax = iGrid1.SelectedCells.Cast<iGCell>().Max(cc => cc.Col.Order);
            }

            // Paste対象 Area の rowIndexMin, rowIndexMax
            // RowMode時自動に値がセットされる
            int rowIndexMin = -1;
            int rowIndexMax = -1;

            if (iGrid1.RowMode)
            {
                // Ctrl+A選択時に記憶しているRowMode(行単位選択モードON)による、rowIndexの範囲を記憶してPaste
                rowIndexMin = iGrid1.SelectedRows[0].Index;
                rowIndexMax = iGrid1.SelectedRows[iGrid1.SelectedRows.Count - 1].Index;
            }
            else
            {
                // Ctrl+C 記憶によるPaste
                rowIndexMin = iGrid1.SelectedCells[0].RowIndex;
                rowIndexMax = iGrid1.SelectedCells[iGrid1.SelectedCells.Count - 1].RowIndex;
            }

            // クリップボードのPaste目安
            // ２行以上コピーしたとき、そのデータを優先したPasteを作る。
            // 
            // ２次元配列の行数：rowCount 
            // ２次元配列の列数：colCount

            int rowCount = clipboardTable.GetLength(0);
            int colCount = clipboardTable.GetLength(1);

            // This guards the modulo steps below, which would otherwise divide by zero.
            if (rowCount == 0 || colCount == 0)
            {
                MessageBox.Show("Clipboardのテーブルが不正です！\r\nrowCountまたはcolCount = 0\r\n\r\nrowCount = " + rowCount + ", colCount = " + colCount);
                return 0;
            }

            // rowIndexMax の修正（Clipboard にデータがある範囲以外は更新しないようにするため） 
            // colIndexMax の修正（Clipboard にデータがある範囲以外は更新しないようにするため） 

            if (rowIndexMin == rowIndexMax)
            {
                // リストの最後を越えるかもしれないので注意
                rowIndexMax = Math.Min(rowIndexMax + rowCount - 1, iGrid1.Rows.Count - 1);
            }

            // A target of a single row or column is widened to the table's size and clipped at the
            // grid's edge. For example, one cell at order 8 in a 10-column grid with a 4-column
            // table gives min(8+3, 9) = 9, so only two columns are filled; a multi-cell target
            // keeps its own size.
            if (colIndexMin == colIndexMax)
            {
                // リストの最後を越えるかもしれないので注意
                colIndexMax = Math.Min(colIndexMax + colCount - 1, iGrid1.Cols.Count - 1);
            }

            // クリップボードPaste実行

            int cellsCopiedCount = 0;     // 実際にペーストできたセル数 (ReadOnlyは除外)
            int cellsModifiedCount = 0;   // 値が認められなかったセル数
            int cellsNoChangedCount = 0;

            iGrid1.BeginUpdate();

            try
            {
                for (int rowIndex = rowIndexMin; rowIndex <= rowIndexMax; rowIndex++)
                {
                    iGRow iGRow = iGrid1.Rows[rowIndex];

                    // Rows that are hidden or read-only by row style are skipped, but the table
                    // offset is still measured from rowIndexMin. A skipped row therefore uses up a
                    // table row.
                    if (iGRow.Visible && iGRow.CellStyle.ReadOnly != iGBool.True)
                    {
                        for (int colIndex = colIndexMin; colIndex <= colIndexMax; colIndex++)
                        {
                            // Columns are walked by display order, and the column index is used to
                            // address the cell.
                            iGCol iGCol = iGrid1.Cols.FromOrder(colIndex);

                            if (iGCol.Visible && iGCol.CellStyle.ReadOnly != iGBool.True)
                            {
                                iGCell iGCell = iGRow.Cells[iGCol.Index];

                                // The cell's own ReadOnly flag is the third check, after the row
                                // style and the column style; all three must allow editing.
                                if (iGCell.ReadOnly != iGBool.True)
                                {
                                    // The modulo tiles the table over a larger target. For
                                    // example, a 2-row table pasted into rows 5–9 uses table rows
                                    // 0, 1, 0, 1, 0.
                                    int tableRow = (rowIndex - rowIndexMin) % rowCount;
                                    int tableCol = (colIndex - colIndexMin) % colCount;
                                    // A return value of -1 matches none of the checks below, so
                                    // such cells are left out of every count.
                                    int iRetVal = SetValue(iGCell, clipboardTable[tableRow, tableCol]);

                                    // カウントを増やす
                                    // -1 = 非認用セル（桁溢れ）
                                    //  0 = 値が更新された
                                    //  1 = 認めれていないセル
                                    //  2 = 値が変更されなかった

                                    if (iRetVal == 0)
                                    {
                                        cellsCopiedCount++;
                                    }
                                    if (iRetVal == 1)
                                    {
                                        cellsModifiedCount++;
                                    }
                                    if (iRetVal == 2)
                                    {
                                        cellsNoChangedCount++;
                                    }

                                    // ユーザ指定
                                    if (MyUtil.Equals1(form, "Form3"))
                                    {
                                        // Synchronization runs for every attempted cell, whatever
                                        // SetValue returned.
                                        Synchronize1(iGCell, false);
                                    }
                                    else if (MyUtil.Equals1(form, "Form4"))
                                    {
                                        Synchronize2(iGCell);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // EndUpdate in finally ends the batch even when SetValue or a sync call throws.
                iGrid1.EndUpdate();
            }

            string sMsg = "";

            if (cellsModifiedCount > 0)
            {
                // Rejected and unchanged counts share one dialog, shown only when either is
                // nonzero. For example, 2 rejected and 1 unchanged give "2 cells" and "1 cell" in
                // the same box.
                sMsg =
                    $"Type Check !\r\n\r\n" +
                    $"{cellsModifiedCount} {((cellsModifiedCount > 1) ? "cells" : "cell")} will not edit !";
            }

            if (cellsNoChangedCount > 0)
            {
                sMsg +=
                    $"There are no changes made to {cellsNoChangedCount} {((cellsNoChangedCount > 1) ? "cells" : "cell")} !";
            }

            if (sMsg.Length > 0)
            {
                MessageBox.Show(sMsg);
            }

            // The result counts only cells whose value was updated (SetValue returned 0), not
            // rejected or unchanged ones.
            return cellsCopiedCount;
        }



        /// <summary>
        /// クリップボードの内容をセルに貼り付け（別名）
        /// </summary>
        /// <param name="iGrid1">対象iGrid</param>
        /// <param name="form">form.Name</param>
        /// <returns>貼り付けられたセルの数</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int PasteFromClipboard1(
            this iGrid iGrid1,
            string form)
        {
            // Performs the same steps with the same results as PasteFromClipboard, under different
            // local names. Both rely on GetTableFromClipboard, SetValue and the Form3/Form4 syncs,
            // so the two behave alike only while they are edited together.
            if (iGrid1.Rows.Count == 0)
            {
                return 0;
            }

            if (iGrid1.Cols.Count == 0)
            {
                return 0;
            }

            if (iGrid1.CurCell is null)
            {
                MessageBox.Show("セルが選択されていません！");
                return 0;
            }

            if (!Clipboard.ContainsText())
            {
                MyGrid.OnUpdateStatus("クリップボードにコピー可能な内容がありません。");
                return 0;
            }

            string clipText = Clipboard.GetText();

            // 空の文字列
            if (string.IsNullOrEmpty(clipText))
            {
                MyGrid.OnUpdateStatus("クリップボードにコピー可能な内容がありません。");
                return 0;
            }

            // 行ごとに分割
            string[] lines =
                clipText
                    .Split(
                        new string[] { "\r\n", "\n", "\r" },
                        StringSplitOptions.RemoveEmptyEntries);

            // 行が無い
            if (lines.Length == 0)
            {
                // Clipboard text made only of line breaks stops here with 0 and no status message.
                return 0;
            }

            // ２次元配列としてクリップボードの内容を取得
            string[,] table = GetTableFromClipboard();

            if (table == null)
            {
                MyGrid.OnUpdateStatus("クリップボードにコピー可能な内容がありません。");
                return 0;
            }

            // 貼り付け先の列範囲
            int firstColOrder = -1;
            int lastColOrder = -1;

            if (iGrid1.RowMode)
            {
                firstColOrder = 0;
                lastColOrder = iGrid1.Cols.Count - 1;
            }
            else
            {
                firstColOrder = iGrid1.SelectedCells.Cast<iGCell>().Min(cc => cc.Col.Order);
                lastColOrder = iGrid1.SelectedCells.Cast<iGCell>().Max(cc => cc.Col.Order);
            }

            // 貼り付け先の行範囲
            int firstRowIndex = -1;
            int lastRowIndex = -1;

            if (iGrid1.RowMode)
            {
                // Row mode pastes between the first and last entries of SelectedRows, across every
                // column.
                firstRowIndex = iGrid1.SelectedRows[0].Index;
                lastRowIndex = iGrid1.SelectedRows[iGrid1.SelectedRows.Count - 1].Index;
            }
            else
            {
                firstRowIndex = iGrid1.SelectedCells[0].RowIndex;
                lastRowIndex = iGrid1.SelectedCells[iGrid1.SelectedCells.Count - 1].RowIndex;
            }

            int tableRows = table.GetLength(0);
            int tableCols = table.GetLength(1);

            if (tableRows == 0 || tableCols == 0)
            {
                MessageBox.Show("Clipboardのテーブルが不正です！\r\nrowCountまたはcolCount = 0\r\n\r\nrowCount = " + tableRows + ", colCount = " + tableCols);
                return 0;
            }

            // 単一行・単一列が選択されているときはクリップボードの大きさに広げる
            if (firstRowIndex == lastRowIndex)
            {
                // For example, a single selected row 3 with a 5-row table in a 6-row grid gives
                // min(3+4, 5) = 5, so rows 3–5 receive table rows 0–2.
                lastRowIndex = Math.Min(lastRowIndex + tableRows - 1, iGrid1.Rows.Count - 1);
            }

            if (firstColOrder == lastColOrder)
            {
                lastColOrder = Math.Min(lastColOrder + tableCols - 1, iGrid1.Cols.Count - 1);
            }

            int pastedCount = 0;      // 値が更新されたセル数
            int rejectedCount = 0;    // 値が認められなかったセル数
            int unchangedCount = 0;   // 値が変更されなかったセル数

            iGrid1.BeginUpdate();

            try
            {
                for (int rowIndex = firstRowIndex; rowIndex <= lastRowIndex; rowIndex++)
                {
                    iGRow targetRow = iGrid1.Rows[rowIndex];

                    if (targetRow.Visible && targetRow.CellStyle.ReadOnly != iGBool.True)
                    {
                        for (int colOrder = firstColOrder; colOrder <= lastColOrder; colOrder++)
                        {
                            iGCol targetCol = iGrid1.Cols.FromOrder(colOrder);

                            if (targetCol.Visible && targetCol.CellStyle.ReadOnly != iGBool.True)
                            {
                                iGCell targetCell = targetRow.Cells[targetCol.Index];

                                if (targetCell.ReadOnly != iGBool.True)
                                {
                                    // Offsets are measured from the first target row and order,
                                    // including skipped rows and columns. A 1×1 table therefore
                                    // fills every editable cell in the range with the same value.
                                    int tableRow = (rowIndex - firstRowIndex) % tableRows;
                                    int tableCol = (colOrder - firstColOrder) % tableCols;
                                    int result = SetValue(targetCell, table[tableRow, tableCol]);

                                    if (result == 0)
                                    {
                                        // Only this counter feeds the return value; the rejected
                                        // and unchanged counts feed the message box alone.
                                        pastedCount++;
                                    }
                                    if (result == 1)
                                    {
                                        rejectedCount++;
                                    }
                                    if (result == 2)
                                    {
                                        unchangedCount++;
                                    }

                                    // ユーザ指定
                                    if (MyUtil.Equals1(form, "Form3"))
                                    {
                                        // The Form3 sync passes false as its second argument, as
                                        // elsewhere in this class.
                                        Synchronize1(targetCell, false);
                                    }
                                    else if (MyUtil.Equals1(form, "Form4"))
                                    {
                                        Synchronize2(targetCell);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // The grid leaves update mode before any message box appears.
                iGrid1.EndUpdate();
            }

            string message = "";

            if (rejectedCount > 0)
            {
                message =
                    $"Type Check !\r\n\r\n" +
                    $"{rejectedCount} {((rejectedCount > 1) ? "cells" : "cell")} will not edit !";
            }

            if (unchangedCount > 0)
            {
                message +=
                    $"There are no changes made to {unchangedCount} {((unchangedCount > 1) ? "cells" : "cell")} !";
            }

            if (message.Length > 0)
            {
                MessageBox.Show(message);
            }

            // As in PasteFromClipboard, the result is the number of cells SetValue reported as
            // updated.
            return pastedCount;
        }
        #endregion
    }
}
