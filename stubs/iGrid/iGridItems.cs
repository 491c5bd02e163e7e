// Stand-in for the third-party grid control (TenTec iGrid): a replacement written from the add-in's
// calls. This file holds the columns, rows, cells, their collections, the styles, the drop-down
// list, the custom editor base and the small setting objects the grid exposes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TenTec.Windows.iGridLib
{
    /// <summary>
    /// Base of the cell styles. A style tells the grid it belongs to when a value changes, so the
    /// grid repaints.
    /// </summary>
    public abstract class iGStyleBase
    {
        internal iGrid Owner;
        private iGDropDownList dropDownControl;

        public iGDropDownList DropDownControl
        {
            get { return dropDownControl; }
            set { dropDownControl = value; Changed(); }
        }

        protected void Changed()
        {
            Owner?.Redraw();
        }
    }

    /// <summary>
    /// Cell style. An unset value (Inherit, Color.Empty, null, zero) is taken from the next style
    /// in the chain cell, row, column, grid default.
    /// </summary>
    public class iGCellStyle : iGStyleBase
    {
        private iGBool readOnly;
        private iGBool singleClickEdit;
        private Color backColor;
        private Color foreColor;
        private iGCellTypeFlags typeFlags;
        private string formatString;
        private IFormatProvider formatProvider;
        private iGContentAlignment imageAlign;
        private iGCellEditorBase customEditor;
        private Type valueType;

        public iGCellStyle()
        {
        }

        public iGCellStyle(bool isDefault)
        {
        }

        public iGBool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; Changed(); }
        }

        public iGBool SingleClickEdit
        {
            get { return singleClickEdit; }
            set { singleClickEdit = value; Changed(); }
        }

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; Changed(); }
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; Changed(); }
        }

        public iGCellTypeFlags TypeFlags
        {
            get { return typeFlags; }
            set { typeFlags = value; Changed(); }
        }

        /// <summary>
        /// A composite format such as "{0:D3}", or a plain format such as "yyyy/MM/dd".
        /// </summary>
        public string FormatString
        {
            get { return formatString; }
            set { formatString = value; Changed(); }
        }

        public IFormatProvider FormatProvider
        {
            get { return formatProvider; }
            set { formatProvider = value; Changed(); }
        }

        public iGContentAlignment ImageAlign
        {
            get { return imageAlign; }
            set { imageAlign = value; Changed(); }
        }

        public iGCellEditorBase CustomEditor
        {
            get { return customEditor; }
            set { customEditor = value; Changed(); }
        }

        public Type ValueType
        {
            get { return valueType; }
            set { valueType = value; Changed(); }
        }
    }

    /// <summary>
    /// Column header style; unset values come from the grid's default header style.
    /// </summary>
    public class iGColHdrStyle
    {
        internal iGrid Owner;
        private Color foreColor;
        private Font font;
        private iGContentAlignment imageAlign;
        private iGColHdrFlags flags;

        public iGColHdrStyle(bool isDefault)
        {
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; Owner?.Redraw(); }
        }

        public Font Font
        {
            get { return font; }
            set { font = value; Owner?.Redraw(); }
        }

        public iGContentAlignment ImageAlign
        {
            get { return imageAlign; }
            set { imageAlign = value; Owner?.Redraw(); }
        }

        public iGColHdrFlags Flags
        {
            get { return flags; }
            set { flags = value; Owner?.Redraw(); }
        }
    }

    public class iGDropDownListItem
    {
        public iGDropDownListItem()
        {
        }

        public iGDropDownListItem(object value, string text)
        {
            Value = value;
            Text = text;
        }

        public object Value { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Index into the list's ImageList; -1 for none.
        /// </summary>
        public int ImageIndex { get; set; } = -1;
    }

    public class iGDropDownListItemCollection : List<iGDropDownListItem>
    {
        public void Add(object value, string text)
        {
            Add(new iGDropDownListItem(value, text));
        }
    }

    /// <summary>
    /// A list the user picks a cell value from. A cell that has one shows the text of the item
    /// whose Value equals the cell value, and its images come from the list's ImageList.
    /// </summary>
    public class iGDropDownList
    {
        public iGDropDownListItemCollection Items { get; } = new iGDropDownListItemCollection();

        public ImageList ImageList { get; set; }
    }

    /// <summary>
    /// Base of a custom cell editor: the grid places EditControl over the cell, hands it the
    /// cell's value (or text) and reads Value back when the edit is committed.
    /// </summary>
    public abstract class iGCellEditorBase
    {
        public abstract Control EditControl { get; }

        /// <summary>
        /// Places the control; both rectangles are the cell's bounds in grid coordinates.
        /// </summary>
        public abstract void SetBounds(Rectangle cellBounds, Rectangle textBounds);

        public abstract bool PassValueAsText { get; }

        public abstract object Value { get; set; }
    }

    public class iGCol
    {
        internal readonly iGrid grid;
        internal readonly int index;
        private readonly string key;
        private string text;
        private bool visible = true;
        private int width = 100;
        private int imageIndex = -1;

        internal iGCol(iGrid grid, int index, string key)
        {
            this.grid = grid;
            this.index = index;
            this.key = key;
            CellStyle = new iGCellStyle { Owner = grid };
            ColHdrStyle = new iGColHdrStyle(false) { Owner = grid };
        }

        public string Key => key;

        public string Name => key;

        /// <summary>
        /// Header text; null shows nothing.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; grid.Redraw(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; grid.LayoutChanged(); }
        }

        public int Width
        {
            get { return width; }
            set { width = Math.Max(0, value); grid.LayoutChanged(); }
        }

        /// <summary>
        /// Display position. Setting it swaps the column with the one at that position, so
        /// restoring saved orders one by one in any sequence gives back the saved arrangement.
        /// </summary>
        public int Order
        {
            get { return grid.order.IndexOf(this); }
            set { grid.SetOrder(this, value); }
        }

        /// <summary>
        /// Creation index, the index of Cols[int] and of the column's cell in every row.
        /// </summary>
        public int Index => index;

        public iGCellStyle CellStyle { get; }

        public iGColHdrStyle ColHdrStyle { get; }

        /// <summary>
        /// Header image, an index into Header.ImageList (the grid's ImageList when that is null).
        /// </summary>
        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; grid.Redraw(); }
        }

        /// <summary>
        /// Kept only: columns are never dragged to another position.
        /// </summary>
        public bool AllowMoving { get; set; } = true;

        /// <summary>
        /// Lets the user drag the header's right edge to change the width.
        /// </summary>
        public bool AllowSizing { get; set; } = true;

        public iGSortType SortType { get; set; }

        /// <summary>
        /// The column's cells in the current row order.
        /// </summary>
        public List<iGCell> Cells
        {
            get
            {
                List<iGCell> list = new List<iGCell>();
                foreach (iGRow row in grid.Rows)
                {
                    list.Add(row.cells[index]);
                }
                return list;
            }
        }
    }

    public class iGRow
    {
        internal readonly iGrid grid;
        internal readonly List<iGCell> cells = new List<iGCell>();
        internal int index;
        internal iGRow parent;
        internal bool hasChildren;
        internal bool selected;
        internal int shownIndex = -1;
        internal long lineMask;
        private iGCellStyle style;
        private int level;
        private bool visible = true;
        private bool expanded = true;
        private iGTreeButtonState treeButton;

        internal iGRow(iGrid grid)
        {
            this.grid = grid;
            Cells = new iGRowCells(this);
        }

        public iGRowCells Cells { get; }

        public iGCellStyle CellStyle
        {
            get
            {
                if (style == null)
                {
                    style = new iGCellStyle { Owner = grid };
                }
                return style;
            }
        }

        internal iGCellStyle StyleOrNull => style;

        public int Level
        {
            get { return level; }
            set { level = Math.Max(0, value); grid.TreeChanged(); }
        }

        /// <summary>
        /// The nearest row above with a smaller level, or null.
        /// </summary>
        public iGRow Parent
        {
            get
            {
                grid.EnsureTree();
                return parent;
            }
        }

        /// <summary>
        /// The row's own flag. A visible row is still hidden while any of its parents is
        /// collapsed.
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set { visible = value; grid.LayoutChanged(); }
        }

        public int Index => index;

        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; grid.LayoutChanged(); }
        }

        /// <summary>
        /// NotSet shows the button when the row has children; Visible always; Hidden and Absent
        /// never.
        /// </summary>
        public iGTreeButtonState TreeButton
        {
            get { return treeButton; }
            set { treeButton = value; grid.Redraw(); }
        }

        public iGrid Grid => grid;

        public void EnsureVisible()
        {
            grid.EnsureVisible(this, null);
        }
    }

    public class iGRowCells : IEnumerable<iGCell>
    {
        private readonly iGRow row;

        internal iGRowCells(iGRow row)
        {
            this.row = row;
        }

        public iGCell this[int colIndex] => row.cells[colIndex];

        public iGCell this[string colKey]
        {
            get
            {
                iGCol col = row.grid.Cols[colKey];
                if (col == null)
                {
                    throw new ArgumentException("The grid has no column with the key '" + colKey + "'.", nameof(colKey));
                }
                return row.cells[col.index];
            }
        }

        public IEnumerator<iGCell> GetEnumerator()
        {
            return row.cells.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class iGCell
    {
        internal readonly iGRow row;
        internal readonly iGCol col;
        internal iGCellStyle style;
        internal bool selected;
        private object value;
        private int imageIndex = -1;

        internal iGCell(iGRow row, iGCol col, object value)
        {
            this.row = row;
            this.col = col;
            this.value = value;
        }

        public iGrid Grid => row.grid;

        public iGRow Row => row;

        public iGCol Col => col;

        public string ColKey => col.Key;

        public int ColIndex => col.index;

        public int RowIndex => row.index;

        /// <summary>
        /// The value exactly as given; setting it raises no edit event.
        /// </summary>
        public object Value
        {
            get { return value; }
            set { this.value = value; row.grid.Redraw(); }
        }

        public object AuxValue { get; set; }

        /// <summary>
        /// The value formatted with the cell's FormatString and FormatProvider; "" for null and
        /// DBNull.
        /// </summary>
        public string Text => row.grid.GetText(this);

        /// <summary>
        /// The cell's own style, created on first use. The shortcut properties below read and
        /// write it.
        /// </summary>
        public iGCellStyle Style
        {
            get
            {
                if (style == null)
                {
                    style = new iGCellStyle { Owner = row.grid };
                }
                return style;
            }
            set
            {
                style = value;
                if (style != null)
                {
                    style.Owner = row.grid;
                }
                row.grid.Redraw();
            }
        }

        public Color BackColor
        {
            get { return style == null ? Color.Empty : style.BackColor; }
            set { Style.BackColor = value; }
        }

        public iGBool ReadOnly
        {
            get { return style == null ? iGBool.Inherit : style.ReadOnly; }
            set { Style.ReadOnly = value; }
        }

        /// <summary>
        /// The value type set on the cell's own style, or null.
        /// </summary>
        public Type ValueType => style?.ValueType;

        public iGDropDownList DropDownControl
        {
            get { return style?.DropDownControl; }
            set { Style.DropDownControl = value; }
        }

        public string FormatString
        {
            get { return style?.FormatString; }
            set { Style.FormatString = value; }
        }

        public iGContentAlignment ImageAlign
        {
            get { return style == null ? 0 : style.ImageAlign; }
            set { Style.ImageAlign = value; }
        }

        /// <summary>
        /// Index into the grid's ImageList, or into the drop-down list's ImageList when the cell
        /// has a list with images; -1 for none.
        /// </summary>
        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; row.grid.Redraw(); }
        }

        public bool Selected
        {
            get { return selected; }
            set { selected = value; row.grid.Redraw(); }
        }

        public void EnsureVisible()
        {
            row.grid.EnsureVisible(row, col);
        }
    }

    public class iGColCollection : IEnumerable<iGCol>
    {
        internal readonly List<iGCol> list = new List<iGCol>();
        internal readonly Dictionary<string, iGCol> byKey = new Dictionary<string, iGCol>(StringComparer.Ordinal);
        private readonly iGrid grid;

        internal iGColCollection(iGrid grid)
        {
            this.grid = grid;
        }

        /// <summary>
        /// The column with this key, or null when there is none.
        /// </summary>
        public iGCol this[string key]
        {
            get
            {
                iGCol col;
                return key != null && byKey.TryGetValue(key, out col) ? col : null;
            }
        }

        public iGCol this[int index] => list[index];

        public int Count => list.Count;

        public iGCol FromOrder(int order)
        {
            return grid.order[order];
        }

        public bool KeyExists(string key)
        {
            return key != null && byKey.ContainsKey(key);
        }

        public IEnumerator<iGCol> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class iGRowCollection : IEnumerable<iGRow>
    {
        internal List<iGRow> list = new List<iGRow>();
        private readonly iGrid grid;

        internal iGRowCollection(iGrid grid)
        {
            this.grid = grid;
        }

        /// <summary>
        /// The row at this position in the current order.
        /// </summary>
        public iGRow this[int index] => list[index];

        public int Count => list.Count;

        public void Clear()
        {
            grid.RemoveRows(null);
        }

        public void RemoveAt(int index)
        {
            grid.RemoveRows(list[index]);
        }

        public IEnumerator<iGRow> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// All cells of the grid: [row index, column index], enumerated row by row.
    /// </summary>
    public class iGCellCollection : IEnumerable<iGCell>
    {
        private readonly iGrid grid;

        internal iGCellCollection(iGrid grid)
        {
            this.grid = grid;
        }

        public iGCell this[int rowIndex, int colIndex] => grid.Rows[rowIndex].cells[colIndex];

        public IEnumerator<iGCell> GetEnumerator()
        {
            foreach (iGRow row in grid.Rows)
            {
                foreach (iGCell cell in row.cells)
                {
                    yield return cell;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Sort keys in order of precedence, used by iGrid.Sort().
    /// </summary>
    public class iGSortObject
    {
        internal readonly List<KeyValuePair<string, iGSortOrder>> items = new List<KeyValuePair<string, iGSortOrder>>();

        public void Add(string colKey, iGSortOrder order)
        {
            items.Add(new KeyValuePair<string, iGSortOrder>(colKey, order));
        }

        public void Clear()
        {
            items.Clear();
        }
    }

    public class iGDefaultCol
    {
        private readonly iGrid grid;
        private iGCellStyle cellStyle = new iGCellStyle();
        private iGColHdrStyle colHdrStyle = new iGColHdrStyle(true);

        internal iGDefaultCol(iGrid grid)
        {
            this.grid = grid;
            cellStyle.Owner = grid;
            colHdrStyle.Owner = grid;
        }

        /// <summary>
        /// The last style of every cell's chain.
        /// </summary>
        public iGCellStyle CellStyle
        {
            get { return cellStyle; }
            set { cellStyle = value ?? new iGCellStyle(); cellStyle.Owner = grid; grid.Redraw(); }
        }

        public iGColHdrStyle ColHdrStyle
        {
            get { return colHdrStyle; }
            set { colHdrStyle = value ?? new iGColHdrStyle(true); colHdrStyle.Owner = grid; grid.Redraw(); }
        }
    }

    public class iGDefaultRow
    {
        private readonly iGrid grid;
        private int height = 18;

        internal iGDefaultRow(iGrid grid)
        {
            this.grid = grid;
        }

        /// <summary>
        /// The height of every row.
        /// </summary>
        public int Height
        {
            get { return height; }
            set { height = Math.Max(4, value); grid.LayoutChanged(); }
        }
    }

    public class iGHeader
    {
        public Color BackColor { get; set; } = SystemColors.Control;

        public ImageList ImageList { get; set; }
    }

    public class iGPenStyle
    {
        public Color Color { get; set; } = SystemColors.ControlDark;
    }

    public class iGRowHeader
    {
        private readonly iGrid grid;
        private bool visible = true;
        private int width = 24;

        internal iGRowHeader(iGrid grid)
        {
            this.grid = grid;
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; grid.LayoutChanged(); }
        }

        /// <summary>
        /// May be set while the grid raises CustomDrawRowHdrForeground; the grid then paints again.
        /// </summary>
        public int Width
        {
            get { return width; }
            set
            {
                if (width != value)
                {
                    width = Math.Max(0, value);
                    grid.LayoutChanged();
                }
            }
        }

        public Color BackColor { get; set; } = SystemColors.Control;

        public iGPenStyle HGridLinesStyle { get; } = new iGPenStyle();

        public iGPenStyle VGridLinesStyle { get; } = new iGPenStyle();
    }

    /// <summary>
    /// Line colours: Horizontal and Vertical between cells, HorizontalLastRow under the last row,
    /// VerticalLastCol right of the last column. The Extended lines, beyond the last row and
    /// column, are kept only and not drawn.
    /// </summary>
    public class iGGridLines
    {
        public iGPenStyle Horizontal { get; } = new iGPenStyle();

        public iGPenStyle HorizontalExtended { get; } = new iGPenStyle();

        public iGPenStyle HorizontalLastRow { get; } = new iGPenStyle();

        public iGPenStyle Vertical { get; } = new iGPenStyle();

        public iGPenStyle VerticalExtended { get; } = new iGPenStyle();

        public iGPenStyle VerticalLastCol { get; } = new iGPenStyle();
    }

    public class iGTreeLines
    {
        public bool Visible { get; set; } = true;

        public DashStyle DashStyle { get; set; } = DashStyle.Dot;
    }

    public class iGScrollBar
    {
        internal iGScrollBar(iGrid grid)
        {
            CustomButtons = new iGScrollBarCustomButtonCollection(grid);
        }

        public iGScrollBarVisibility Visibility { get; set; }

        /// <summary>
        /// Buttons shown at the near end of the horizontal scroll bar.
        /// </summary>
        public iGScrollBarCustomButtonCollection CustomButtons { get; }
    }

    public class iGScrollBarCustomButtonCollection
    {
        private readonly iGrid grid;

        internal iGScrollBarCustomButtonCollection(iGrid grid)
        {
            this.grid = grid;
        }

        /// <summary>
        /// Adds a button showing image imageIndex of ScrollBarSettings.ImageList, with the text as
        /// its tooltip. A click raises HScrollBarCustomButtonClick with the button's position.
        /// </summary>
        public void Add(iGScrollBarCustomButtonAlign align, int imageIndex, string toolTipText)
        {
            grid.AddCustomButton(imageIndex, toolTipText);
        }
    }

    public class iGScrollBarSettings
    {
        public ImageList ImageList { get; set; }
    }

    public class iGFrozenArea
    {
        private readonly iGrid grid;
        private int colCount;

        internal iGFrozenArea(iGrid grid)
        {
            this.grid = grid;
        }

        /// <summary>
        /// The columns at display positions below this count do not scroll horizontally.
        /// </summary>
        public int ColCount
        {
            get { return colCount; }
            set { colCount = Math.Max(0, value); grid.LayoutChanged(); }
        }
    }

    /// <summary>
    /// The column layout as text: one line per column with its key, visibility, width and order.
    /// </summary>
    public class iGLayout
    {
        private readonly iGrid grid;

        internal iGLayout(iGrid grid)
        {
            this.grid = grid;
        }

        public iGLayoutFlags Flags { get; set; }

        public string Text
        {
            get { return grid.GetLayoutText(); }
            set { grid.SetLayoutText(value); }
        }
    }
}
