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
			// EndUpdate in the finally block keeps the grid from staying suspended when an
			// exception is thrown.
			iGrid1.BeginUpdate();
			try
			{
				foreach (iGRow row in iGrid1.Rows)
				{
					if ((bool)row.Cells[TOFIND].Value)
					{//if new
						row.CellStyle.ReadOnly = iGBool.False;
						row.CellStyle.BackColor = SystemColors.Window;
						row.Cells[TOFIND].BackColor = SystemColors.Window;
						row.Cells["TargetOut"].BackColor = SystemColors.Window;
						row.Cells["TargetEach"].BackColor = SystemColors.Window;
						row.Cells["TargetEachDivisibility"].BackColor = SystemColors.Window;
						row.Cells["TargetOut"].Style.ForeColor = Color.Blue;

						MyComp cmp = row.Cells[MC.Component].Value as MyComp;
						if (cmp != null && cmp.IsConst)
						{
							// OR-ing with True always gives True.
							row.Cells["TargetEach"].Style.ReadOnly |= iGBool.True;
							row.Cells["TargetEach"].Style.ForeColor = SystemColors.WindowText;
						}
						else
						{
							row.Cells["TargetEach"].Style.ForeColor = Color.Blue;
						}

						if (row.Cells["RunToStatus"].Text.Length == 0)
						{
							row.Cells["TargetEachDivisibility"].Style.ForeColor = SystemColors.WindowText;
							row.Cells["TargetEachDivisibility"].Style.ReadOnly = iGBool.True;
							// The value is built from the parent row, e.g. divisibility "4",
							// TargetOut "10" and RunToStatus "A" give "4_10A".
							row.Cells["TargetEachDivisibility"].Value = row.Parent.Cells["TargetEachDivisibility"].Text + "_"
										  + row.Parent.Cells["TargetOut"].Text + row.Parent.Cells["RunToStatus"].Text;
						}
						else
						{
							row.Cells["TargetEachDivisibility"].Style.ForeColor = Color.Blue;
							row.Cells["TargetEachDivisibility"].Style.ReadOnly = iGBool.False;
						}
					}
					else
					{// if not new
						row.CellStyle.ReadOnly = iGBool.True;
						// Inherit lets this cell take the row's read-only setting instead of the
						// earlier per-cell setting.
						row.Cells["TargetEachDivisibility"].Style.ReadOnly = iGBool.Inherit;
						row.CellStyle.BackColor = Color.Gainsboro;
						row.Cells[TOFIND].BackColor = Color.Gainsboro;
						row.Cells["TargetOut"].BackColor = Color.Gainsboro;
						row.Cells["TargetEach"].BackColor = Color.Gainsboro;
						row.Cells["TargetEachDivisibility"].BackColor = Color.Gainsboro;
						row.Cells["TargetOut"].Style.ForeColor = SystemColors.WindowText;
						row.Cells["TargetEach"].Style.ForeColor = SystemColors.WindowText;
						row.Cells["TargetEachDivisibility"].Style.ForeColor = SystemColors.WindowText;
						// AuxValue holds the original target, so existing rows get back any edited
						// value.
						row.Cells["TargetOut"].Value = row.Cells["TargetOut"].AuxValue;
						row.Cells["TargetEach"].Value = row.Cells["TargetEach"].AuxValue;
						row.Cells["TargetEachDivisibility"].Value = row.Cells["TargetEachDivisibility"].AuxValue;
					}


					foreach (iGCell cell in row.Cells)

					{
						// Only new rows pass this check, because it reads the ReadOnly flag set
						// just above. The restored values of existing rows therefore keep their
						// grey background.
						if (row.CellStyle.ReadOnly != iGBool.True && (cell.ColKey == "TargetOut" || cell.ColKey == "TargetEach" || cell.ColKey == "TargetEachDivisibility"))
						{

							// The DBNull test comes before Equals. Empty cells turn yellow, cells
							// equal to their AuxValue (the original) get the window colour, and
							// changed cells turn aquamarine.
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
