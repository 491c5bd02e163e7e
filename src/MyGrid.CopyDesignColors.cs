/*
 * Recolors and locks every row of an iGrid according to the boolean in its TOFIND cell. Set rows
 * become editable, with a window background and blue text on editable cells. Unset rows become
 * read-only and grey, and their Name_B, PART_NO and Path1 values are restored from AuxValue. A
 * final pass colors those three cells in editable rows by comparing Value with AuxValue.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using TenTec.Windows.iGridLib;
using static MegaPart.MyMisc;

namespace MegaPart
{
	public static partial class MyGrid
	{
		#region SetCellColor2
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetCellColor2(this iGrid iGrid1)
		{
			// Painting is suspended while all rows are restyled, and the finally block resumes it
			// even if a cast throws.
			iGrid1.BeginUpdate();
			try
			{
				foreach (iGRow row in iGrid1.Rows)
				{
					// The unboxing cast requires the TOFIND cell to hold a bool.
					if ((bool)row.Cells[TOFIND].Value)
					{//if new
						row.CellStyle.ReadOnly = iGBool.False;
						row.CellStyle.BackColor = SystemColors.Window;
						row.Cells[TOFIND].BackColor = SystemColors.Window;
						row.Cells[MG.Name_B].BackColor = SystemColors.Window;
						row.Cells[MG.PART_NO].BackColor = SystemColors.Window;
						row.Cells[MG.Path1].BackColor = SystemColors.Window;
						row.Cells[MG.Name_B].Style.ForeColor = Color.Blue;

						MyComp cmp = row.Cells[MC.Component].Value as MyComp;
						if (cmp != null && cmp.IsConst)
						{
							// A constant component's part number stays locked and shows normal
							// text.
							row.Cells[MG.PART_NO].Style.ReadOnly |= iGBool.True;
							row.Cells[MG.PART_NO].Style.ForeColor = SystemColors.WindowText;
						}
						else
						{
							row.Cells[MG.PART_NO].Style.ForeColor = Color.Blue;
						}

						if (row.Cells[MG.Type].Text.Length == 0)
						{
							row.Cells[MG.Path1].Style.ForeColor = SystemColors.WindowText;
							// Path1 is locked here because its value is derived rather than typed.
							row.Cells[MG.Path1].Style.ReadOnly = iGBool.True;
							// A virtual part lives in its parent assembly, so its target is the
							// parent's target file: folder, separator, new name and extension. A row
							// with no parent (the list view) keeps the target it has.
							if (row.Parent != null)
								row.Cells[MG.Path1].Value = row.Parent.Cells[MG.Path1].Text + MC.Bslash
											  + row.Parent.Cells[MG.Name_B].Text + row.Parent.Cells[MG.Type].Text;
						}
						else
						{
							row.Cells[MG.Path1].Style.ForeColor = Color.Blue;
							row.Cells[MG.Path1].Style.ReadOnly = iGBool.False;
						}
					}
					else
					{// if not new
						row.CellStyle.ReadOnly = iGBool.True;
						// Inherit clears the explicit True or False set on new rows, so Path1
						// follows the row style.
						row.Cells[MG.Path1].Style.ReadOnly = iGBool.Inherit;
						row.CellStyle.BackColor = Color.Gainsboro;
						row.Cells[TOFIND].BackColor = Color.Gainsboro;
						row.Cells[MG.Name_B].BackColor = Color.Gainsboro;
						row.Cells[MG.PART_NO].BackColor = Color.Gainsboro;
						row.Cells[MG.Path1].BackColor = Color.Gainsboro;
						row.Cells[MG.Name_B].Style.ForeColor = SystemColors.WindowText;
						row.Cells[MG.PART_NO].Style.ForeColor = SystemColors.WindowText;
						row.Cells[MG.Path1].Style.ForeColor = SystemColors.WindowText;
						// These lines discard edits by copying back the values kept in AuxValue.
						row.Cells[MG.Name_B].Value = row.Cells[MG.Name_B].AuxValue;
						row.Cells[MG.PART_NO].Value = row.Cells[MG.PART_NO].AuxValue;
						row.Cells[MG.Path1].Value = row.Cells[MG.Path1].AuxValue;
					}


					foreach (iGCell cell in row.Cells)

					{
						if (row.CellStyle.ReadOnly != iGBool.True && (cell.ColKey == MG.Name_B || cell.ColKey == MG.PART_NO || cell.ColKey == MG.Path1))
						{

							// DBNull is checked before Equals. For example, Name_B edited from "A"
							// to "B" turns aquamarine, and an unchanged value shows the window
							// color.
							if (cell.Value == System.DBNull.Value)
								cell.BackColor = Color.Yellow;
							else if (cell.Value.Equals(cell.AuxValue))
								cell.BackColor = SystemColors.Window;
							else
								cell.BackColor = Color.Aquamarine;
						}
					}
				}
			}
			finally
			{
				iGrid1.EndUpdate();
			}
		}
		#endregion
	}
}
