/*
 * Fills an iGrid with component rows and sets up its columns, cell styles, icons and drop-down
 * editors. ShowComponents1 numbers the components after any rows already in the grid and gives
 * each one a Clons list of the file names that share its part number. It then builds a DataTable
 * from them and, between BeginUpdate and EndUpdate, styles the columns and then every row. It
 * reports progress through OnProcessFinished and, once the grid is filled, runs UpdateQty,
 * Initialize1, SaveContents and SetCellColor1 in that order. Initialize2 copies three columns'
 * values into AuxValue, and Synchronize2 copies one cell's value to the rows listed in its row.
 */
using Inventor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using TenTec.Windows.iGridLib;
using MegaPart.Grid;
using AssemblyDocument = Inventor.AssemblyDocument;
using Color = System.Drawing.Color;
using MegaPart.Properties;

namespace MegaPart
{
    public static partial class MyGrid
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowComponents1(this iGrid iGrid1, List<MyComp> comps)
        {
            // Indices continue after the rows already in the grid: with 4 rows present and three
            // components, the components get 4, 5 and 6.
            for (var i = 0; i < comps.Count; i++)
            {
                comps[i].Index = iGrid1.Rows.Count + i;
            }

            OnProcessFinished(new MyEventArgs(ZipString.Get(0x614e)));
            // Grouping by PartNumber lets every component with the same part number carry the same
            // Clons text.
            var grouped = comps.GroupBy(c => c.PartNumber).ToList();
            for (var i = 0; i < grouped.Count; i++)
            {
                // A group is never empty, so Aggregate without a seed always has a first element.
                // File names A, B and C in one group join to "A, B, C", and a one-member group
                // yields just its own name.
                var clons = grouped[i].Select(c => c.FileNameCache).Aggregate((a, b) => $"{a}, {b}");
                foreach (var mc in grouped[i])
                {
                    mc.Clons = clons;
                }
            }
            // Redrawing is held off while columns and rows are restyled, and the finally block
            // runs EndUpdate even if a step throws, so the grid is not left frozen.
            iGrid1.BeginUpdate();
            try
            {
                OnProcessFinished(new MyEventArgs(ZipString.Get(0x6174)));
                var table = MyUtil.GetDataTable(comps);
                iGrid1.FillWithData(table);
                ReadLayout(iGrid1);

                var width = iGrid1.Cols[ZipString.Get(0x17ba)].Width;
                // These visibility settings come after ReadLayout, so they take effect whatever
                // the layout set.
                iGrid1.Cols[ZipString.Get(0x1184)].Visible = true;
                iGrid1.Cols[ZipString.Get(0x61a0)].Visible = false;
                iGrid1.Cols[ZipString.Get(0x3a12)].Visible = false;
                iGrid1.Cols[ZipString.Get(0x29d0)].Visible = false;
                iGrid1.Cols[ZipString.Get(0x3a04)].Visible = false;
                iGrid1.Cols[ZipString.Get(0x61ae)].Visible = false;
                iGrid1.Cols[ZipString.Get(0x297e)].Visible = false;
                iGrid1.Cols[ZipString.Get(0x611a)].Visible = false;
                iGrid1.Cols[ZipString.Get(0x521a)].Visible = false;
                iGrid1.Cols[ZipString.Get(0x61bc)].Visible = false;
                iGrid1.Cols[ZipString.Get(0x1112)].Visible = false;
                iGrid1.Cols[MC.Component].Visible = false;
                iGrid1.Cols[ZipString.Get(0x1280)].Visible = false;
                PinKeyColumns(iGrid1);

                // Each attribute is applied only when its key is a column in the grid, and the
                // rest are skipped. Matching columns get NoTextEdit and are colored by
                // editability: read-only columns get gray cells, and editable ones get blue text.
                var attributes = MyAttr.Attributes;
                for (var i = 0; i < attributes.Count; i++)
                {
                    if (iGrid1.Cols.KeyExists(attributes[i].Key))
                    {
                        iGrid1.Cols[attributes[i].Key].Visible = attributes[i].Show;
                        iGrid1.Cols[attributes[i].Key].CellStyle.TypeFlags = iGCellTypeFlags.NoTextEdit;
                        if (iGrid1.Cols[attributes[i].Key].CellStyle.ReadOnly == iGBool.True)
                        {
                            iGrid1.Cols[attributes[i].Key].CellStyle.ForeColor = SystemColors.WindowText;
                            iGrid1.Cols[attributes[i].Key].CellStyle.BackColor = Color.Gainsboro;
                            iGrid1.Cols[attributes[i].Key].ColHdrStyle.ForeColor = SystemColors.WindowText;
                        }
                        else
                        {
                            iGrid1.Cols[attributes[i].Key].CellStyle.ForeColor = Color.Blue;
                            // An editable attribute's header is blue when its Order equals the
                            // compared string, and bold red otherwise, with a new Font built for
                            // each such column.
                            if (attributes[i].Order == ZipString.Get(0x48da))
                            {
                                iGrid1.Cols[attributes[i].Key].ColHdrStyle.ForeColor = Color.Blue;
                            }
                            else
                            {
                                iGrid1.Cols[attributes[i].Key].ColHdrStyle.Font = new Font(iGrid1.Font, FontStyle.Bold);
                                iGrid1.Cols[attributes[i].Key].ColHdrStyle.ForeColor= Color.Red;
                            }
                        }
                    }
                }
                // The 0x1184 column becomes a fixed icon column: 23 pixels wide, no caption, no
                // sorting, not resizable or movable, and editable with one click.
                iGrid1.Cols[ZipString.Get(0x1184)].Width = 23;
                iGrid1.Cols[ZipString.Get(0x1184)].Text = null;
                iGrid1.Cols[ZipString.Get(0x1184)].SortType = iGSortType.None;
                iGrid1.Cols[ZipString.Get(0x1184)].AllowSizing = false;
                iGrid1.Cols[ZipString.Get(0x1184)].AllowMoving = false;
                iGrid1.Cols[ZipString.Get(0x1184)].CellStyle.SingleClickEdit = iGBool.True;
                iGrid1.Cols[ZipString.Get(0x1184)].CellStyle.ImageAlign = iGContentAlignment.MiddleCenter;

                iGrid1.Cols[ZipString.Get(0x1120)].AllowMoving = false;
                // The 0x11de column gets the same fixed icon layout, with image 5 in its header.
                iGrid1.Cols[ZipString.Get(0x11de)].Width = 23;
                iGrid1.Cols[ZipString.Get(0x11de)].Text = null;
                iGrid1.Cols[ZipString.Get(0x11de)].ImageIndex = 5;
                iGrid1.Cols[ZipString.Get(0x11de)].CellStyle.ImageAlign = iGContentAlignment.MiddleCenter;
                iGrid1.Cols[ZipString.Get(0x11de)].AllowSizing = false;
                iGrid1.Cols[ZipString.Get(0x11de)].AllowMoving = false;
                iGrid1.Cols[ZipString.Get(0x11de)].SortType = iGSortType.None;
                iGrid1.Cols[ZipString.Get(0x11de)].ColHdrStyle.ImageAlign = iGContentAlignment.MiddleCenter;

                OnProcessFinished(new MyEventArgs(ZipString.Get(0x61ce)));
                // The image order must follow BOMStructureEnum from kDefaultBOMStructure onward,
                // because image indices below are computed as an enum value minus
                // kDefaultBOMStructure.
                var list = new iGDropDownList();
                list.ImageList = new ImageList();
                list.ImageList.Images.Add(Resources.bom_default);
                list.ImageList.Images.Add(Resources.bom_normal);
                list.ImageList.Images.Add(Resources.bom_phantom);
                list.ImageList.Images.Add(Resources.bom_reference);
                list.ImageList.Images.Add(Resources.bom_purchase);
                list.ImageList.Images.Add(Resources.bom_inseparable);
                iGrid1.Cols[ZipString.Get(0x1148)].SortType = iGSortType.None;
                iGrid1.Cols[ZipString.Get(0x1148)].CellStyle.ImageAlign = iGContentAlignment.MiddleLeft;
                iGrid1.Cols[ZipString.Get(0x1148)].CellStyle.DropDownControl = list;
                iGrid1.Cols[ZipString.Get(0x1148)].CellStyle.TypeFlags = iGCellTypeFlags.ComboPreferValue;
                iGrid1.Cols[ZipString.Get(0x1148)].CellStyle.ForeColor = Color.Blue;
                iGrid1.Cols[ZipString.Get(0x1148)].ColHdrStyle.ForeColor = Color.Blue;
                var enums = Enum.GetValues(typeof(BOMStructureEnum));
                foreach (BOMStructureEnum it in enums)
                {
                    var item = new iGDropDownListItem();
                    var s = it.ToString();
                    // Keeps the characters from index 1 up to, but not including, the first
                    // occurrence of the marker string. Every enum name must contain the marker: if
                    // it is missing, IndexOf returns -1, the length becomes -2 and Substring
                    // throws.
                    s = s.Substring(1, s.IndexOf(ZipString.Get(0x6204)) - 1);
                    item.Value = s;
                    item.Text = s;
                    // Subtracting two enum values gives the offset from kDefaultBOMStructure,
                    // which is the item's position in the image list.
                    item.ImageIndex = it - BOMStructureEnum.kDefaultBOMStructure;
                    // Enum.GetValues returns values sorted by underlying value, so with N values
                    // only the first N - 1 become items and the highest is left out.
                    if (list.Items.Count < enums.Length - 1)
                    {
                        list.Items.Add(item);
                    }
                }

                OnProcessFinished(new MyEventArgs(ZipString.Get(0x620a)));
                iGrid1.Cols[ZipString.Get(0x5206)].CellStyle.TypeFlags = iGCellTypeFlags.ComboPreferValue;
                iGrid1.Cols[ZipString.Get(0x5206)].CellStyle.ForeColor = Color.Blue;
                iGrid1.Cols[ZipString.Get(0x5206)].ColHdrStyle.ForeColor = Color.Blue;
                foreach (iGRow row in iGrid1.Rows)
                {
                    // The format arguments are the one-based row number and the row count: the
                    // first of 20 rows passes 1 and 20.
                    OnProcessFinished(new MyEventArgs(string.Format(ZipString.Get(0x624a), row.Index + 1, iGrid1.Rows.Count)));
                    // The cast unboxes, so the cell must hold an int, and a null or any other
                    // numeric type throws here.
                    row.Level = (int)row.Cells[ZipString.Get(0x61a0)].Value;
                    foreach (iGCell cell in row.Cells)
                    {
                        // A fresh style per cell lets later per-cell settings, such as ReadOnly,
                        // apply to that cell alone. The column's read-only flag is copied in
                        // first.
                        cell.Style = new iGCellStyle();
                        if (cell.Col.CellStyle.ReadOnly == iGBool.True)
                        {
                            cell.Style.ReadOnly = iGBool.True;
                        }
                    }
                    // Cells in the 0x1184 column stay editable even in a read-only column.
                    row.Cells[ZipString.Get(0x1184)].Style.ReadOnly = iGBool.False;
                    // The BOM image uses the same offset mapping as the drop-down, based on the
                    // text in the 0x611a column.
                    row.Cells[ZipString.Get(0x1148)].ImageIndex = MyCad.GetBOMStructure(row.Cells[ZipString.Get(0x611a)].Text) - BOMStructureEnum.kDefaultBOMStructure;
                    // The text is lowercased so the suffix tests below ignore case.
                    var s = row.Cells[ZipString.Get(0x3a12)].Text.ToLower();
                    
                    // Branch order matters: a true flag in the 0x29d0 column wins over the suffix
                    // tests and makes the row read-only with image 3. Otherwise the suffix picks
                    // image 1 with a hidden tree button, or image 2, or image 4 for anything else.
                    if ((bool)row.Cells[ZipString.Get(0x29d0)].Value)
                    {
                        row.TreeButton = iGTreeButtonState.Visible;
                        row.CellStyle.ReadOnly = iGBool.True;
                        row.Cells[ZipString.Get(0x1120)].ImageIndex = 3;
                    }
                    else if (s.EndsWith(ZipString.Get(0x628c)))
                    {
                        row.TreeButton = iGTreeButtonState.Hidden;
                        row.Cells[ZipString.Get(0x1120)].ImageIndex = 1;
                    }
                    else if (s.EndsWith(ZipString.Get(0x6298)))
                    {
                        row.TreeButton = iGTreeButtonState.Visible;
                        row.Cells[ZipString.Get(0x1120)].ImageIndex = 2;
                    }
                    else
                    {
                        row.TreeButton = iGTreeButtonState.Visible;
                        row.Cells[ZipString.Get(0x1120)].ImageIndex = 4;
                    }

                    // The 0x61ae text picks the 0x11de icon: image 5 or 6 for the two compared
                    // values, and 0 for anything else.
                    if (MyUtil.Equals1(row.Cells[ZipString.Get(0x61ae)].Text, ZipString.Get(0x4dc0)))
                    {
                        row.Cells[ZipString.Get(0x11de)].ImageIndex = 5;
                    }
                    else if (MyUtil.Equals1(row.Cells[ZipString.Get(0x61ae)].Text, ZipString.Get(0x3326)))
                    {
                        row.Cells[ZipString.Get(0x11de)].ImageIndex = 6;
                    }
                    else
                    {
                        row.Cells[ZipString.Get(0x11de)].ImageIndex = 0;
                    }

                    // Only rows whose component cell holds a MyComp with a non-null Part are
                    // changed here, and other rows keep the column-wide settings.
                    if (row.Cells[MC.Component].Value is MyComp comp)
                    {
                        if (comp.Part != null)
                        {
                            // A non-virtual part whose document is an assembly gets blank 0x521a
                            // and 0x5206 values and a read-only 0x5206 cell. Every other part gets
                            // its own drop-down of its Materials, each name serving as both value
                            // and text.
                            if (!comp.Part.IsVirtual && comp.Part.Document is AssemblyDocument)
                            {
                                row.Cells[ZipString.Get(0x521a)].Value = row.Cells[ZipString.Get(0x5206)].Value = "";
                                row.Cells[ZipString.Get(0x5206)].Style = new iGCellStyle();
                                row.Cells[ZipString.Get(0x5206)].Style.ReadOnly = iGBool.True;
                            }
                            else
                            {
                                var materials = new iGDropDownList();
                                foreach (string it in comp.Part.Materials)
                                {
                                    materials.Items.Add(new iGDropDownListItem(it, it));
                                }

                                row.Cells[ZipString.Get(0x5206)].DropDownControl = materials;
                            }
                        }
                    }
                }

                var cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
                // Each DateTime column is formatted with the current culture's short date pattern
                // between two fixed pieces of text and is edited through a DateCellEditor.
                foreach (iGCol col in iGrid1.Cols)
                {
                    if (col.CellStyle.ValueType == typeof(DateTime))
                    {
                        col.CellStyle.FormatProvider = cultureInfo;
                        col.CellStyle.FormatString = ZipString.Get(0x62a4) + cultureInfo.DateTimeFormat.ShortDatePattern + ZipString.Get(0x62ae);
                        var editor = new DateCellEditor();
                        if (editor.EditControl is DateTimePicker picker)
                        {
                            // Sets the earliest date the picker will accept.
                            picker.MinDate = new DateTime(1753, 01, 01);
                        }
                        col.CellStyle.CustomEditor = editor;
                    }
                }

                var width2 = iGrid1.Cols[ZipString.Get(0x17ba)].Width;
            }
            finally
            {
                iGrid1.EndUpdate();
            }

            // These steps run after EndUpdate, on the fully filled and styled grid.
            OnProcessFinished(new MyEventArgs(ZipString.Get(0x62b4)));
            UpdateQty(iGrid1);
            Initialize1(iGrid1);
            SaveContents(iGrid1);

            OnProcessFinished(new MyEventArgs(ZipString.Get(0x62ec)));
            SetCellColor1(iGrid1);
        }

        /// <summary>
        /// Clears the grid's Tag and copies the current Value into AuxValue for every cell in the
        /// 0x3a04, 0x61bc and 0x297e columns. AuxValue then keeps that value until it is assigned
        /// again, even if Value changes later.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Initialize2(this iGrid iGrid1)
        {
            iGrid1.Tag = null;
            foreach (iGCell cell in iGrid1.Cells)
            {
                if (cell.ColKey == ZipString.Get(0x3a04) || cell.ColKey == ZipString.Get(0x61bc) || cell.ColKey == ZipString.Get(0x297e))
                {
                    cell.AuxValue = cell.Value;
                }
            }
        }

        /// <summary>
        /// Copies this cell's value into the same column of every row whose index is listed,
        /// comma-separated, in the row's 0x1280 cell; "3, 7" updates rows 3 and 7. int.Parse
        /// accepts spaces around each number but throws on empty text, and every index must be a
        /// valid row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Synchronize2(this iGCell cell)
        {
            var rows = cell.Row.Cells[ZipString.Get(0x1280)].Text.Split(',').Select(int.Parse).ToList();
            foreach (var i in rows)
            {
                // The source is this cell itself, since cell.Row.Cells[cell.ColIndex] is the cell
                // passed in.
                cell.Grid.Rows[i].Cells[cell.ColIndex].Value = cell.Row.Cells[cell.ColIndex].Value;
            }
        }
    }
}
