/*
 * Appends a list of MyFile objects to whatever the grid already shows, then rebuilds the grid from
 * a DataTable of the combined list. The files already shown are read back from the MyFile object
 * stored in a hidden cell of each row, so the grid itself carries them from one call to the next.
 * The column layout is saved before the refill and restored after it. Helper columns are then
 * hidden, the Name column is moved last and each row gets an icon chosen by file extension.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using TenTec.Windows.iGridLib;

namespace MegaPart
{
	public static partial class MyGrid
	{		

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ShowFiles(this iGrid iGrid1, List<MyFile> files)
		{
			// The finally block makes sure EndUpdate runs even if a missing column key throws
			// partway through.
			iGrid1.BeginUpdate();
			try
			{
				List<MyFile> myFiles = new List<MyFile>();
				if (iGrid1.Rows.Count > 0)
				{
					// Recovers the files already shown from the hidden object column, so the
					// refill keeps them ahead of the new files.
					myFiles = iGrid1.Rows.Cast<iGRow>().Select(x => x.Cells["6a7dfc2d-c59d-4aec-ae4a-a19f55380380"].Value as MyFile).ToList();
				}
				myFiles.AddRange(files);
				for (int i = 0; i < myFiles.Count; i++)
				{
					// Renumbers in merged order, so two existing rows plus one new file get
					// indexes 0, 1 and 2.
					myFiles[i].Index = i;
				}
				DataTable dataTable = MyUtil.GetDataTable1(myFiles);
				// Saving before FillWithData and reading after keeps the user's layout across the
				// rebuild; the column changes below run after ReadLayout, so they are applied
				// last.
				MyGrid.SaveLayout(iGrid1);
				iGrid1.FillWithData(dataTable);
				MyGrid.ReadLayout(iGrid1);
				iGrid1.Cols["28769f85-9807-49d1-a2fa-5725bc8fc375"].Visible = false;
				iGrid1.Cols["ae7f5d7f-c275-4feb-ac2e-f7f9ccd74106"].Visible = false;
				iGrid1.Cols["Details"].Visible = false;
				iGrid1.Cols["266f1ee3-3695-4a77-acad-c64f56ecf53b"].Visible = false;
				iGrid1.Cols["Path"].Visible = false;
				iGrid1.Cols["6a7dfc2d-c59d-4aec-ae4a-a19f55380380"].Visible = false;
				iGrid1.Cols["Name"].Order = iGrid1.Cols.Count - 1;
				if (iGrid1.Cols.KeyExists("d590d4db-3caf-472e-ab2e-71416203f678"))
				{
					iGrid1.Cols["d590d4db-3caf-472e-ab2e-71416203f678"].Width = 22;
					iGrid1.Cols["d590d4db-3caf-472e-ab2e-71416203f678"].Text = "";
					iGrid1.Cols["d590d4db-3caf-472e-ab2e-71416203f678"].AllowSizing = false;
					iGrid1.Cols["d590d4db-3caf-472e-ab2e-71416203f678"].ColHdrStyle.ImageAlign = iGContentAlignment.MiddleCenter;
					iGrid1.Cols["d590d4db-3caf-472e-ab2e-71416203f678"].ColHdrStyle.Flags = iGColHdrFlags.Button;
					iGrid1.Cols["d590d4db-3caf-472e-ab2e-71416203f678"].ImageIndex = 4;
				}
				foreach (iGRow iGRow in iGrid1.Rows)
				{
					// The lowercased text makes the check case-insensitive, so "Report.PDF" gets
					// image 4, an .xlsx name gets 5 and anything else gets 0.
					if (iGRow.Cells["c93738c5-f1b7-4664-97ce-f87faebb15e0"].Text.ToLower().EndsWith(".pdf"))
					{
						iGRow.Cells["d590d4db-3caf-472e-ab2e-71416203f678"].ImageIndex = 4;
					}
					else if (iGRow.Cells["c93738c5-f1b7-4664-97ce-f87faebb15e0"].Text.ToLower().EndsWith(".xlsx"))
					{
						iGRow.Cells["d590d4db-3caf-472e-ab2e-71416203f678"].ImageIndex = 5;
					}
					else
					{
						iGRow.Cells["d590d4db-3caf-472e-ab2e-71416203f678"].ImageIndex = 0;
					}
					iGRow.Cells["d590d4db-3caf-472e-ab2e-71416203f678"].ImageAlign = iGContentAlignment.MiddleCenter;
					iGRow.CellStyle.BackColor = SystemColors.Window;
				}
			}
			finally
			{
				iGrid1.EndUpdate();
			}
		}

	}

}
