/*
 * Exercises the copy-design window against a private copy of a two-level assembly. The constructor
 * copies the data folder, opens Top.iam in the host and starts a trial. It then runs the form's
 * load and Load-button handlers by reflection, so the grid is filled before any test body runs.
 * Tests edit grid cells directly and call the grid helpers or the form's private handlers in the
 * order its buttons would. They then check the files on disk, the grid, or the host's open
 * documents. xUnit builds a new instance per test, so each test gets its own folder and its own
 * freshly loaded grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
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
    /// The copy design window (Form2) on a two-level assembly with a virtual part and a drawing.
    /// </summary>
    public class CopyDesignTests
    {
        /// <summary>
        /// Each instance copies the data into its own temporary folder, so tests that write, rename
        /// or delete files cannot disturb one another.
        /// </summary>
        private readonly string dir = TestHost.CopyData("copydesign");
        private readonly HostApplication app;
        /// <summary>
        /// The form is created but never shown; every handler it needs is invoked directly through
        /// reflection.
        /// </summary>
        private readonly Form2 form = new Form2();
        private readonly iGrid grid;

        public CopyDesignTests()
        {
            // The assembly is opened before the form's handlers run, so the load below has a
            // document to read.
            app = TestHost.Start(Path.Combine(dir, "Top.iam"));
            // Rename is behind the licence gate: a trial starts as Form1's trial button starts it.
            TestHost.StartTrial();
            // The private grid is read once, and every row lookup and cell edit in the tests goes
            // through this reference.
            grid = TestHost.Field<iGrid>(form, "iGrid1");
            // Handlers are called with a null sender and EventArgs.Empty, which fits their
            // two-argument event signature.
            TestHost.Call(form, "Form2_Load", null, EventArgs.Empty);
            // The Load button.
            TestHost.Call(form, "btnLoad_Click", null, EventArgs.Empty);
        }

        /// <summary>
        /// Takes the first row whose Component cell text equals the name; First throws when nothing
        /// matches, so a lookup by a name that was renamed away fails the test.
        /// </summary>
        private iGRow Row(string name)
        {
            return grid.Rows.Cast<iGRow>().First(a => a.Cells[MC.Component].Text == name);
        }

        /// <summary>
        /// The name is joined to the test's copy folder, so "out/Top2.iam" reads from the output
        /// subfolder that the execute test creates.
        /// </summary>
        private string Read(string file)
        {
            return File.ReadAllText(Path.Combine(dir, file));
        }

        // Renames the row's component through the row menu and the rename dialog; returns the
        // captions of the dialogs shown.
        private List<string> Rename(string name, string newName)
        {
            // The current cell chooses the row that the row menu's rename acts on.
            grid.CurCell = Row(name).Cells[MC.Component];
            // Any earlier instance is closed first, so the dialog fetched next is the one the menu
            // click shows and the handler below is attached to it.
            Form7.CloseInstance();
            Form7 dialog = Form7.GetInstance();
            // The dialog is shown modally inside PerformClick, so the new name is typed when it
            // becomes visible, before the answering timer confirms it.
            dialog.VisibleChanged += (s, e) => dialog.textBox2.Text = newName;
            var menu = TestHost.Field<ToolStripMenuItem>(form, "tsmiRename");
            // PerformClick on a disabled item does nothing, so without this check the rename would
            // silently not happen.
            Assert.True(menu.Enabled);
            // Every dialog raised by the click, the rename dialog and any confirmation after it,
            // is answered Yes, and their captions are returned in order.
            return TestHost.Answering(DialogResult.Yes, () => menu.PerformClick());
        }

        [Fact]
        public void LoadShowsTheComponentTree()
        {
            // Rows come in tree order, each parent before its children: level 0 for Top, 1 for its
            // direct components and 2 for Bolt inside Sub.
            Assert.Equal(new[] { "Top", "Plate", "Sub", "Bolt", "Pin" }, grid.Rows.Cast<iGRow>().Select(a => a.Cells[MC.Component].Text));
            Assert.Equal(new[] { 0, 1, 1, 2, 1 }, grid.Rows.Cast<iGRow>().Select(a => a.Level));
            // Both bolts of the sub-assembly share one row.
            Assert.Equal(2, Row("Bolt").Cells[MG.QTY].Value);
            // A virtual part has no file of its own, so its Path cell is the parent assembly's
            // path and the part name joined by "|".
            Assert.Equal(Path.Combine(dir, "Top.iam") + "|Pin", Row("Pin").Cells[MG.Path].Text);
            // A virtual part is saved into its parent assembly's target file.
            Assert.Equal(Path.Combine(dir, "Top.iam"), Row("Pin").Cells[MG.Path1].Text);
            // The status label reports the row count, five here, with the two bolts counted once.
            Assert.Equal("5件", TestHost.Field<ToolStripStatusLabel>(form, "countLabel").Text);
        }

        [Fact]
        public void FiltersHideAssembliesAndVirtualParts()
        {
            // Unchecking chkExternal leaves only the part rows visible; Top and Sub are hidden.
            TestHost.Field<CheckBox>(form, "chkExternal").Checked = false;
            Assert.Equal(new[] { "Plate", "Bolt", "Pin" }, grid.Rows.Cast<iGRow>().Where(a => a.Visible).Select(a => a.Cells[MC.Component].Text));

            TestHost.Field<CheckBox>(form, "chkExternal").Checked = true;
            // With chkExternal on again and chkVirtual off, only the two assemblies stay visible.
            TestHost.Field<CheckBox>(form, "chkVirtual").Checked = false;
            Assert.Equal(new[] { "Top", "Sub" }, grid.Rows.Cast<iGRow>().Where(a => a.Visible).Select(a => a.Cells[MC.Component].Text));
        }

        [Fact]
        public void ExecuteCopiesTheDesignUnderNewNames()
        {
            // The output folder sits inside the copy folder, so Read can reach its files by a
            // relative path.
            string target = Path.Combine(dir, "out");
            Directory.CreateDirectory(target);
            // Only the renamed rows get new file names; Sub and Bolt keep theirs and are copied
            // under them.
            Row("Top").Cells[MG.Name_B].Value = "Top2";
            Row("Plate").Cells[MG.Name_B].Value = "Plate2";
            Row("Pin").Cells[MG.Name_B].Value = "Pin2";
            // The save folder button, once its folder dialog has answered.
            TestHost.Call(form, "RenameMainFolder", target);

            // The steps of the Execute button, in its order.
            Assert.Empty(MyGrid.CheckFileExists(grid));
            // Copying has to come first, because the later steps rewrite references inside the
            // copied files, not inside the originals.
            MyGrid.CopyFiles(grid);
            // Pin is virtual and has no file to copy; its new name reaches the copied Top2.iam as
            // its part number.
            MyGrid.RenameVirtualParts(grid);
            // Occurrences in the copied assemblies are repointed to the renamed copies, for
            // example Plate.ipt to Plate2.ipt in Top2.iam.
            MyGrid.ReplaceParts(grid);
            // The copied drawing's reference follows the renamed part.
            MyGrid.ReplaceDrawing(grid);
            // The copied top assembly ends up as the host's active document, which is checked
            // after the file asserts.
            MyCad.Activate(MyGrid.GetTargetFile(grid));

            string top = Read("out/Top2.iam");
            // Only the referenced file is checked here, not the occurrence name in front of it.
            Assert.Contains(":1 | Plate2.ipt", top);
            Assert.Contains("occurrence Sub:1 | Sub.iam", top);
            Assert.Contains("prop PartNumber | Part Number | string | Pin2", top);
            Assert.Contains("occurrence Bolt:1 | Bolt.ipt", Read("out/Sub.iam"));
            // Bolt was not renamed but is still copied into the target folder, since the copied
            // Sub.iam references it there.
            Assert.True(File.Exists(Path.Combine(target, "Bolt.ipt")));
            // Plate's drawing is carried along as Plate2.idw and now references Plate2.ipt.
            Assert.Contains("reference Plate2.ipt", Read("out/Plate2.idw"));
            Assert.Equal(Path.Combine(target, "Top2.iam"), app.ActiveDocument.FullFileName);
            // The originals are left as they were.
            Assert.Contains("occurrence Plate:1 | Plate.ipt", Read("Top.iam"));
        }

        [Fact]
        public void ExecuteReplacesInsideASubassemblyWhoseCopyIsMissing()
        {
            // With no save folder chosen, the copies land beside the originals, which is why the
            // file checks below read from the copy folder itself.
            Row("Top").Cells[MG.Name_B].Value = "Top2";
            Row("Sub").Cells[MG.Name_B].Value = "Sub2";
            Row("Bolt").Cells[MG.Name_B].Value = "Bolt2";
            MyGrid.CopyFiles(grid);
            // Removing the copy of Sub leaves Top2.iam referring to a file that does not exist
            // when ReplaceParts runs.
            File.Delete(Path.Combine(dir, "Sub2.iam"));

            MyGrid.ReplaceParts(grid);

            // Top2 keeps its Sub occurrence on the original Sub.iam, because Sub2.iam is gone.
            Assert.Contains("occurrence Sub:1 | Sub.iam", Read("Top2.iam"));
            // The bolt replacement still happens, inside the original Sub.iam.
            Assert.Contains("Bolt2.ipt", Read("Sub.iam"));
        }

        [Fact]
        public void ExecuteReportsAReplaceThatFails()
        {
            Row("Top").Cells[MG.Name_B].Value = "Top2";
            Row("Plate").Cells[MG.Name_B].Value = "Plate2";
            MyGrid.CopyFiles(grid);
            // A copy the host cannot read.
            File.WriteAllText(Path.Combine(dir, "Plate2.ipt"), "");

            // Exactly one dialog is expected, reporting the unreadable copy, and answering OK lets
            // ReplaceParts carry on instead of blocking the test.
            Assert.Single(TestHost.Answering(DialogResult.OK, () => MyGrid.ReplaceParts(grid)));
        }

        [Fact]
        public void ExecuteSkipsUncheckedAndUnchangedRows()
        {
            Row("Plate").Cells[MG.Name_B].Value = "Plate2";
            Row("Bolt").Cells[MG.Name_B].Value = "Bolt2";
            // Bolt is renamed but unchecked, so CopyFiles must skip it; Top and Sub are unchanged,
            // so they are skipped as well.
            Row("Bolt").Cells[MG.Use].Value = false;

            MyGrid.CopyFiles(grid);

            // Plate2.ipt is the only new file; no Plate2.idw is made by CopyFiles alone.
            Assert.Equal(new[] { "Bolt.ipt", "Plate.idw", "Plate.ipt", "Plate2.ipt", "Sub.iam", "Top.iam" },
                Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(a => a));
        }

        [Fact]
        public void RenameComponentRenamesThePartAndItsDrawing()
        {
            // The rename acts on the open Top assembly and on the drawing lying beside the part.
            MyCad.RenameComponent(Path.Combine(dir, "Plate.ipt"), Path.Combine(dir, "Plate3.ipt"));

            var top = (Inventor.AssemblyDocument)app.ActiveDocument;
            // Occurrences is indexed from 1, and Plate is Top's first occurrence.
            Assert.Equal(Path.Combine(dir, "Plate3.ipt"), top.ComponentDefinition.Occurrences[1].ReferencedFileDescriptor.FullFileName);
            Assert.Contains("reference Plate3.ipt", Read("Plate3.idw"));
        }

        [Fact]
        public void RenameComponentRenamesADwgDrawingFromItself()
        {
            // A .dwg drawing is made from the .idw text with a different sheet name, so the result
            // can show which file the renamed .dwg came from.
            File.WriteAllText(Path.Combine(dir, "Plate.dwg"), Read("Plate.idw").Replace("Sheet:1", "Layout:1"));

            MyCad.RenameComponent(Path.Combine(dir, "Plate.ipt"), Path.Combine(dir, "Plate3.ipt"));

            // The renamed .dwg keeps its own sheet name, not the .idw's Sheet:1.
            Assert.Contains("sheet Layout:1", Read("Plate3.dwg"));
            Assert.Contains("reference Plate3.ipt", Read("Plate3.dwg"));
        }

        [Fact]
        public void AVirtualPartNamedWithoutAColonIsLoaded()
        {
            var top = (Inventor.AssemblyDocument)app.ActiveDocument;
            // The third occurrence, Pin, is given a name with no ":n" suffix before the tree is
            // loaded again.
            top.ComponentDefinition.Occurrences[3].Name = "Pin";
            TestHost.Call(form, "btnLoad_Click", null, EventArgs.Empty);

            // The reload still builds the same Path for it as the normal name does.
            Assert.Equal(Path.Combine(dir, "Top.iam") + "|Pin", Row("Pin").Cells[MG.Path].Text);
        }

        [Fact]
        public void AThumbnailLeavesOpenDocumentsOpenAndClosesTheOthers()
        {
            string part = Path.Combine(dir, "Plate.ipt");
            string drawing = Path.Combine(dir, "Plate.idw");
            // One document is already open with the assembly (the part) and one is not (the
            // drawing).
            foreach (string file in new[] { part, drawing })
            {
                // The stand-in's thumbnail has no bitmap handle.
                Assert.ThrowsAny<Exception>(() => MyCad.GetInventorThumbnail(file));
            }

            // After the failed thumbnails, the part is still open while the drawing is closed
            // again.
            Assert.NotNull(MyCad.GetDocument(part));
            Assert.Null(MyCad.GetDocument(drawing));
        }

        [Fact]
        public void ReplaceAllIsUndone()
        {
            // The Name_B cells of all five rows, in grid order, all selected with the first one
            // current.
            var cells = grid.Rows.Cast<iGRow>().Select(a => a.Cells[MG.Name_B]).ToList();
            cells.ForEach(a => a.Selected = true);
            grid.CurCell = cells[0];
            var find = TestHost.Field<ToolStripTextBox>(form, "tsTxtFind");
            TestHost.Call(form, "ClearTextBoxHandler", find, EventArgs.Empty);
            find.Text = "o";
            TestHost.Field<ToolStripTextBox>(form, "tsTxtReplace").Text = "0";

            // Replace-all swaps "o" for "0" in the selected cells; Top and Bolt hold a lower-case
            // o, while Plate, Sub and Pin have none and are left alone.
            TestHost.Call(form, "tsBtnReplaceAll_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "T0p", "Plate", "Sub", "B0lt", "Pin" }, cells.Select(a => a.Text));

            // A single undo restores every cell that replace-all changed.
            TestHost.Call(form, "tsBtnUndo_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "Top", "Plate", "Sub", "Bolt", "Pin" }, cells.Select(a => a.Text));
        }

        [Fact]
        public void PasteFillsTheColumnTheCellsWereCopiedFrom()
        {
            Row("Top").Cells[MG.Name_B].Selected = true;
            Row("Plate").Cells[MG.Name_B].Selected = true;
            // Two Name_B values, Top then Plate, are copied.
            TestHost.Call(form, "tsBtnCopy_Click", null, EventArgs.Empty);

            grid.PerformAction(iGActions.DeselectAllCells);
            grid.CurCell = Row("Bolt").Cells[MG.Name_B];
            grid.CurCell.Selected = true;
            // Pasting at Bolt fills Bolt and the row after it, Pin, in the order they were copied.
            TestHost.Call(form, "tsBtnPaste_Click", null, EventArgs.Empty);

            Assert.Equal("Top", Row("Bolt").Cells[MG.Name_B].Text);
            Assert.Equal("Plate", Row("Pin").Cells[MG.Name_B].Text);
        }

        [Fact]
        public void FindNextSelectsTheMatchesAndPrefixAllAddsToThem()
        {
            grid.CurCell = Row("Top").Cells[MG.Name_B];
            grid.CurCell.Selected = true;
            var find = TestHost.Field<ToolStripTextBox>(form, "tsTxtFind");
            TestHost.Call(form, "ClearTextBoxHandler", find, EventArgs.Empty);
            // Of the five names only Bolt ends in t, so the find moves the selection from Top's
            // cell to Bolt's.
            find.Text = "*t";
            TestHost.Call(form, "tsBtnFind_Click", null, EventArgs.Empty);
            TestHost.Field<ToolStripTextBox>(form, "tsTxtAffix").Text = "New";
            // The prefix goes only onto the selected matches, which gives NewBolt while Top stays
            // as it was.
            TestHost.Call(form, "tsBtnPrefix_Click", null, EventArgs.Empty);

            Assert.Equal(new[] { "Top", "Plate", "Sub", "NewBolt", "Pin" }, grid.Rows.Cast<iGRow>().Select(a => a.Cells[MG.Name_B].Text));
        }

        [Fact]
        public void RowMenuOpensAndClosesTheDrawing()
        {
            // The current cell picks the row, Plate, whose drawing the row menu opens.
            grid.CurCell = Row("Plate").Cells[MC.Component];
            string drawing = Path.Combine(dir, "Plate.idw");

            TestHost.Call(form, "tsmiOpenDrawing_Click", null, EventArgs.Empty);
            // Opening the drawing adds it to the host's documents under its full path.
            Assert.Equal(drawing, app.Documents[drawing].FullFileName);

            TestHost.Call(form, "tsmiCloseDrawing_Click", null, EventArgs.Empty);
            // Closing removes it from the host again.
            Assert.Null(MyCad.GetDocument(drawing));
        }

        [Fact]
        public void TreeViewAfterListViewShowsTheTreeAgain()
        {
            var view = TestHost.Field<ComboBox>(form, "cbView");
            // Switching to the list view and back must rebuild the tree levels that the list view
            // flattens.
            view.SelectedIndex = 1;
            view.SelectedIndex = 0;

            Assert.Equal(new[] { 0, 1, 1, 2, 1 }, grid.Rows.Cast<iGRow>().Select(a => a.Level));
        }

        [Fact]
        public void ListViewRecoloursAndTheVirtualPartKeepsItsTarget()
        {
            TestHost.Field<ComboBox>(form, "cbView").SelectedIndex = 1;
            // Recolouring in the list view must not overwrite the virtual part's target, which
            // stays the parent assembly.
            MyGrid.SetCellColor2(grid);

            Assert.Equal(Path.Combine(dir, "Top.iam"), Row("Pin").Cells[MG.Path1].Text);
        }

        [Fact]
        public void UneditedNamesAreNotHighlightedAndUncheckingKeepsThem()
        {
            iGCell cell = Row("Plate").Cells[MG.Name_B];
            // A freshly loaded, unedited name keeps the plain window background.
            Assert.Equal(SystemColors.Window, cell.BackColor);

            // Unchecking, recolouring, rechecking and recolouring again must leave the name text
            // as it was.
            Row("Plate").Cells[MG.Use].Value = false;
            MyGrid.SetCellColor2(grid);
            Row("Plate").Cells[MG.Use].Value = true;
            MyGrid.SetCellColor2(grid);
            Assert.Equal("Plate", cell.Text);
        }

        [Fact]
        public void RenamingAVirtualPartChangesItsNameAndPartNumber()
        {
            // The returned captions are not needed here.
            Rename("Pin", "Pin2");

            // The row is now found under Pin2, so the component cell changed along with the path.
            Assert.Equal(Path.Combine(dir, "Top.iam") + "|Pin2", Row("Pin2").Cells[MG.Path].Text);
            // Saving writes the rename, made in the host's memory, into Top.iam so that the file
            // can be checked.
            app.ActiveDocument.Save();
            Assert.Contains("occurrence Pin:Pin2 | virtual", Read("Top.iam"));
            Assert.Contains("prop PartNumber | Part Number | string | Pin2", Read("Top.iam"));
        }

        [Fact]
        public void DeleteInTheRenameDialogDeletesTheTakenNameWithADot()
        {
            // A file whose name has an extra dot, Bolt.v2.ipt, sits next to Bolt.ipt.
            File.Copy(Path.Combine(dir, "Bolt.ipt"), Path.Combine(dir, "Bolt.v2.ipt"));
            Form7 dialog = new Form7();
            // The dialog's source part goes in textBox1.Tag, and textBox2 holds the taken name to
            // delete.
            dialog.textBox1.Tag = Path.Combine(dir, "Plate.ipt");
            dialog.textBox2.Text = "Bolt.v2";

            // With the delete confirmed, only Bolt.v2.ipt may go; cutting the name at its first
            // dot would remove Bolt.ipt instead.
            TestHost.Answering(DialogResult.Yes, () => TestHost.Call(dialog, "ButtonDeletedwgfilesClick", null, EventArgs.Empty));

            Assert.False(File.Exists(Path.Combine(dir, "Bolt.v2.ipt")));
            Assert.True(File.Exists(Path.Combine(dir, "Bolt.ipt")));
        }

        [Fact]
        public void RenamingAFileShowsTheCompletionMessage()
        {
            // The rename's captions are collected so that its closing message can be checked.
            List<string> captions = Rename("Plate", "Plate3");

            Assert.True(File.Exists(Path.Combine(dir, "Plate3.ipt")));
            // The last dialog shown is the completion message.
            Assert.Equal("MegaPart情報", captions.Last());
        }
    }
}
