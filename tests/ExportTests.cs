/*
 * Tests the sheet export window on an assembly whose two drawings have two sheets each. Each test
 * copies the export data and opens Frame.iam. It stores the output folder in the registry so the
 * folder dialog returns it, then starts a trial, shows Form4 and presses Find so the grid lists
 * the sheets. The Export helper empties the output folder, picks a format, presses Export while
 * answering every dialog, and returns the sorted file names. Tests compare those names with the
 * expected per-sheet or merged names. Dispose closes the window after each test, and the last test
 * reopens it to see the saved choices come back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Inventor;
using MegaPart;
using PdfSharp.Pdf.IO;
using TenTec.Windows.iGridLib;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The export window (Form4) on an assembly with two drawings of two sheets each, behind a
    /// trial started through the licence code's own trial path.
    /// </summary>
    public class ExportTests : IDisposable
    {
        /// <summary>
        /// Each instance works on its own temporary copy of the export data.
        /// </summary>
        private readonly string dir = TestHost.CopyData("export");
        private readonly string outDir;
        private readonly Inventor.Application app;
        private Form4 form;
        private iGrid grid;

        public ExportTests()
        {
            app = TestHost.Start(Path.Combine(dir, "Frame.iam"));
            // FullName is kept so exported paths can be joined to it directly.
            outDir = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;
            // The folder dialog opens on the stored folder; answering OK keeps it.
            MyRegistry.SetValue(Constant.REGISTRY_EXPORT_FOLDER, outDir);
            TestHost.StartTrial();
            // The window is opened only after the trial starts, so Export is enabled when it
            // loads.
            Open();
        }

        public void Dispose()
        {
            // xUnit disposes every test instance, so each window is closed when its test ends.
            form.Close();
        }

        private void Open()
        {
            // Open can run again after a close, to rebuild the window with the same grid field.
            form = new Form4();
            form.Show();
            // The grid is read after Show, from the instance that was just created.
            grid = TestHost.Field<iGrid>(form, "iGrid1");
            // Answered, an error box from the grid fails the test instead of blocking it.
            TestHost.Answering(DialogResult.Yes, () => TestHost.Field<Button>(form, "buttonFind").PerformClick());
        }

        private T Control<T>(string name)
        {
            return TestHost.Field<T>(form, name);
        }

        private List<iGRow> Shown()
        {
            // Only visible rows are returned, which leaves out the hidden header row of each
            // drawing.
            return grid.Rows.Cast<iGRow>().Where(a => a.Visible).ToList();
        }

        // Picks the format, clicks Export and answers the folder dialog; returns the files made.
        private string[] Export(string format)
        {
            // The folder is emptied first, so the list returned holds only this export's files.
            foreach (string file in Directory.GetFiles(outDir))
                File.Delete(file);
            // SelectedValue takes the extension constant for the format.
            Control<ComboBox>("comboFormat").SelectedValue = format;
            TestHost.Answering(DialogResult.Yes, () => Control<Button>("buttonExport").PerformClick());
            // Sorted, so the result does not depend on the order the file system lists them in.
            return Directory.GetFiles(outDir).Select(Path.GetFileName).OrderBy(a => a).ToArray();
        }

        private int Pages(string file)
        {
            // Import mode opens the file only to read it, here just for its page count.
            using (var pdf = PdfReader.Open(Path.Combine(outDir, file), PdfDocumentOpenMode.Import))
                return pdf.PageCount;
        }

        [Fact]
        public void FindListsEverySheetUnderItsDrawing()
        {
            List<iGRow> rows = Shown();

            Assert.Equal(new[] { "Frame.idw", "Frame.idw", "Plate.idw", "Plate.idw" }, rows.Select(a => a.Cells["FileName"].Text));
            Assert.Equal(new[] { "Sheet:1", "Sheet:2", "Sheet:1", "Sheet:2" }, rows.Select(a => a.Cells["Name"].Text));
            // Index numbers run on across drawings, 1 to 4, instead of starting again for each
            // drawing.
            Assert.Equal(new[] { "1", "2", "3", "4" }, rows.Select(a => a.Cells["Index"].Text));
            // Every sheet sits one level below its drawing's hidden header.
            Assert.All(rows, a => Assert.Equal(1, a.Level));
            // One hidden header row per drawing.
            Assert.Equal(2, grid.Rows.Count - rows.Count);
            // Only these columns are visible, in display order.
            Assert.Equal(new[] { "Index", "FileName", "Type", "Name", "Title", "Border", "Path" },
                grid.Cols.Cast<iGCol>().Where(a => a.Visible).OrderBy(a => a.Order).Select(a => a.Key));
            // The two drawings are banded apart.
            Assert.Equal(rows[0].CellStyle.BackColor, rows[1].CellStyle.BackColor);
            // Rows of one drawing share a colour, and the next drawing's rows differ from it.
            Assert.NotEqual(rows[1].CellStyle.BackColor, rows[2].CellStyle.BackColor);
        }

        [Fact]
        public void FindListsTheDrawingsInASubassemblyWhoseLastOccurrenceIsSuppressed()
        {
            // Sub holds Plate, and Frame holds Sub twice with the second occurrence suppressed.
            File.WriteAllText(Path.Combine(dir, "Sub.iam"), "assembly\noccurrence Plate:1 | Plate.ipt\n");
            File.WriteAllText(Path.Combine(dir, "Frame.iam"), "assembly\noccurrence Sub:1 | Sub.iam\noccurrence Sub:2 | Sub.iam | suppressed\n");
            form.Close();
            // The host is started again so it reads the rewritten files.
            TestHost.Start(Path.Combine(dir, "Frame.iam"));
            Open();

            // The suppressed last occurrence does not hide Sub's drawings, and Plate.idw is listed
            // once.
            Assert.Equal(new[] { "Frame.idw", "Frame.idw", "Plate.idw", "Plate.idw" }, Shown().Select(a => a.Cells["FileName"].Text));
        }

        [Fact]
        public void ExportIsRefusedWithoutALicence()
        {
            form.Close();
            // Clearing the trial value leaves no licence when the window opens again.
            MyData.Save(null, true);
            Open();

            Assert.False(Control<Button>("buttonExport").Enabled);
            // Even a click on Export writes nothing.
            Assert.Empty(Export(Constant.EXTEN_DWG));
        }

        [Fact]
        public void CadFormatsGiveOneFilePerSheet()
        {
            // Each CAD format gives one file per sheet, named after the drawing and its sheet
            // number.
            foreach (string format in new[] { Constant.EXTEN_DWG, Constant.EXTEN_DWF, Constant.EXTEN_DXF })
            {
                string[] files = Export(format);

                Assert.Equal(new[] { "Frame-Sheet-1", "Frame-Sheet-2", "Plate-Sheet-1", "Plate-Sheet-2" }.Select(a => a + format), files);
                // Plate's second sheet keeps its own size and orientation in its file.
                Assert.Contains("sheet Sheet:2 | A4 | portrait", File.ReadAllText(Path.Combine(outDir, "Plate-Sheet-2" + format)));
            }
        }

        [Fact]
        public void PdfIsSavedPerSheetOrMergedPerDrawingOrAll()
        {
            Control<RadioButton>("radioMergeNone").Checked = true;
            // With no merging, each sheet is its own PDF of one page.
            Assert.Equal(new[] { "Frame-Sheet-1.pdf", "Frame-Sheet-2.pdf", "Plate-Sheet-1.pdf", "Plate-Sheet-2.pdf" }, Export(Constant.EXTEN_PDF));
            Assert.Equal(1, Pages("Plate-Sheet-1.pdf"));

            Control<RadioButton>("radioMergeFile").Checked = true;
            // Merging per drawing gives one PDF per drawing with both of its sheets.
            Assert.Equal(new[] { "Frame.pdf", "Plate.pdf" }, Export(Constant.EXTEN_PDF));
            Assert.Equal(2, Pages("Frame.pdf"));
            Assert.Equal(2, Pages("Plate.pdf"));

            // Named after the folder of the first row's drawing.
            Control<RadioButton>("radioMergeAll").Checked = true;
            // Merging everything names the file after the copy folder, whose name is random, so it
            // is read from dir.
            Assert.Equal(new[] { Path.GetFileName(dir) + ".pdf" }, Export(Constant.EXTEN_PDF));
            Assert.Equal(4, Pages(Path.GetFileName(dir) + ".pdf"));
        }

        [Fact]
        public void ImagesAreRenderedFromTheSheetPdfsAtTheChosenDpiAndColour()
        {
            Control<ComboBox>("comboDpi").SelectedItem = "72";
            foreach (string format in new[] { Constant.EXTEN_PNG, Constant.EXTEN_TIF })
            {
                // Colour for PNG, black and white for TIF.
                bool mono = format == Constant.EXTEN_TIF;
                Control<ComboBox>("comboColor").SelectedIndex = mono ? 1 : 0;
                string[] files = Export(format);

                Assert.Equal(new[] { "Frame-Sheet-1", "Frame-Sheet-2", "Plate-Sheet-1", "Plate-Sheet-2" }.Select(a => a + format), files);
                // A3 landscape at 72 dpi.
                using (var image = new Bitmap(Path.Combine(outDir, "Frame-Sheet-1" + format)))
                {
                    // A3 is 420 x 297 mm; at 72 dpi that is 420 / 25.4 * 72 ≈ 1190.6 and 297 /
                    // 25.4 * 72 ≈ 841.9, rounded to 1191 x 842.
                    Assert.Equal(new Size(1191, 842), image.Size);
                    // Locking as 32bpp ARGB makes every byte one colour channel, whatever format
                    // the file was saved in.
                    BitmapData data = image.LockBits(new Rectangle(Point.Empty, image.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    var pixels = new byte[data.Stride * data.Height];
                    Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                    // Black and white means every channel byte is 0 or 255; the colour image must
                    // contain at least one other value.
                    Assert.Equal(mono, pixels.All(a => a == 0 || a == 255));
                }
            }
        }

        [Fact]
        public void FirstAndActiveRangesTickAndExportOnlyThoseSheets()
        {
            Control<RadioButton>("radioRangeFirst").Checked = true;
            // The first-sheet range ticks sheet 1 of each drawing and unticks sheet 2.
            Assert.Equal(new[] { true, false, true, false }, Shown().Select(a => (bool)a.Cells[Constant.GRID_CHECKBOX].Value));
            Assert.Equal(new[] { "Frame-Sheet-1.dwg", "Plate-Sheet-1.dwg" }, Export(Constant.EXTEN_DWG));

            // Frame.idw keeps its second sheet active.
            Control<RadioButton>("radioRangeActive").Checked = true;
            // Frame's first sheet is not its active one, so its row is unticked and shown grey.
            Assert.Equal(Color.Gainsboro, Shown()[0].CellStyle.BackColor);
            Assert.Equal(new[] { "Frame-Sheet-2.dwg", "Plate-Sheet-1.dwg" }, Export(Constant.EXTEN_DWG));
        }

        [Fact]
        public void UncheckedDrawingsAreSkippedAndDeletedRowsAreGone()
        {
            // The Name cells of Frame's two sheets are selected for the uncheck.
            foreach (iGRow row in Shown().Take(2))
                row.Cells["Name"].Selected = true;
            TestHost.Call(form, "menuUncheck_Click", null, EventArgs.Empty);

            // An unticked row turns grey, and only Plate's sheets are exported after it.
            Assert.Equal(Color.Gainsboro, Shown()[1].CellStyle.BackColor);
            Assert.Equal(new[] { "Plate-Sheet-1.dwg", "Plate-Sheet-2.dwg" }, Export(Constant.EXTEN_DWG));

            TestHost.Call(form, "menuSelectAll_Click", null, EventArgs.Empty);
            // Select-all then check ticks every row, the hidden header rows included.
            TestHost.Call(form, "menuCheck_Click", null, EventArgs.Empty);
            Assert.All(grid.Rows.Cast<iGRow>(), a => Assert.True((bool)a.Cells[Constant.GRID_CHECKBOX].Value));

            grid.PerformAction(iGActions.DeselectAllCells);
            // Every row whose FileName is Plate.idw is selected for deletion.
            foreach (iGRow row in grid.Rows.Cast<iGRow>().Where(a => a.Cells["FileName"].Text == "Plate.idw"))
                row.Cells["Name"].Selected = true;
            TestHost.Call(form, "menuDelete_Click", null, EventArgs.Empty);

            // Plate's sheets are gone from the grid and from the export.
            Assert.Equal(new[] { "Frame.idw", "Frame.idw" }, Shown().Select(a => a.Cells["FileName"].Text));
            Assert.Equal(new[] { "Frame-Sheet-1.dwg", "Frame-Sheet-2.dwg" }, Export(Constant.EXTEN_DWG));
        }

        [Fact]
        public void OpenActivatesTheRowsSheetAndCloseDropsTheDrawing()
        {
            string drawing = Path.Combine(dir, "Frame.idw");
            // The current cell picks the row, Frame's first sheet, that the menu opens.
            grid.CurCell = Shown()[0].Cells["Name"];

            TestHost.Call(form, "menuOpen_Click", null, EventArgs.Empty);

            var doc = (DrawingDocument)app.ActiveDocument;
            Assert.Equal(drawing, doc.FullFileName);
            // Opening activates the row's own sheet, not the sheet the drawing had active.
            Assert.Equal("Sheet:1", doc.ActiveSheet.Name);

            TestHost.Call(form, "menuClose_Click", null, EventArgs.Empty);

            // Close removes the drawing from the host.
            Assert.Null(MyCad.GetDocument(drawing));
        }

        [Fact]
        public void AFailedExportIsReportedAndTheRowsGetTheirColourBack()
        {
            // A folder in the way of Frame.pdf makes merging Frame.idw's sheets fail.
            Directory.CreateDirectory(Path.Combine(outDir, "Frame.pdf"));
            Control<RadioButton>("radioMergeFile").Checked = true;
            Control<ComboBox>("comboFormat").SelectedValue = Constant.EXTEN_PDF;

            // Every dialog, including the error report, is answered so the export runs to its end.
            List<string> captions = TestHost.Answering(DialogResult.Yes, () => Control<Button>("buttonExport").PerformClick());

            // The last dialog shown is the window's error report.
            Assert.Equal(MyUI.Caption, captions.Last());
            // Plate's merge still happens after Frame's fails.
            Assert.True(File.Exists(Path.Combine(outDir, "Plate.pdf")));
            // No shown row is left with the LightCyan background.
            Assert.DoesNotContain(Shown(), a => a.CellStyle.BackColor == Color.LightCyan);
        }

        [Fact]
        public void FormatColourAndDpiChoicesComeBackWhenTheWindowReopens()
        {
            Control<ComboBox>("comboFormat").SelectedValue = Constant.EXTEN_BMP;
            Control<ComboBox>("comboColor").SelectedIndex = 1;
            Control<ComboBox>("comboDpi").SelectedItem = "600";
            // Closing the window keeps the choices made above.
            form.Close();

            Open();

            Assert.Equal(Constant.EXTEN_BMP, Control<ComboBox>("comboFormat").SelectedValue);
            Assert.Equal(1, Control<ComboBox>("comboColor").SelectedIndex);
            // The DPI comes back as the combo's text.
            Assert.Equal("600", Control<ComboBox>("comboDpi").Text);
        }
    }
}
