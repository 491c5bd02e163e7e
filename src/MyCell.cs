/*
 * Holds a grid cell's row, column and value, either from given values or copied from an iGCell.
 * Text turns a null value into an empty string, and ToString prints all three fields.
 */
using TenTec.Windows.iGridLib;

namespace MegaPart
{
    public class MyCell
    {
        public int Row { get; set; }
        public int Col { get; set; }
        public object Value { get; set; }
        public string Text => Value?.ToString() ?? string.Empty;

        public MyCell(int row, int col, object v)
        {
            Row = row;
            Col = col;
            Value = v;
        }

        public MyCell(iGCell cell)
        {
            Row = cell.RowIndex;
            Col = cell.ColIndex;
            Value = cell.Value;
        }

        public override string ToString()
        {
            return string.Format(@"Row={0} Col={1} Value={2}", Row, Col, Value?.ToString());
        }
    }
}
