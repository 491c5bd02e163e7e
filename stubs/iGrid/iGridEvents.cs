// Stand-in for the third-party grid control (TenTec iGrid): a replacement written from the add-in's
// calls. This file holds the enumerations, event arguments and event handler delegates.
using System;
using System.Drawing;

namespace TenTec.Windows.iGridLib
{
    /// <summary>
    /// A style value that is either inherited or set. True holds the bits of the other values, so
    /// OR-ing anything with True gives True.
    /// </summary>
    public enum iGBool
    {
        Inherit = 0,
        False = 1,
        True = 3
    }

    [Flags]
    public enum iGCellTypeFlags
    {
        None = 0,
        ReadOnly = 1,
        NoTextEdit = 2,
        ComboPreferValue = 4
    }

    /// <summary>
    /// Image alignment; the zero value means not set (inherited, image on the left).
    /// </summary>
    public enum iGContentAlignment
    {
        MiddleLeft = 1,
        MiddleCenter = 2,
        MiddleRight = 3
    }

    public enum iGTreeButtonState
    {
        NotSet = 0,
        Hidden = 1,
        Visible = 2,
        Absent = 3
    }

    public enum iGActions
    {
        SelectAllCells,
        DeselectAllCells,
        SelectAllRows,
        ExpandAll,
        CollapseAll
    }

    public enum iGSortOrder
    {
        Ascending,
        Descending
    }

    /// <summary>
    /// The zero value sorts by value; None keeps a header click from sorting the column.
    /// </summary>
    public enum iGSortType
    {
        None = 1
    }

    /// <summary>
    /// The zero value selects one cell at a time.
    /// </summary>
    public enum iGSelectionMode
    {
        MultiExtended = 1
    }

    /// <summary>
    /// Kept only: rows are never resized by the user.
    /// </summary>
    public enum iGRowResizeMode
    {
        None = 1,
        NotAllowed = 2
    }

    /// <summary>
    /// The zero value shows a scroll bar only when it is needed.
    /// </summary>
    public enum iGScrollBarVisibility
    {
        Always = 1
    }

    public enum iGScrollBarCustomButtonAlign
    {
        Near = 0
    }

    /// <summary>
    /// Kept only; the header is drawn the same way whatever the flags.
    /// </summary>
    [Flags]
    public enum iGColHdrFlags
    {
        Button = 1,
        TriState = 2
    }

    public enum iGColHdrKind
    {
        Standard = 0,
        SortSign = 1
    }

    /// <summary>
    /// The zero value lets the edit be committed.
    /// </summary>
    public enum iGEditResult
    {
        Cancel = 1
    }

    /// <summary>
    /// Kept only: the layout text always holds every column's visibility, width and order.
    /// </summary>
    [Flags]
    public enum iGLayoutFlags
    {
    }

    public class iGBeforeCommitEditEventArgs : EventArgs
    {
        public iGBeforeCommitEditEventArgs(int colIndex, Exception exception)
        {
            ColIndex = colIndex;
            Exception = exception;
        }

        public int ColIndex { get; }

        /// <summary>
        /// The error met while converting the typed text to the cell's value type, or null.
        /// </summary>
        public Exception Exception { get; }

        public iGEditResult Result { get; set; }
    }

    public class iGAfterCommitEditEventArgs : EventArgs
    {
        public iGAfterCommitEditEventArgs(int rowIndex, int colIndex)
        {
            RowIndex = rowIndex;
            ColIndex = colIndex;
        }

        public int RowIndex { get; }

        public int ColIndex { get; }
    }

    public class iGColHdrClickEventArgs : EventArgs
    {
        public iGColHdrClickEventArgs(int colIndex, iGColHdrKind kind)
        {
            ColIndex = colIndex;
            Kind = kind;
            DoDefault = true;
        }

        public int ColIndex { get; }

        public iGColHdrKind Kind { get; }

        /// <summary>
        /// Left true, the click sorts the column.
        /// </summary>
        public bool DoDefault { get; set; }
    }

    public class iGColHdrDoubleClickEventArgs : EventArgs
    {
        public iGColHdrDoubleClickEventArgs(int colIndex)
        {
            ColIndex = colIndex;
        }

        public int ColIndex { get; }
    }

    public class iGCellDoubleClickEventArgs : EventArgs
    {
        /// <summary>
        /// Left true, the double-click starts editing the cell.
        /// </summary>
        public bool DoDefault { get; set; } = true;
    }

    public class iGCustomDrawRowHdrForegroundEventArgs : EventArgs
    {
        public iGCustomDrawRowHdrForegroundEventArgs(Graphics graphics, int rowIndex, Rectangle bounds)
        {
            Graphics = graphics;
            RowIndex = rowIndex;
            CustomAreaBounds = bounds;
        }

        public Graphics Graphics { get; }

        public int RowIndex { get; }

        public Rectangle CustomAreaBounds { get; }
    }

    public class iGCurRowChangedEventArgs : EventArgs
    {
    }

    public class iGScrollBarCustomButtonClickEventArgs : EventArgs
    {
        public iGScrollBarCustomButtonClickEventArgs(int index)
        {
            Index = index;
        }

        /// <summary>
        /// The button's position in the order the buttons were added.
        /// </summary>
        public int Index { get; }
    }

    public delegate void iGBeforeCommitEditEventHandler(object sender, iGBeforeCommitEditEventArgs e);

    public delegate void iGAfterCommitEditEventHandler(object sender, iGAfterCommitEditEventArgs e);

    public delegate void iGColHdrClickEventHandler(object sender, iGColHdrClickEventArgs e);

    public delegate void iGColHdrDoubleClickEventHandler(object sender, iGColHdrDoubleClickEventArgs e);

    public delegate void iGCellDoubleClickEventHandler(object sender, iGCellDoubleClickEventArgs e);

    public delegate void iGCustomDrawRowHdrForegroundEventHandler(object sender, iGCustomDrawRowHdrForegroundEventArgs e);

    public delegate void iGCurRowChangedEventHandler(object sender, iGCurRowChangedEventArgs e);
}
