/*
 * Lists the sheets of drawings in a grid and replaces their title blocks and borders with
 * definitions copied from other drawings chosen by the user. The flow starts with Read, which
 * fills the grid from MyCad.CreateSheets. The TitleBlock and Border buttons then open a source
 * drawing and write its path and a proposed definition name into every row, with a dropdown of
 * that drawing's names. Update then rewrites each target drawing whose rows are marked in the
 * Checked column. The Save buttons act on the selected rows, either saving in place or saving a
 * copy into a chosen folder. One shared window is handed out through GetInstance, and the status
 * label reports progress and elapsed time throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Windows.Forms;

using TenTec.Windows.iGridLib;

namespace MegaPart
{
    public class Form3 : Form
    {

        #region Static

        /// <summary>
        /// GetInstance replaces this field whenever it is null or already disposed, so every caller
        /// after a close receives a fresh window.
        /// </summary>
        private static Form3 _form = null; // единственный экземпляр класса

        #endregion


        #region Fields

        /// <summary>
        /// Only MyCad_ProcessFinished increments this counter and nothing resets it, so message
        /// numbers keep growing across repeated reads for the life of the form.
        /// </summary>
        private int logCount = 0; // счетчик обработанных записей в лог

        private System.ComponentModel.IContainer components;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel lbStatus;
        private SplitContainer splitContainer1;
        private GroupBox groupBox1;
        private iGrid Grid1;
        private iGCellStyle Grid1DefaultCellStyle;
        private iGColHdrStyle Grid1DefaultColHdrStyle;
        private iGCellStyle iGCellStyle1;
        private Button bt_Read;
        private Button bt_Save2;
        private Button bt_Save;
        private Button bt_Update;
        private Button bt_Border;
        private Button bt_TitleBlock;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem miDeleteRows;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem miFillOn;
        private ToolStripMenuItem miFillOff;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem miOpenDrawing;
        private ToolStripMenuItem miCloseDrawing;
        private Button bt_OpenFolder;

        #endregion


        public Form3()
        {
            InitializeComponent();

            Text = MyAddin.Version + " - Сводная таблица соответствия обозначений и наименований";

            // MultiExtended lets the user select many rows at once. The save buttons and the
            // context menu act on that selection through MyGrid.GetSelectedRows.
            Grid1.SelectionMode = iGSelectionMode.MultiExtended;
            Grid1.DefaultRow.Height = 22;
            Grid1.RowHeader.Visible = false;
            Grid1.RowHeader.BackColor = Color.LightYellow;
            Grid1.Header.BackColor = Color.LightYellow;
            Grid1.SelCellsBackColor = SystemColors.Highlight;
            Grid1.SelCellsForeColor = SystemColors.HighlightText;
            Grid1.SelCellsBackColorNoFocus = SystemColors.Highlight;
            Grid1.SelCellsForeColorNoFocus = SystemColors.HighlightText;
            Grid1.CurCellBackColor = Color.Plum;
            Grid1.CurCellBackColorNoFocus = Color.Plum;
            Grid1.CurCellForeColor = SystemColors.ControlText;
            Grid1.CurCellForeColorNoFocus = SystemColors.ControlText;

            // Images are indexed by the order they are added, starting at 0 for the first. The
            // header shares the same list, so inserting or reordering entries changes which
            // picture every index shows.
            Grid1.ImageList = new ImageList();
            Grid1.ImageList.ImageSize = new Size(16, 16);
            Grid1.ImageList.Images.Add(Properties.Resources.emp_16x16);
            Grid1.ImageList.Images.Add(Properties.Resources.iam);
            Grid1.ImageList.Images.Add(Properties.Resources.ipt);
            Grid1.ImageList.Images.Add(Properties.Resources.vir);
            Grid1.ImageList.Images.Add(Properties.Resources.idw);
            Grid1.ImageList.Images.Add(Properties.Resources.dwg);
            Grid1.ImageList.Images.Add(Properties.Resources.checkbox);
            Grid1.Header.ImageList = Grid1.ImageList;

            Grid1.RowHeader.HGridLinesStyle.Color = SystemColors.ControlDark;
            Grid1.RowHeader.VGridLinesStyle.Color = SystemColors.ControlDark;
            Grid1.GridLines.Horizontal.Color = SystemColors.ControlDark;
            Grid1.GridLines.HorizontalExtended.Color = SystemColors.ControlDark;
            Grid1.GridLines.HorizontalLastRow.Color = SystemColors.ControlDark;
            Grid1.GridLines.Vertical.Color = SystemColors.ControlDark;
            Grid1.GridLines.VerticalExtended.Color = SystemColors.ControlDark;
            Grid1.GridLines.VerticalLastCol.Color = SystemColors.ControlDark;
            // Rows keep the fixed height of 22 set above because manual resizing is turned off.
            Grid1.RowResizeMode = iGRowResizeMode.None;
            Grid1.ReadOnly = false;
        }


        #region Сервис

        /// <summary>
        /// Получить экземпляр класса.
        /// </summary>
        /// <returns>Объект класса Form3.</returns>
        public static Form3 GetInstance()
        {
            // A form the user has closed is disposed but still referenced here. The IsDisposed
            // test makes such a form get replaced instead of reused.
            if (_form == null || _form.IsDisposed)
                _form = new Form3();
            _form.BringToFront(); // поднимаем окно наверх
            return _form;
        }


        /// <summary>
        /// Закрыть и освободить экземпляр класса.
        /// </summary>
        public static void CloseInstance()
        {
            // http://stackoverflow.com/questions/6038149/do-you-have-to-dispose-a-windows-form
            if (_form != null)
            {
                // On a shown form, Close raises FormClosing, so the grid layout is saved before
                // Dispose releases the controls.
                _form.Close();
                _form.Dispose();
            }
        }

        #endregion


        #region Обработчики событий


        #region Buttons

        private async void Form3_Load(object sender, EventArgs e)
        {
            // The designer leaves these buttons enabled, so they stay usable until the awaited
            // license check completes and sets them. Read, TitleBlock and Border are never gated
            // by the license.
            var isValid = await MyLicense.IsValid();
            bt_Update.Enabled = bt_Save.Enabled = bt_Save2.Enabled = isValid;
            // An empty list sends the grid through the same display path as a real read, with no
            // rows.
            MyGrid.ShowSheets(Grid1, new List<MySheet>());
        }

        private void Form3_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves the grid layout on each close, before the form is disposed.
            MyGrid.SaveLayout(Grid1);
        }

        private void bt_Read_Click(object sender, EventArgs e)
        {
            // With no active document the click does nothing at all, and the existing rows are
            // kept.
            if (MyAddin.Application?.ActiveDocument == null)
                return;

            Grid1.Rows.Clear();

            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();

            // Progress messages raised during CreateSheets go to the status label. The handler is
            // removed in finally so that each click subscribes only once; otherwise repeated reads
            // would stack handlers and repeat every message.
            MyCad.ProcessFinished += MyCad_ProcessFinished;

            try
            {
                var sheets = MyCad.CreateSheets();

                // Sheets are numbered 1, 2, 3… in the order CreateSheets returns them.
                var index = 0;
                foreach (var sheet in sheets)
                    sheet.Index = ++index;

                MyGrid.ShowSheets(Grid1, sheets);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка при чтении листов: " + ex.Message);
            }
            finally
            {
                MyCad.ProcessFinished -= MyCad_ProcessFinished;

                // Runs even after an error and overwrites the last progress message. The format is
                // minutes:seconds:milliseconds, so 1.5 s shows as 00:01:500.
                lbStatus.Text = "Время обработки: " + sw.Elapsed.ToString(@"mm\:ss\:fff");
            }
        }

        private void bt_TitleBlock_Click(object sender, EventArgs e)
        {
            // Открываем чертеж

            var folder = MyAddin.Folder + @"\Sample";
            var filter = "Чертежи/Electronic Labeling|*.idw;*.dwg";
            var f = MyUtil.SelectOpenFile(folder, filter);
            // File.Exists is false for a null or empty path, so a cancelled dialog simply returns.
            if (!File.Exists(f))
                return;

            folder = Path.GetDirectoryName(f);
            // The chosen folder is remembered under OpenFile_Folder. bt_Border_Click starts its
            // dialog there, while this button always starts in the Sample folder.
            MyRegistry.SetValue("OpenFile_Folder", folder);

            // The second argument is false here as in every call except miOpenDrawing_Click. A
            // null result means the drawing did not open.
            var doc = MyCad.OpenDrawing(f, false);
            if (doc == null)
            {
                MessageBox.Show("Чертеж не открылся, попробуйте перезапустить MegaPart.");
                return;
            }

            // Найдем более подходящий штамп
            var sheet = MySheet.Create(doc);

            // 2020.07.11 
            var titleBlockNames = MySheet.GetTitleBlockNames(doc as Inventor.DrawingDocument);
            // One dropdown list object is shared by all Title1 cells, so every row offers the same
            // choices from the source drawing.
            var dropdown = new iGDropDownList();
            foreach (var name in titleBlockNames)
                dropdown.Items.Add(name, name);

            // BeginUpdate and EndUpdate must stay paired. The finally block keeps repainting from
            // being left switched off if a cell assignment throws.
            Grid1.BeginUpdate(); // это запрещает перерисовку (все течет)
            try
            {
                // Every row is overwritten, whether or not it is selected or checked. Each row
                // gets the source path and the source sheet's title as the proposed title block
                // name.
                foreach (var r in Grid1.Rows.Cast<iGRow>())
                {
                    r.Cells["Path1"].Value = f;
                    r.Cells["Title1"].Value = sheet.Title;

                    var cell = r.Cells["Title1"];
                    // The cell can then take only a value from the dropdown, not typed text.
                    cell.Style.TypeFlags = iGCellTypeFlags.NoTextEdit; // можно неизменяемое значение из списка выбора, без ручного ввода
                    cell.DropDownControl = dropdown; // привязка к списку выбора
                }
            }
            finally
            {
                Grid1.EndUpdate(); // а это разрешает :)
            }
        }

        private void bt_Border_Click(object sender, EventArgs e)
        {
            // Открываем чертеж

            var folder = MyRegistry.GetValue("OpenFile_Folder");
            var filter = "Чертежи/Electronic Labeling|*.idw;*.dwg";
            var f = MyUtil.SelectOpenFile(folder, filter);
            if (!File.Exists(f))
                return;

            folder = Path.GetDirectoryName(f);
            MyRegistry.SetValue("OpenFile_Folder", folder);

            var doc = MyCad.OpenDrawing(f, false);
            if (doc == null)
            {
                MessageBox.Show("Чертеж не открылся, попробуйте перезапустить MegaPart.");
                return;
            }

            var sheet = MySheet.Create(doc);

            // 2020.07.11
            var borderNames = MySheet.GetBorderNames(doc as Inventor.DrawingDocument);
            // The dropdown keeps the original spelling, while the matching below runs on
            // upper-case copies in the same order.
            var borders = new List<string>();
            var dropdown = new iGDropDownList();
            foreach (var name in borderNames)
            {
                dropdown.Items.Add(name, name);
                borders.Add(name.ToUpper());
            }

            Grid1.BeginUpdate(); // это запрещает перерисовку (все течет)
            try
            {
                foreach (var r in Grid1.Rows.Cast<iGRow>())
                {
                    r.Cells["Path2"].Value = f;

                    // The source sheet's own border is the default, and it is kept when Size is
                    // empty or no name matches.
                    var s = sheet.Border;

                    // Только буква
                    var size = r.Cells["Size"].Text.Trim().ToUpper();
                    // For a one-character size, four tries run in turn and the first name found in
                    // list order wins. Example: size "4" with names ["A3", "A4"]. The pattern
                    // \b4\b fails on "A4" because A and 4 are both word characters. The pattern
                    // \b4\d also fails. The pattern A4\b then matches "A4".
                    if (size.Length == 1)
                    {
                        var x = borders.FirstOrDefault(name => Regex.Match(name, @"\b" + size + @"\b", RegexOptions.IgnoreCase).Success);
                        if (x == null)
                            x = borders.FirstOrDefault(name => Regex.Match(name, @"\b" + size + @"\d", RegexOptions.IgnoreCase).Success);
                        if (x == null)
                            x = borders.FirstOrDefault(name => Regex.Match(name, "A" + size + @"\b", RegexOptions.IgnoreCase).Success);
                        if (x == null)
                            x = borders.FirstOrDefault(name => MyUtil.Equals1(name, size));

                        if (x != null)
                            s = x;
                    }

                    // Формат, доп. формат
                    if (size.Length > 1)
                    {
                        // Longer sizes use the same first three patterns. The last try falls back
                        // to a plain substring test instead of MyUtil.Equals1, so size "A4X3"
                        // would still pick a name such as "FORMAT A4X3 LANDSCAPE".
                        var x = borders.FirstOrDefault(name => Regex.Match(name, @"\b" + size + @"\b", RegexOptions.IgnoreCase).Success);
                        if (x == null)
                            x = borders.FirstOrDefault(name => Regex.Match(name, @"\b" + size + @"\d", RegexOptions.IgnoreCase).Success);
                        if (x == null)
                            x = borders.FirstOrDefault(name => Regex.Match(name, "A" + size + @"\b", RegexOptions.IgnoreCase).Success);
                        if (x == null)
                            x = borders.FirstOrDefault(name => name.ToUpper().Contains(size));

                        if (x != null)
                            s = x;
                    }

                    // The written value is the matched upper-case name or the unchanged default.
                    r.Cells["Border1"].Value = s;

                    var cell = r.Cells["Border1"];
                    // As with title blocks, the cell then accepts only entries from the dropdown
                    // shared by all rows.
                    cell.Style.TypeFlags = iGCellTypeFlags.NoTextEdit; // можно неизменяемое значение из списка выбора, без ручного ввода
                    cell.DropDownControl = dropdown; // привязка к списку выбора
                }
            }
            finally
            {
                Grid1.EndUpdate(); // а это разрешает :)
            }
        }

        private async void bt_Update_Click(object sender, EventArgs e)
        {
            // Заменяем штампы и рамки

            if (!await MyLicense.IsValid())
                return;

            // Only rows marked in Checked are taken, and they are grouped by drawing path. Each
            // target drawing is then opened once, and all of its sheets are handled in one pass.
            var files = Grid1.Rows.Cast<iGRow>()
                .Where(r => (bool)r.Cells["Checked"].Value)
                .GroupBy(r => r.Cells["Path"].Text)
                .ToList();

            // The count is of distinct target drawings, not of sheet rows.
            var s = string.Format("Будет обработано файлов: {0}. Начать выполнение ?", files.Count);
            if (files.Count == 1)
                s = "Будет обработан 1 файл. Начать выполнение ?";
            if (MessageBox.Show(s, "", MessageBoxButtons.OKCancel) != DialogResult.OK)
                return;

            foreach (var g in files)
            {
                // Подсвечиваем обрабатываемые строки
                var backColor = g.First().CellStyle.BackColor;
                // Rows of the drawing being processed turn light cyan. The colour taken from the
                // group's first row is later applied to all rows of the group.
                foreach (var r in g)
                    r.CellStyle.BackColor = Color.LightCyan;

                // The loop runs on the UI thread, so Refresh forces the highlight to paint before
                // the slow work begins.
                g.Last().EnsureVisible();
                Grid1.Refresh();

                var path = g.Key; // файл с результатом
                var doc = MyCad.OpenDrawing(path, false) as Inventor.DrawingDocument;
                if (doc == null)
                {
                    // A drawing that does not open gets its rows' colour back too.
                    foreach (var r in g)
                        r.CellStyle.BackColor = backColor;
                    continue;
                }

                // The Activate calls below switch sheets. The original active sheet is restored in
                // finally, even if a step throws.
                var activeSheet = doc.ActiveSheet;
                lbStatus.Text = "Обработка: " + Path.GetFileName(path);
                // Repaints the status strip at once, since the message loop does not run during
                // the loop.
                statusStrip1.Update();

                try
                {
                    // Удаляем штампы
                    foreach (var r in g)
                    {
                        var text = r.Cells["Title1"].Text;
                        if (text?.Length == 0)
                            continue;

                        // The target sheet's title block is removed only when the drawing in Path1
                        // opens as a drawing document. The target sheet is looked up by the row's
                        // Name column.
                        if (MyCad.OpenDrawing(r.Cells["Path1"].Text, false) is Inventor.DrawingDocument)
                        {
                            var sheet = doc.Sheets[r.Cells["Name"].Text];
                            if (sheet != null && sheet.TitleBlock != null)
                                sheet.TitleBlock.Delete();
                        }
                    }

                    // Удаляем определения штампов
                    var style = new List<string>();
                    foreach (var r in g)
                    {
                        var text = r.Cells["Title1"].Text;
                        if (text == null || text.Length == 0)
                            continue;

                        // Names are trimmed and upper-cased, so "a4 " and "A4" count as the same
                        // entry for the duplicate check.
                        text = text.Trim().ToUpper();
                        if (style.Contains(text))
                            continue;

                        if (!(MyCad.OpenDrawing(r.Cells["Path1"].Text, false) is Inventor.DrawingDocument))
                            continue;

                        // Every title block definition in the target is attempted, not only the
                        // named one. Indexes run from Count down to 1, so each deletion leaves the
                        // lower indexes still valid. Any definition that refuses deletion is left
                        // in place silently.
                        for (int i = doc.TitleBlockDefinitions.Count; i > 0; i--)
                        {
                            // Пытаемся удалить
                            try
                            {
                                doc.TitleBlockDefinitions[i].Delete();
                            }
                            catch
                            {
                            }

                            // Список удаленных
                            style.Add(text);
                        }
                    }

                    // Копируем новые штампы на листы
                    foreach (var r in g)
                    {
                        // Each row's named definition is copied from its Path1 drawing into the
                        // target and placed on the matching sheet.
                        var text = r.Cells["Title1"].Text;
                        if (text?.Length == 0)
                            continue;

                        var doc1 = MyCad.OpenDrawing(r.Cells["Path1"].Text, false) as Inventor.DrawingDocument;
                        if (doc1 == null)
                            continue;

                        // Each source definition whose name MyUtil.Equals1 accepts against the
                        // Title1 text is copied.
                        foreach (Inventor.TitleBlockDefinition titleBlock in doc1.TitleBlockDefinitions)
                            if (MyUtil.Equals1(titleBlock.Name, text))
                            {
                                // CopyTo receives the target through this cast. If the cast fails,
                                // the row is skipped without a message.
                                var target = doc as Inventor._DrawingDocument;
                                if (target != null)
                                {
                                    // Копируем штамп
                                    var titleBlockDefinition = titleBlock.CopyTo(target, true);

                                    // Новый штамп в редактируемый лист
                                    var sheet = doc.Sheets[r.Cells["Name"].Text];
                                    if (sheet != null)
                                    {
                                        // The sheet is activated before AddTitleBlock and updated
                                        // afterwards. The originally active sheet comes back in
                                        // finally.
                                        sheet.Activate();
                                        sheet.AddTitleBlock(titleBlockDefinition);
                                        sheet.Update();
                                    }
                                }
                            }
                    }

                    // Удаляем рамки листов
                    foreach (var r in g)
                    {
                        var text = r.Cells["Border1"].Text;
                        if (text == null || text.Length == 0)
                            continue;

                        // Borders follow the same three passes as title blocks: remove from
                        // sheets, sweep definitions, copy and attach. These passes use Border1 and
                        // Path2 in place of Title1 and Path1.
                        if (MyCad.OpenDrawing(r.Cells["Path2"].Text, false) is Inventor.DrawingDocument)
                        {
                            var sheet = doc.Sheets[r.Cells["Name"].Text];
                            if (sheet != null && sheet.Border != null)
                            {
                                try
                                {
                                    // A failed border removal is ignored, so the remaining rows
                                    // still run.
                                    sheet.Border.Delete();
                                }
                                catch
                                {
                                }
                            }
                        }
                    }

                    // Удаляем определения рамок
                    var style2 = new List<string>();
                    foreach (var r in g)
                    {
                        var text = r.Cells["Border1"].Text;
                        if (text == null || text.Length == 0)
                            continue;

                        text = text.Trim().ToUpper();
                        if (style2.Contains(text))
                            continue;

                        if (!(MyCad.OpenDrawing(r.Cells["Path2"].Text, false) is Inventor.DrawingDocument))
                            continue;

                        // As with title blocks, all border definitions are tried from the last
                        // index down, and failures are swallowed.
                        for (int i = doc.BorderDefinitions.Count; i > 0; i--)
                        {
                            // Пытаемся удалить
                            try
                            {
                                doc.BorderDefinitions[i].Delete();
                            }
                            catch
                            {
                            }

                            // Список удаленных
                            style2.Add(text);
                        }
                    }

                    // Копируем новые рамки на листы
                    foreach (var r in g)
                    {
                        var text = r.Cells["Border1"].Text;
                        if (text == null || text.Length == 0)
                            continue;

                        var doc1 = MyCad.OpenDrawing(r.Cells["Path2"].Text, false) as Inventor.DrawingDocument;
                        if (doc1 == null)
                            continue;

                        // Matching uses the raw Border1 text, and MyUtil.Equals1 compares it with
                        // each source definition name.
                        foreach (Inventor.BorderDefinition border in doc1.BorderDefinitions)
                            if (MyUtil.Equals1(border.Name, text))
                            {
                                var target = doc as Inventor._DrawingDocument;
                                if (target != null)
                                {
                                    // Копируем рамку
                                    var borderDefinition = border.CopyTo(target, true);

                                    // Новая рамка в редактируемый лист
                                    var sheet = doc.Sheets[r.Cells["Name"].Text];
                                    if (sheet != null)
                                    {
                                        sheet.Activate();
                                        sheet.AddBorder(borderDefinition);
                                        sheet.Update();
                                    }
                                }
                            }
                    }

                    // Возвращаем цвет строк
                    foreach (var r in g)
                        r.CellStyle.BackColor = backColor;

                    // Shows the restored row colours before the next drawing starts.
                    Grid1.Refresh();
                }
                finally
                {
                    activeSheet.Activate();
                }
            }

            // Reached after every group has been processed, including drawings that failed to
            // open.
            lbStatus.Text = "Готово";
            MessageBox.Show("Готово");
        }

        private void bt_Save_Click(object sender, EventArgs e)
        {
            // Сохраняем чертежи

            if (MyAddin.Application.ActiveDocument == null)
                return;

            // Several selected sheet rows of one drawing collapse into one path, so each file is
            // saved once. Three rows on two files give two saves.
            var files = MyGrid.GetSelectedRows(Grid1)
                .GroupBy(r => r.Cells["Path"].Text)
                .Select(g => g.Key)
                .ToList();

            if (files.Count == 0)
            {
                MessageBox.Show("Выделите одну или несколько записей в таблице.", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The suffix is empty for exactly one file and "ов" otherwise, so 2 files reads
            // "файлов".
            if (MessageBox.Show(string.Format("Будет заполнен штамп для {0} файл{1}. Начать выполнение ?", files.Count, files.Count == 1 ? "" : "ов"),
                "", MessageBoxButtons.OKCancel) != DialogResult.OK)
                return;

            var sw = System.Diagnostics.Stopwatch.StartNew();
            var ii = 0;

            foreach (var s in files)
            {
                lbStatus.Text = $"[{++ii}/{files.Count}] " + Path.GetFileName(s);
                statusStrip1.Update();

                var doc = MyCad.OpenDrawing(s, false);

                if (doc != null)
                {
                    // 2020.04.29 Сохраняем изменения в файле чертежа
                    doc.Save();
                    // Each drawing is closed right after it is saved.
                    doc.Close(false);
                }
            }

            lbStatus.Text = "Время обработки: " + sw.Elapsed.ToString(@"mm\:ss");
        }

        private void bt_Save2_Click(object sender, EventArgs e)
        {
            // Сохраняем чертежи в другую папку

            if (MyAddin.Application.ActiveDocument == null)
                return;

            // Selected rows are reduced to distinct drawing paths, in the same way as in
            // bt_Save_Click.
            var files = MyGrid.GetSelectedRows(Grid1)
                .GroupBy(r => r.Cells["Path"].Text)
                .Select(g => g.Key)
                .ToList();

            if (files.Count == 0)
            {
                MessageBox.Show("Выделите одну или несколько записей в таблице.", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (MessageBox.Show(string.Format("Будет заполнен штамп для {0} файл{1}. Начать выполнение ?", files.Count, files.Count == 1 ? "" : "ов"),
                "", MessageBoxButtons.OKCancel) != DialogResult.OK)
                return;

            // Получим директорию файла
            var folder = Path.GetDirectoryName(files.First());

            // Эту директорию предложим как начальную
            folder = MyUtil.SelectFolder(folder);
            // An empty result means the folder dialog was cancelled.
            if (folder.Length == 0)
                return;
            // bt_OpenFolder_Click later opens this stored folder.
            MyRegistry.SetValue("Form3_Folder", folder);

            var sw = System.Diagnostics.Stopwatch.StartNew();
            var ii = 0;

            foreach (var s in files)
            {
                // Only the folder changes. For example, C:\a\x.idw saved to D:\out becomes
                // D:\out\x.idw, so same-named files from different folders land on one path.
                var file = Path.GetFileName(s);

                lbStatus.Text = $"[{++ii}/{files.Count}] " + file;
                statusStrip1.Update();

                var doc = MyCad.OpenDrawing(s, false);

                if (doc != null)
                {
                    // 2020.04.29 Сохраняем в новом месте
                    var path = Path.Combine(folder, file);

                    // 2020.06.06 Сохраняем как копию
                    doc.SaveAs(path, true);

                    doc.Close(false);
                }
            }

            lbStatus.Text = "Время обработки: " + sw.Elapsed.ToString(@"mm\:ss");
        }

        private void bt_OpenFolder_Click(object sender, EventArgs e)
        {
            var folder = MyRegistry.GetValue("Form3_Folder");
            // Directory.Exists is false for a null or empty value, so a folder never chosen ends
            // up in the message box.
            if (!Directory.Exists(folder))
            {
                MessageBox.Show("Папка не найдена: " + folder + ".");
                return;
            }
            try
            {
                // UseShellExecute must be true for a folder path to open in the shell; without it
                // Process.Start would try to run the folder as a program.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
                {
                    FileName = folder,
                    UseShellExecute = true,
                });
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Ошибка при открытии папки:" + ex.Message + "\nОткройте папку с результатом вручную (она на 1 уровень выше этой).");
            }
        }

        #endregion


        private void MyCad_ProcessFinished(object sender, MyEventArgs e)
        {
            // The running number is shown before each message, for example "3. text".
            lbStatus.Text = (++logCount) + ". " + e.Message;
            // CreateSheets is called synchronously from bt_Read_Click. Invalidate plus Update
            // paints the label now, not after the read returns.
            statusStrip1.Invalidate(true);
            statusStrip1.Update();
        }


        #region Grid

        /// <summary>
        /// Recolours sheet cells after each committed edit.
        /// </summary>
        private void Grid1_AfterCommitEdit(object sender, iGAfterCommitEditEventArgs e)
        {
            // 2020.07.13 Отобразим изменения в ячейках
            MyGrid.SetSheetCellColor(Grid1);
        }

        /// <summary>
        /// Recolours after sorting, since rows have moved.
        /// </summary>
        private void Grid1_AfterContentsSorted(object sender, EventArgs e)
        {
            // 2020.07.13 Отобразим изменения в ячейках
            MyGrid.SetSheetCellColor(Grid1);
        }

        private void Grid1_KeyDown(object sender, KeyEventArgs eventArgs)
        {
            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();

            Cursor = Cursors.WaitCursor;
            try
            {
                // Copy and paste return early, so their messages are not overwritten by the
                // elapsed time at the end. The finally block still resets the cursor.
                if (eventArgs.Control && eventArgs.KeyCode == Keys.C)
                {
                    var rows = MyGrid.CopyToClipboard(Grid1);
                    // Any count above one gets the "и" ending, so 3 reads "строки".
                    lbStatus.Text = "Копирование в буфер: " + (rows == 0 ? "Нет ячеек для копирования." : $"скопировано {rows} строк{(rows > 1 ? "и" : "")}.");
                    return;
                }
                else if (eventArgs.Control && eventArgs.KeyCode == Keys.V)
                {
                    // The form's Name ("Form3" from the designer) is passed along with the grid.
                    var rows = MyGrid.PasteFromClipboard(Grid1, Name);

                    if (rows == 0)
                        lbStatus.Text = $"Вставка из буфера: нет данных [{sw.Elapsed}]";
                    else
                        lbStatus.Text = $"Вставка из буфера: вставлено {rows} строк{(rows > 1 ? "и" : "")} [{sw.Elapsed}]";
                    return;
                }
                else if (eventArgs.Control && eventArgs.KeyCode == Keys.A)
                {
                    Grid1.PerformAction(iGActions.SelectAllCells);
                }
                else if (eventArgs.KeyCode == Keys.Delete)
                {
                    // After deletion, each selected cell goes through MyGrid.Synchronize2 to
                    // refresh its display.
                    MyGrid.Delete(Grid1);

                    // 2020.07.09 Отобразим изменения в ячейках
                    Grid1.SelectedCells.Cast<iGCell>().ToList().ForEach(x => MyGrid.Synchronize2(x));
                }
                else if (eventArgs.KeyCode == Keys.Escape)
                {
                    Grid1.PerformAction(iGActions.DeselectAllCells);
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            // For Ctrl+A, Delete, Escape and any other key, the status shows only the elapsed
            // time.
            lbStatus.Text = sw.Elapsed.ToString(@"mm\:ss\:fff");
        }

        #endregion


        #region ContextMenuStrip1

        private void miDeleteRows_Click(object sender, EventArgs e)
        {
            // Подменю - Удалить строки
            var rows = MyGrid.GetSelectedRows(Grid1);
            if (rows.Count > 0)
            {
                Grid1.BeginUpdate();
                try
                {
                    // Rows are removed from the end of the list back to the start, and each row's
                    // current Index is read at the moment of removal.
                    for (int i = rows.Count - 1; i >= 0; i--)
                        Grid1.Rows.RemoveAt(rows[i].Index);
                }
                finally
                {
                    Grid1.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Setting Checked to true puts the selected rows into the set that bt_Update_Click
        /// processes.
        /// </summary>
        private void miFillOn_Click(object sender, EventArgs e)
        {
            // Подменю - Отметить для обработки
            var rows = MyGrid.GetSelectedRows(Grid1);
            if (rows.Count == 0)
                return;

            Grid1.BeginUpdate();
            try
            {
                foreach (var r in rows)
                    r.Cells["Checked"].Value = true;
            }
            finally
            {
                Grid1.EndUpdate();
            }

            // Recolouring comes after EndUpdate so the new marks are reflected on screen.
            MyGrid.SetSheetCellColor(Grid1);
        }

        private void miFillOff_Click(object sender, EventArgs e)
        {
            // Подменю - Снять отметку
            var rows = MyGrid.GetSelectedRows(Grid1);
            // Does nothing when no rows are selected.
            if (rows.Count == 0)
                return;

            Grid1.BeginUpdate();
            try
            {
                foreach (var r in rows)
                    r.Cells["Checked"].Value = false;
            }
            finally
            {
                Grid1.EndUpdate();
            }

            MyGrid.SetSheetCellColor(Grid1);
        }

        private void miOpenDrawing_Click(object sender, EventArgs e)
        {
            #region Подменю - Открыть чертеж
            // Works on the current row, not the selection. The true flag differs from the false
            // used by every other OpenDrawing call in this form.
            if (Grid1.CurRow == null)
            {
                MessageBox.Show("Дважды щелкните по записи в таблице.");
                return;
            }

            MyCad.OpenDrawing(Grid1.CurRow.Cells["Path"].Text, true);
            #endregion
        }

        private void miCloseDrawing_Click(object sender, EventArgs e)
        {
            #region Подменю - Закрыть чертеж
            // Closes the drawing named by the current row's Path cell.
            if (Grid1.CurRow == null)
            {
                MessageBox.Show("Дважды щелкните по записи в таблице.");
                return;
            }

            MyCad.CloseDrawing(Grid1.CurRow.Cells["Path"].Text);
            #endregion
        }

        #endregion


        #endregion


        #region Designer

        protected override void Dispose(bool disposing)
        {
            // components owns contextMenuStrip1, which was created with it as container.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The split is fixed, with Panel2 holding one row of buttons at the bottom and the grid
        /// filling the space above. Form3_Load later toggles the Update and both Save buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.statusStrip1 = new StatusStrip();
            this.lbStatus = new ToolStripStatusLabel();
            this.splitContainer1 = new SplitContainer();
            this.groupBox1 = new GroupBox();
            this.Grid1 = new iGrid();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.miDeleteRows = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.miFillOn = new ToolStripMenuItem();
            this.miFillOff = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.miOpenDrawing = new ToolStripMenuItem();
            this.miCloseDrawing = new ToolStripMenuItem();
            this.Grid1DefaultCellStyle = new iGCellStyle(true);
            this.Grid1DefaultColHdrStyle = new iGColHdrStyle(true);
            this.bt_OpenFolder = new Button();
            this.bt_Save2 = new Button();
            this.bt_Save = new Button();
            this.bt_Update = new Button();
            this.bt_Border = new Button();
            this.bt_TitleBlock = new Button();
            this.bt_Read = new Button();
            this.iGCellStyle1 = new iGCellStyle(true);
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Grid1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.lbStatus});
            this.statusStrip1.Location = new Point(0, 402);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(890, 22);
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lbStatus
            // 
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new Size(22, 17);
            this.lbStatus.Text = "...";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.bt_OpenFolder);
            this.splitContainer1.Panel2.Controls.Add(this.bt_Save2);
            this.splitContainer1.Panel2.Controls.Add(this.bt_Save);
            this.splitContainer1.Panel2.Controls.Add(this.bt_Update);
            this.splitContainer1.Panel2.Controls.Add(this.bt_Border);
            this.splitContainer1.Panel2.Controls.Add(this.bt_TitleBlock);
            this.splitContainer1.Panel2.Controls.Add(this.bt_Read);
            this.splitContainer1.Size = new Size(890, 402);
            this.splitContainer1.SplitterDistance = 373;
            this.splitContainer1.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.Grid1);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(890, 373);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Листы чертежей";
            // 
            // Grid1
            // 
            this.Grid1.ContextMenuStrip = this.contextMenuStrip1;
            this.Grid1.DefaultCol.CellStyle = this.Grid1DefaultCellStyle;
            this.Grid1.DefaultCol.ColHdrStyle = this.Grid1DefaultColHdrStyle;
            this.Grid1.Dock = DockStyle.Fill;
            this.Grid1.Location = new Point(3, 19);
            this.Grid1.Name = "Grid1";
            this.Grid1.Size = new Size(884, 351);
            this.Grid1.TabIndex = 0;
            this.Grid1.AfterCommitEdit += new iGAfterCommitEditEventHandler(this.Grid1_AfterCommitEdit);
            this.Grid1.AfterContentsSorted += new EventHandler(this.Grid1_AfterContentsSorted);
            this.Grid1.KeyDown += new KeyEventHandler(this.Grid1_KeyDown);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.miDeleteRows,
            this.toolStripSeparator1,
            this.miFillOn,
            this.miFillOff,
            this.toolStripSeparator2,
            this.miOpenDrawing,
            this.miCloseDrawing});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(170, 126);
            // 
            // miDeleteRows
            // 
            this.miDeleteRows.Name = "miDeleteRows";
            this.miDeleteRows.Size = new Size(169, 22);
            this.miDeleteRows.Text = "Удалить строки";
            this.miDeleteRows.Click += new EventHandler(this.miDeleteRows_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(166, 6);
            // 
            // miFillOn
            // 
            this.miFillOn.Name = "miFillOn";
            this.miFillOn.Size = new Size(169, 22);
            this.miFillOn.Text = "Отметить";
            this.miFillOn.Click += new EventHandler(this.miFillOn_Click);
            // 
            // miFillOff
            // 
            this.miFillOff.Name = "miFillOff";
            this.miFillOff.Size = new Size(169, 22);
            this.miFillOff.Text = "Снять отметку";
            this.miFillOff.Click += new EventHandler(this.miFillOff_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(166, 6);
            // 
            // miOpenDrawing
            // 
            this.miOpenDrawing.Name = "miOpenDrawing";
            this.miOpenDrawing.Size = new Size(169, 22);
            this.miOpenDrawing.Text = "Открыть чертеж";
            this.miOpenDrawing.Click += new EventHandler(this.miOpenDrawing_Click);
            // 
            // miCloseDrawing
            // 
            this.miCloseDrawing.Name = "miCloseDrawing";
            this.miCloseDrawing.Size = new Size(169, 22);
            this.miCloseDrawing.Text = "Закрыть чертеж";
            this.miCloseDrawing.Click += new EventHandler(this.miCloseDrawing_Click);
            // 
            // bt_OpenFolder
            // 
            this.bt_OpenFolder.ForeColor = Color.Blue;
            this.bt_OpenFolder.Image = Properties.Resources.document_open_4;
            this.bt_OpenFolder.Location = new Point(714, 1);
            this.bt_OpenFolder.Name = "bt_OpenFolder";
            this.bt_OpenFolder.Size = new Size(32, 23);
            this.bt_OpenFolder.TabIndex = 13;
            this.bt_OpenFolder.UseVisualStyleBackColor = true;
            this.bt_OpenFolder.Click += new EventHandler(this.bt_OpenFolder_Click);
            // 
            // bt_Save2
            // 
            this.bt_Save2.Location = new Point(558, 1);
            this.bt_Save2.Name = "bt_Save2";
            this.bt_Save2.Size = new Size(150, 23);
            this.bt_Save2.TabIndex = 5;
            this.bt_Save2.Text = "Сохранить в папку...";
            this.bt_Save2.UseVisualStyleBackColor = true;
            this.bt_Save2.Click += new EventHandler(this.bt_Save2_Click);
            // 
            // bt_Save
            // 
            this.bt_Save.Location = new Point(427, 1);
            this.bt_Save.Name = "bt_Save";
            this.bt_Save.Size = new Size(125, 23);
            this.bt_Save.TabIndex = 4;
            this.bt_Save.Text = "Сохранить";
            this.bt_Save.UseVisualStyleBackColor = true;
            this.bt_Save.Click += new EventHandler(this.bt_Save_Click);
            // 
            // bt_Update
            // 
            this.bt_Update.ForeColor = Color.Blue;
            this.bt_Update.Location = new Point(321, 1);
            this.bt_Update.Name = "bt_Update";
            this.bt_Update.Size = new Size(100, 23);
            this.bt_Update.TabIndex = 3;
            this.bt_Update.Text = "Заменить";
            this.bt_Update.UseVisualStyleBackColor = true;
            this.bt_Update.Click += new EventHandler(this.bt_Update_Click);
            // 
            // bt_Border
            // 
            this.bt_Border.Location = new Point(215, 1);
            this.bt_Border.Name = "bt_Border";
            this.bt_Border.Size = new Size(100, 23);
            this.bt_Border.TabIndex = 2;
            this.bt_Border.Text = "Рамка...";
            this.bt_Border.UseVisualStyleBackColor = true;
            this.bt_Border.Click += new EventHandler(this.bt_Border_Click);
            // 
            // bt_TitleBlock
            // 
            this.bt_TitleBlock.Location = new Point(109, 1);
            this.bt_TitleBlock.Name = "bt_TitleBlock";
            this.bt_TitleBlock.Size = new Size(100, 23);
            this.bt_TitleBlock.TabIndex = 1;
            this.bt_TitleBlock.Text = "Штамп...";
            this.bt_TitleBlock.UseVisualStyleBackColor = true;
            this.bt_TitleBlock.Click += new EventHandler(this.bt_TitleBlock_Click);
            // 
            // bt_Read
            // 
            this.bt_Read.Location = new Point(3, 1);
            this.bt_Read.Name = "bt_Read";
            this.bt_Read.Size = new Size(100, 23);
            this.bt_Read.TabIndex = 0;
            this.bt_Read.Text = "Обновить";
            this.bt_Read.UseVisualStyleBackColor = true;
            this.bt_Read.Click += new EventHandler(this.bt_Read_Click);
            // 
            // Form3
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(890, 424);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "Form3";
            this.Text = "Form3";
            this.FormClosing += new FormClosingEventHandler(this.Form3_FormClosing);
            this.Load += new EventHandler(this.Form3_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Grid1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
