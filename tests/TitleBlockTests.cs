using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Host;
using MegaPart;
using TenTec.Windows.iGridLib;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The title block and border window (Form3) on an assembly whose drawing (Frame.idw) takes the
    /// title blocks and borders of its part's drawing (Plate.idw); each drawing has two sheets.
    /// </summary>
    public class TitleBlockTests
    {
        private static IEnumerable<Control> All(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(a => new[] { a }.Concat(All(a)));
        }

        // Runs a handler and answers the modal windows it opens (Mono's own dialogs): a file dialog
        // gets the file, the folder browser the folder (walked down from "My Computer"), a message
        // box its button named answer, else its first button (OK, Yes).
        private static void Run(object form, string handler, string file = null, string folder = null, string answer = null)
        {
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(a => a.Modal).ToList())
                    {
                        var controls = All(dialog).ToList();
                        var tree = controls.OfType<TreeView>().FirstOrDefault();
                        var name = controls.OfType<ComboBox>().FirstOrDefault(a => a.DropDownStyle == ComboBoxStyle.DropDown);
                        if (tree != null)
                        {
                            var node = tree.Nodes[0].Nodes.Cast<TreeNode>().First(a => a.Text == "My Computer");
                            node.Expand();
                            node = node.Nodes.Cast<TreeNode>().First(a => a.Tag as string == "/");
                            foreach (string part in folder.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                node.Expand();
                                node = node.Nodes.Cast<TreeNode>().First(a => a.Text == part);
                            }
                            tree.SelectedNode = node;
                            controls.OfType<Button>().First(a => a.Text == "OK").PerformClick();
                        }
                        else if (name != null)
                        {
                            name.Text = file;
                            controls.OfType<Button>().First(a => a.Text == "Open").PerformClick();
                        }
                        else
                        {
                            (controls.OfType<Button>().FirstOrDefault(a => a.Text == answer) ?? controls.OfType<Button>().First()).PerformClick();
                        }
                    }
                };
                timer.Start();
                TestHost.Call(form, handler, null, EventArgs.Empty);
            }
        }

        private static void Select(iGrid grid, params iGRow[] rows)
        {
            grid.PerformAction(iGActions.DeselectAllCells);
            foreach (var row in rows)
                row.Cells["Name"].Selected = true;
        }

        [Fact]
        public void MarkedSheetsTakeTheChosenTitleBlocksAndBordersAndTheDrawingsAreSavedAndCopied()
        {
            string dir = TestHost.CopyData("titleblocks");
            string frame = Path.Combine(dir, "Frame.idw");
            string plate = Path.Combine(dir, "Plate.idw");
            byte[] frameBytes = File.ReadAllBytes(frame);
            byte[] plateBytes = File.ReadAllBytes(plate);
            string copies = Directory.CreateDirectory(Path.Combine(dir, "copies")).FullName;
            HostApplication app = TestHost.Start(Path.Combine(dir, "Frame.iam"));
            // The update and save buttons are behind the licence gate: from a home folder without
            // licence data (earlier tests' data is cleared), a trial starts as Form1's trial button
            // starts it.
            TestHost.StartTrial();
            var form = Form3.GetInstance();
            form.Show();
            var grid = TestHost.Field<iGrid>(form, "Grid1");
            Assert.True(TestHost.Field<Button>(form, "bt_Update").Enabled);

            Run(form, "bt_Read_Click");
            var rows = grid.Rows.Cast<iGRow>().ToList();
            Assert.Equal(new[] { "Frame.idw Sheet:1 Old Form Old Frame A3", "Frame.idw Sheet:2 Old Follow Old Frame A4", "Plate.idw Sheet:1 New Follow New Frame A4", "Plate.idw Sheet:2 New Form New Frame A3" },
                rows.Select(a => a.Cells["FileName"].Text + " " + a.Cells["Name"].Text + " " + a.Cells["Title"].Text + " " + a.Cells["Border"].Text));

            // Every row takes the title block of Plate.idw's active sheet and the border of its own
            // sheet size; the first row then picks the other title block from the drop-down.
            Run(form, "bt_TitleBlock_Click", plate);
            Run(form, "bt_Border_Click", plate);
            Assert.Equal(new[] { "New Form", "New Follow" }, rows[0].Cells["Title1"].DropDownControl.Items.Select(a => a.Text));
            Assert.Equal(new[] { "New Follow", "New Follow", "New Follow", "New Follow" }, rows.Select(a => a.Cells["Title1"].Text));
            Assert.Equal(new[] { "NEW FRAME A3", "NEW FRAME A4", "NEW FRAME A4", "NEW FRAME A3" }, rows.Select(a => a.Cells["Border1"].Text));
            rows[0].Cells["Title1"].Value = "New Form";

            // Plate.idw's sheets are unmarked, so the update changes Frame.idw only.
            Select(grid, rows[2], rows[3]);
            Run(form, "miFillOff_Click");
            Run(form, "bt_Update_Click");

            // Copies of both drawings go into the chosen folder, which the open-folder button opens;
            // asked on closing whether to save the replaced Frame.idw, "No" leaves the originals as
            // they were.
            Select(grid, rows.ToArray());
            Run(form, "bt_Save2_Click", folder: copies, answer: "No");
            Assert.Contains("sheet Sheet:1 | A3 | landscape | New Form | New Frame A3 | active", File.ReadAllText(Path.Combine(copies, "Frame.idw")));
            Assert.Contains("sheet Sheet:2 | A3 | landscape | New Form | New Frame A3", File.ReadAllText(Path.Combine(copies, "Plate.idw")));
            Assert.Equal(frameBytes, File.ReadAllBytes(frame));
            Assert.Equal(plateBytes, File.ReadAllBytes(plate));
            Assert.Equal(copies, MyRegistry.GetValue("Form3_Folder"));

            // Replaced again, the selected drawing is saved.
            Run(form, "bt_Update_Click");
            Select(grid, rows[0]);
            Run(form, "bt_Save_Click");
            Assert.Equal(new[] { "title-block New Form", "title-block New Follow", "border New Frame A3", "border New Frame A4",
                "sheet Sheet:1 | A3 | landscape | New Form | New Frame A3 | active", "sheet Sheet:2 | A4 | portrait | New Follow | New Frame A4" },
                File.ReadAllText(frame).Split('\n').Where(a => a.StartsWith("title-block") || a.StartsWith("border") || a.StartsWith("sheet")));
            Assert.Equal(plateBytes, File.ReadAllBytes(plate));

            // A row's drawing opens as the active document and closes; a row is deleted; a cell is
            // copied.
            grid.CurCell = rows[3].Cells["Name"];
            Run(form, "miOpenDrawing_Click");
            Assert.Equal(plate, app.ActiveDocument.FullFileName);
            Run(form, "miCloseDrawing_Click");
            Assert.Null(app.Docs.Find(plate));
            Select(grid, rows[3]);
            Run(form, "miDeleteRows_Click");
            Assert.Equal(3, grid.Rows.Count);
            Select(grid, rows[1]);
            TestHost.Call(form, "Grid1_KeyDown", grid, new KeyEventArgs(Keys.Control | Keys.C));
            Assert.Equal("Sheet:2", Clipboard.GetText());
            Form3.CloseInstance();
        }

        [Fact]
        public void ACopiedNewTitleBlockPastesIntoAnotherRow()
        {
            TestHost.Start(Path.Combine(TestHost.CopyData("titleblocks"), "Frame.iam"));
            var form = Form3.GetInstance();
            form.Show();
            var grid = TestHost.Field<iGrid>(form, "Grid1");
            Run(form, "bt_Read_Click");
            grid.Rows[0].Cells["Title1"].Value = "New Form";
            grid.Rows[0].Cells["Title1"].Selected = true;
            TestHost.Call(form, "Grid1_KeyDown", grid, new KeyEventArgs(Keys.Control | Keys.C));

            grid.PerformAction(iGActions.DeselectAllCells);
            grid.CurCell = grid.Rows[1].Cells["Title1"];
            grid.CurCell.Selected = true;
            TestHost.Call(form, "Grid1_KeyDown", grid, new KeyEventArgs(Keys.Control | Keys.V));
            Assert.Equal("New Form", grid.Rows[1].Cells["Title1"].Text);
            Form3.CloseInstance();
        }
    }
}
