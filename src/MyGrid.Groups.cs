/*
 * Keeps a grid's related rows consistent and tracks their edits, storing all shared state in the
 * grid and its cells. A stack of value snapshots lives in the grid's Tag, and each cell's AuxValue
 * or a companion column holds the baseline that later comparisons use. Edits made in one row are
 * copied to every row whose index appears in that row's comma-separated group cell. Quantities are
 * multiplied up the parent chain and summed across rows that match on two key columns. A colouring
 * pass then locks unchecked rows back to their baselines and marks cells in checked rows that
 * differ from those baselines.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Drawing;
using TenTec.Windows.iGridLib;

namespace MegaPart
{
    public static partial class MyGrid
    {
        /// <summary>
        /// Pushes a snapshot of every cell value, keyed by Point(row id, column index). The row id
        /// is read from a fixed id column rather than taken from the row position, so a snapshot
        /// maps back to the same logical row wherever that row sits later.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveContents(this iGrid iGrid1)
        {
            // An empty grid pushes nothing, and if no stack exists yet, none is created.
            if (iGrid1.Rows.Count == 0) return;
            if (iGrid1.Tag == null)
            {
                // The stack is created lazily on the first save. Initialize1 sets Tag back to
                // null, so the next save starts a fresh history.
                iGrid1.Tag = new Stack<Dictionary<Point, object>>();
            }

            var tag = iGrid1.Tag as Stack<Dictionary<Point, object>>;
            var dict = new Dictionary<Point, object>();

            for (int i = 0; i < iGrid1.Rows.Count; i++)
            {
                // The id cell must hold a boxed int, or this cast throws.
                int rowid = (int)iGrid1.Rows[i].Cells[$"{(char)0xfffa}{(char)0xfffa}"].Value;
                foreach (iGCell cell in iGrid1.Rows[i].Cells)
                {
                    var p = new System.Drawing.Point(rowid, cell.ColIndex);
                    // Assigning through the indexer overwrites duplicate keys, so if two rows
                    // share an id, the later row's values are the ones kept.
                    dict[p] = cell.Value;
                }
            }

            tag.Push(dict);
        }

        /// <summary>
        /// The top of the stack counts as the current state, so undo pops it and restores the
        /// snapshot beneath it. For example, after saves A, B and C, the first undo restores B, the
        /// second restores A, and the third does nothing because only one snapshot is left.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UndoContents(this iGrid iGrid1)
        {
            var tag = iGrid1.Tag as Stack<Dictionary<Point, object>>;
            if (tag == null || tag.Count == 1) return;
            tag.Pop();
            var dict = tag.Peek();

            for (int i = 0; i < iGrid1.Rows.Count; i++)
            {
                int rowid = (int)iGrid1.Rows[i].Cells[$"{(char)0xfffa}{(char)0xfffa}"].Value;
                foreach (iGCell cell in iGrid1.Rows[i].Cells)
                {
                    var p = new System.Drawing.Point(rowid, cell.ColIndex);
                    // Every current row id and column must have been present when the snapshot was
                    // taken, otherwise the dictionary indexer throws for the missing key.
                    cell.Value = dict[p];
                }
            }
        }

        /// <summary>
        /// Copies the edited cell's value into the matching column of each row listed in this row's
        /// group cell. With reset, it also writes the baseline, either into a companion column or
        /// into the target cell's AuxValue, so the copied value no longer shows as changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Synchronize11(this iGCell cell, bool reset)
        {
            // Grids without the group column have nothing to synchronize.
            if (!cell.Grid.Cols.KeyExists($"{(char)0xfffa}{(char)0xfff9}"))
            {
                return;
            }

            // 주문수량
            if (cell.ColKey.Equals($"{(char)0xfffa}{(char)0xfff8}"))
            {
                // An edited cell in this column whose text contains the marker is not propagated
                // at all.
                if (cell.Text.Contains($"{(char)0xfffb}{(char)0xfffc}{(char)0xfffc}") ||
                     cell.Text.Contains($"{(char)0xfffb}{(char)0xfffc}{(char)0xfffc}"))
                    return;
            }

            if (cell.ColKey.Equals($"{(char)0xfffa}{(char)0xfffc}{(char)0xfff8}"))
            {
                if (cell.Text.Contains($"{(char)0xfffb}{(char)0xfffc}{(char)0xfffc}") ||
                     cell.Text.Contains($"{(char)0xfffb}{(char)0xfffc}{(char)0xfffc}"))
                    return;
            }

            // The group text is parsed as row positions, for example "3,7,12" gives rows 3, 7 and
            // 12. Empty or non-numeric text makes int.Parse throw.
            var groupRowList = cell.Row.Cells[$"{(char)0xfffa}{(char)0xfff9}"].Text.Split(',').Select(int.Parse).ToList();
            foreach (var rowIndex in groupRowList)
            {
                // 주문수량
                if (cell.ColKey.Equals($"{(char)0xfffa}{(char)0xfff8}"))
                {
                    // 제조사사양과 자사코드는 제외한다.
                    if (!cell.Grid.Rows[rowIndex].Cells[cell.ColIndex].Text.Contains($"{(char)0xfffb}{(char)0xfffc}{(char)0xfffc}") &&
                        !cell.Grid.Rows[rowIndex].Cells[cell.ColIndex].Text.Contains($"{(char)0xfffb}{(char)0xfffc}{(char)0xfffc}"))
                    {
                        // Target rows whose own cell contains the marker keep their value; only
                        // the other listed rows receive the copy.
                        cell.Grid.Rows[rowIndex].Cells[$"{(char)0xfffa}{(char)0xfff8}"].Value = cell.Row.Cells[cell.ColIndex].Value;

                        // 완료시점인 경우 주문수량을 실제주문수량에 복사한다.
                        if (reset)
                        {
                            // Writing the companion column as well makes value and companion
                            // equal, which SetCellColor1 then paints as unchanged.
                            cell.Grid.Rows[rowIndex].Cells[$"{(char)0xfffa}{(char)0xfffc}{(char)0xfff8}"].Value = cell.Row.Cells[cell.ColIndex].Value;
                        }
                    }
                }
                else if (cell.ColKey.Equals($"{(char)0xfffa}{(char)0xffff}{(char)0xfffb}"))
                {
                    cell.Grid.Rows[rowIndex].Cells[$"{(char)0xfffa}{(char)0xffff}{(char)0xfffb}"].Value = cell.Row.Cells[cell.ColIndex].Value;
                    if (reset)
                    {
                        cell.Grid.Rows[rowIndex].Cells[$"{(char)0xfffa}{(char)0xffff}{(char)0xfffc}"].Value = cell.Row.Cells[cell.ColIndex].Value;
                    }
                }
                else
                {
                    cell.Grid.Rows[rowIndex].Cells[cell.ColIndex].Value = cell.Row.Cells[cell.ColIndex].Value;
                    if (reset)
                    {
                        // For ordinary columns the baseline is the target cell's own AuxValue.
                        cell.Grid.Rows[rowIndex].Cells[cell.ColIndex].AuxValue = cell.Row.Cells[cell.ColIndex].Value;
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies this row's quantity by the quantity of every ancestor. For example, a row
        /// with 2 under a parent with 3 under a root with 4 gives 24. Each value must be a boxed
        /// int, and int multiplication wraps silently on overflow unless checked arithmetic is
        /// enabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetSetQty(this iGRow row)
        {
            var qty = (int)row.Cells[$"{(char)0xfffa}{(char)0xfff9}{(char)0xfff4}"].Value;
            for (iGRow p = row.Parent; p != null; p = p.Parent)
            {
                qty *= (int)p.Cells[$"{(char)0xfffa}{(char)0xfff9}{(char)0xfff4}"].Value;
            }
            return qty;
        }
        /// <summary>
        /// Two rows match only when both of their key-column texts compare equal through
        /// MyUtil.Equals1. The second comparison runs only if the first one passes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public static bool Equals1(this iGRow row, iGRow other)
        {
            string lhs = row.Cells[$"{(char)0xfffa}{(char)0xfff8}{(char)0xfff4}"].Text;
            string rhs = other.Cells[$"{(char)0xfffa}{(char)0xfff8}{(char)0xfff4}"].Text;
            if (!MyUtil.Equals1(lhs, rhs)) return false;
            lhs = row.Cells[$"{(char)0xfffa}{(char)0xfff8}"].Text;
            rhs = other.Cells[$"{(char)0xfffa}{(char)0xfff8}"].Text;
            return MyUtil.Equals1(lhs, rhs);
        }
        /// <summary>
        /// The first pass stores each row's chained product. The second pass sums those products
        /// over all rows matching a row and writes that total into each of them. For example, three
        /// matching rows with products 2, 6 and 4 each receive 12. Each row rescans the whole grid
        /// twice, so the work grows with the square of the row count.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        /// <summary>
        /// 그리드의 내용물의 내용에 따라 필요한 수량을 서로 조절한다.
        /// </summary>
        /// <param name="iGrid1">그리드</param>
        public static void UpdateQty(this iGrid iGrid1)
        {

            // Redraw is suspended during the writes, and the finally block resumes it even if a
            // cast throws partway through.
            iGrid1.BeginUpdate();
            try
            {
                foreach (iGRow row in iGrid1.Rows)
                {
                    // Recomputed per row instead of being read back from the stored column, so the
                    // second pass does not depend on the order of rows.
                    var qty = row.GetSetQty();
                    row.Cells[$"{(char)0xfffa}{(char)0xfff9}{(char)0xfff5}"].Value = qty;
                }

                foreach (iGRow row in iGrid1.Rows)
                {
                    // 나의 비교 조건에 부합하는 동일한 Row
                    var totalQty = iGrid1.Rows.Cast<iGRow>().Where(r => row.Equals1(r)).Sum(r => r.GetSetQty());

                    foreach (var r in iGrid1.Rows.Cast<iGRow>().Where(r => row.Equals1(r)))
                    {
                        r.Cells[$"{(char)0xfffa}{(char)0xfff9}{(char)0xfff6}"].Value = totalQty;
                    }
                }
            }
            finally
            {
                iGrid1.EndUpdate();
            }
        }

        /// <summary>
        /// Clears the undo history and records each cell's current value as its baseline. The two
        /// skipped columns keep their baselines in companion columns instead, as the reset branches
        /// and the colouring pass expect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Initialize1(this iGrid iGrid1)
        {
            iGrid1.Tag = null;

            foreach (iGCell cell in iGrid1.Cells)
            {
                if (cell.ColKey == $"{(char)0xfffa}{(char)0xfff8}" ||
                    cell.ColKey == $"{(char)0xfffa}{(char)0xffff}{(char)0xfffb}")
                    continue;

                cell.AuxValue = cell.Value;
            }
        }

        /// <summary>
        /// Returns how many group rows were written. It returns 0 when the value is excluded or the
        /// grid has no group column.
        /// Unlike Synchronize11, this checks the rows' own exclusion text on the edited cell only,
        /// after upper-casing it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Synchronize1(this iGCell cell, bool reset = false)
        {
            if (!cell.Grid.Cols.KeyExists($"{(char)0xfffa}{(char)0xfff9}"))
            {
                return 0;
            }

            // 주문수량
            if (cell.ColKey.Equals($"{(char)0xfffa}{(char)0xfff8}"))
            {
                // Only this one column is checked for the marker here, and the listed target rows'
                // own text is not checked.
                if (cell.Text.ToUpper().Contains($"{(char)0xfffb}{(char)0xfffc}{(char)0xfffc}") ||
                     cell.Text.ToUpper().Contains($"{(char)0xfffb}{(char)0xfffc}{(char)0xfffc}"))
                    return 0;
            }

            // Counts once per listed index, including repeats: "4,4,9" gives 3.
            int count = 0;
            // 같은 자재기호 형태를 모두 바꾼다.
            var groupRowList = cell.Row.Cells[$"{(char)0xfffa}{(char)0xfff9}"].Text.Split(',').Select(int.Parse).ToList();
            foreach (var rowIndex in groupRowList)
            {
                // 주문수량
                if (cell.ColKey.Equals($"{(char)0xfffa}{(char)0xfff8}"))
                {
                    cell.Grid.Rows[rowIndex].Cells[$"{(char)0xfffa}{(char)0xfff8}"].Value = cell.Value;
                    if (reset)
                    {
                        cell.Grid.Rows[rowIndex].Cells[$"{(char)0xfffa}{(char)0xfffc}{(char)0xfff8}"].Value = cell.Value;
                    }
                    ++count;
                }
                else if (cell.ColKey.Equals($"{(char)0xfffa}{(char)0xffff}{(char)0xfffb}"))
                {
                    cell.Grid.Rows[rowIndex].Cells[$"{(char)0xfffa}{(char)0xffff}{(char)0xfffb}"].Value = cell.Value;
                    if (reset)
                    {
                        cell.Grid.Rows[rowIndex].Cells[$"{(char)0xfffa}{(char)0xffff}{(char)0xfffc}"].Value = cell.Value;
                    }
                    ++count;
                }
                else
                {
                    // Copies cell.Value directly, which is the same cell that Synchronize11
                    // reaches through cell.Row.
                    cell.Grid.Rows[rowIndex].Cells[cell.ColIndex].Value = cell.Value;
                    if (reset)
                    {
                        cell.Grid.Rows[rowIndex].Cells[cell.ColIndex].AuxValue = cell.Value;
                    }
                    ++count;
                }
            }

            return count;
        }

        /// <summary>
        /// Runs two passes under suspended redraw. The first pass makes checked rows editable with
        /// a window background, and makes unchecked rows read-only and grey with their values
        /// restored from baseline. The second pass colours editable cells in checked rows: yellow
        /// for DBNull, aquamarine when a value differs from its baseline, and the window colour
        /// when it matches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetCellColor1(this iGrid iGrid1)
        {
            iGrid1.BeginUpdate();
            try
            {
                foreach (iGRow row in iGrid1.Rows)
                {
                    // Both flag cells must hold boxed bools. A row whose first flag is true is
                    // forced unchecked, so it always ends up locked and restored.
                    if ((bool)row.Cells[$"{(char)0xfffa}{(char)0xffff}{(char)0xfff7}"].Value)
                    {
                        row.Cells[$"{(char)0xfffa}{(char)0xffff}{(char)0xfffe}"].Value = false;
                    }

                    if ((bool)row.Cells[$"{(char)0xfffa}{(char)0xffff}{(char)0xfffe}"].Value)
                    {
                        // The background is reset here so that cells the second pass skips keep a
                        // neutral colour.
                        row.CellStyle.ReadOnly = iGBool.False;
                        foreach (var cell in row.Cells)
                        {
                            ((iGCell)cell).BackColor = SystemColors.Window;
                        }
                    }
                    else
                    {
                        row.CellStyle.ReadOnly = iGBool.True;
                        foreach (var cell in row.Cells)
                        {
                            ((iGCell)cell).BackColor = Color.Gainsboro;
                        }
                        foreach (iGCell cell in row.Cells)
                        {
                            // The check cell itself is never reverted, so the row can still be
                            // re-checked later.
                            if (cell.ColKey == $"{(char)0xfffa}{(char)0xffff}{(char)0xfffe}")
                            {
                                continue;
                            }

                            if (cell.ColKey == $"{(char)0xfffa}{(char)0xfff8}")
                            {
                                // 실제주문수량
                                cell.Value = row.Cells[$"{(char)0xfffa}{(char)0xfffc}{(char)0xfff8}"].Value;
                            }
                            else if (cell.ColKey == $"{(char)0xfffa}{(char)0xffff}{(char)0xfffb}")
                            {
                                cell.Value = row.Cells[$"{(char)0xfffa}{(char)0xffff}{(char)0xfffc}"].Value;
                            }
                            else
                            {
                                // Companion columns fall through to here as well and revert to the
                                // AuxValue that Initialize1 gave them.
                                cell.Value = cell.AuxValue;
                            }
                        }
                    }
                }

                // The second pass skips columns whose style is read-only, so this column is
                // unlocked temporarily to let its cells be coloured.
                if (iGrid1.Cols.KeyExists($"{(char)0xfffa}{(char)0xfff8}{(char)0xfff2}"))
                {
                    iGrid1.Cols[$"{(char)0xfffa}{(char)0xfff8}{(char)0xfff2}"].CellStyle.ReadOnly = iGBool.False;
                }

                try
                {
                    foreach (iGRow row in iGrid1.Rows)
                    {
                        if ((bool)row.Cells[$"{(char)0xfffa}{(char)0xffff}{(char)0xfffe}"].Value)
                        {
                            foreach (iGCell cell in row.Cells)
                            {
                                // Cells in read-only columns keep the window background set by the
                                // first pass.
                                if (cell.Col.CellStyle != null &&
                                    cell.Col.CellStyle.ReadOnly == iGBool.True)
                                    continue;

                                // Companion columns hold the baselines rather than edited values,
                                // so they are never coloured.
                                if (cell.ColKey == $"{(char)0xfffa}{(char)0xfffc}{(char)0xfff8}") // 실제주문수량
                                {
                                    continue;
                                }
                                else if (cell.ColKey == $"{(char)0xfffa}{(char)0xffff}{(char)0xfffc}")
                                {
                                    continue;
                                }

                                // DBNull is painted yellow before any comparison is made.
                                if (cell.Value == System.DBNull.Value)
                                {
                                    cell.BackColor = Color.Yellow;
                                }
                                else if (cell.Value != null)
                                {
                                    if (cell.ColKey == $"{(char)0xfffa}{(char)0xfff8}")
                                    {
                                        var cell1 = cell.Row.Cells[$"{(char)0xfffa}{(char)0xfffc}{(char)0xfff8}"];
                                        // The comparison uses Object.Equals on boxed values, so
                                        // equal numbers of different types count as changed, for
                                        // example 5 as an int against 5 as a decimal.
                                        if (cell.Value.Equals(cell1.Value))
                                        {
                                            cell.BackColor = SystemColors.Window;
                                        }
                                        else
                                        {
                                            cell.BackColor = Color.Aquamarine;
                                        }
                                    }
                                    else if (cell.ColKey == $"{(char)0xfffa}{(char)0xffff}{(char)0xfffb}")
                                    {
                                        var cell1 = cell.Row.Cells[$"{(char)0xfffa}{(char)0xffff}{(char)0xfffc}"];
                                        if (cell.Value.Equals(cell1.Value))
                                        {
                                            cell.BackColor = SystemColors.Window;
                                        }
                                        else
                                        {
                                            cell.BackColor = Color.Aquamarine;
                                        }
                                    }
                                    else if (cell.Value.Equals(cell.AuxValue))
                                    {
                                        cell.BackColor = SystemColors.Window;
                                    }
                                    else
                                    {
                                        cell.BackColor = Color.Aquamarine;
                                    }
                                }
                                else
                                {
                                    // A null value counts as unchanged unless its baseline is
                                    // DBNull.
                                    if (cell.AuxValue != System.DBNull.Value)
                                    {
                                        cell.BackColor = SystemColors.Window;
                                    }
                                    else
                                    {
                                        cell.BackColor = Color.Aquamarine;
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Relocking inside finally leaves this column read-only after every call, even
                    // when a cast throws during the pass.
                    if (iGrid1.Cols.KeyExists($"{(char)0xfffa}{(char)0xfff8}{(char)0xfff2}"))
                    {
                        iGrid1.Cols[$"{(char)0xfffa}{(char)0xfff8}{(char)0xfff2}"].CellStyle.ReadOnly = iGBool.True;
                    }
                }
            }
            finally
            {
                iGrid1.EndUpdate();
            }
        }
        /// <summary>
        /// Makes all columns movable, then places six key columns at display orders 0 to 5 in the
        /// order listed and fixes them there. Every other column stays movable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void PinKeyColumns(this iGrid iGrid1)
        {
            foreach (iGCol col in iGrid1.Cols)
            {
                col.AllowMoving = true;
            }

            iGrid1.Cols[$"{(char)0xfffa}{(char)0xffff}{(char)0xfffe}"].Order = 0;
            iGrid1.Cols[$"{(char)0xfffa}{(char)0xfff8}{(char)0xfff2}"].Order = 1;
            iGrid1.Cols[$"{(char)0xfffa}{(char)0xfff4}{(char)0xffff}"].Order = 2;
            iGrid1.Cols[$"{(char)0xfffa}{(char)0xfff9}{(char)0xfff4}"].Order = 3;
            iGrid1.Cols[$"{(char)0xfffa}{(char)0xfff9}{(char)0xfff5}"].Order = 4;
            iGrid1.Cols[$"{(char)0xfffa}{(char)0xfff9}{(char)0xfff6}"].Order = 5;

            iGrid1.Cols[$"{(char)0xfffa}{(char)0xffff}{(char)0xfffe}"].AllowMoving = false; // 체크
            iGrid1.Cols[$"{(char)0xfffa}{(char)0xfff8}{(char)0xfff2}"].AllowMoving = false; // 자사코드
            iGrid1.Cols[$"{(char)0xfffa}{(char)0xfff4}{(char)0xffff}"].AllowMoving = false; // 자재코드
            iGrid1.Cols[$"{(char)0xfffa}{(char)0xfff9}{(char)0xfff4}"].AllowMoving = false; // 실소요량
            iGrid1.Cols[$"{(char)0xfffa}{(char)0xfff9}{(char)0xfff5}"].AllowMoving = false; // 상위소요량
            iGrid1.Cols[$"{(char)0xfffa}{(char)0xfff9}{(char)0xfff6}"].AllowMoving = false; // 총실소요량
        }
    }
}
