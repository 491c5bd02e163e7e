/*
 * Shows an attribute editor in which a grid is bound, through a BindingSource, to a BindingList of
 * MyAttr objects that starts out wrapping MyAttr.Attributes. The buttons replace that list with
 * definitions found by MyCad or loaded from a file, add a named attribute with a category, save
 * the list to a chosen file and through MyAttr.Save, open the MyAddin.Local folder, or delete
 * attributes through MyCad. The context menu sets Show on the selected rows or removes the current
 * row. After each change to the list, Count re-styles the rows, numbers the row headers and sizes
 * the header column. GetInstance reuses one static window until it is disposed, and closing the
 * window saves the grid layout and calls MyAttr.Initialize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace MegaPart
{
    /// <summary>
    /// Редактор атрибутов.
    /// </summary>
    public class Form6 : Form
    {
        /// <summary>
        /// Shared window returned by GetInstance; it is recreated whenever it is null or already
        /// disposed.
        /// </summary>
        private static Form6 instance_;
        /// <summary>
        /// Warning tooltip created lazily on the first rejected keystroke in TextBox1_KeyPress and
        /// added to components, so it is disposed with the form.
        /// </summary>
        private ToolTip tip_;

        /// <summary>
        /// Owns non-control components such as the context menu and the tooltip; Dispose(bool)
        /// releases them.
        /// </summary>
        private IContainer components = null;
        private StatusStrip statusStrip1;
        private SplitContainer splitContainer1;
        private GroupBox groupBox1;
        private DataGridView dataGridView1;
        private Button butFind;
        private Button butAdd;
        private ComboBox comboBox1;
        private TextBox textBox1;
        private Button butOpen;
        private Button butSave;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripSeparator toolStripSeparator1;
        private Button butPath;
        private Button butExit;
        private Button butClear;
        private ToolStripMenuItem menuShow;
        private ToolStripMenuItem menuNotShow;
        private ToolStripMenuItem menuDel;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public Form6()
        {
            // The title is set after InitializeComponent because that method assigns Text =
            // "Form6" and would overwrite it.
            InitializeComponent();
            Text = $"{MyAddin.Version} Редактор атрибутов";
        }

        /// <summary>
        /// Экземпляр.
        /// </summary>
        public static Form6 GetInstance()
        {
            // The IsDisposed check is needed because the form disposes itself when it closes,
            // which leaves a stale reference here.
            if (instance_ == null || instance_.IsDisposed) instance_ = new Form6();
            // Only raises the window in z-order; showing it is left to the caller.
            instance_.BringToFront();
            return instance_;
        }

        /// <summary>
        /// Закрыть окно.
        /// </summary>
        public static void CloseInstance()
        {
            if (instance_ != null)
            {
                instance_.Close();
                instance_.Dispose();
            }
        }

        /// <summary>
        /// Подсчет.
        /// </summary>
        private void Count()
        {
            // An empty grid returns early; the header-width step below reads Rows[0] and needs at
            // least one row.
            if (dataGridView1.Rows.Count == 0) return;

            // приостанавливаем перерисовку
            MyUtil.SuspendDrawing(dataGridView1);

            try
            {
                // Hidden again on every pass, so the column stays hidden after the list behind the
                // grid is replaced.
                if (dataGridView1.Columns.Contains("Source")) dataGridView1.Columns["Source"].Visible = false;

                // раскрашиваем
                int rows = dataGridView1.Rows.Count;
                // The digit count of the row count sets the zero-padding: with 250 rows digits is
                // 3, so row 7 is labelled "007" and every header label has the same length.
                int digits = rows.ToString().Length;
                // Error text attached to rows whose Key fails the check below; MC.EXPR1 is
                // appended after the line break.
                string tip = $"Некорректный тег или значение{Environment.NewLine}{MC.EXPR1}";

                for (int i = 0; i < rows; i++)
                {
                    DataGridViewRow row = dataGridView1.Rows[i];
                    // Rows not bound to a MyAttr keep their current style and get no number.
                    MyAttr attr = row.DataBoundItem as MyAttr;

                    if (attr != null)
                    {
                        // поведение
                        DataGridViewCellStyle style = row.DefaultCellStyle;
                        // Blue marks attributes with Show set and black the rest;
                        // DataGridView1_CellValueChanged applies the same rule after an edit.
                        style.ForeColor = attr.Show ? Color.Blue : Color.Black;
                        // Read-only attributes get a grey background; the yellow set below
                        // overrides either background.
                        style.BackColor = attr.ReadOnly ? Color.Gainsboro : SystemColors.Window;

                        // не те
                        if (Regex.IsMatch(attr.Key, MC.EXPR))
                        {
                            // A Key matching MC.EXPR paints the row yellow and sets ErrorText,
                            // which shows the grid's error icon; otherwise the text is cleared so
                            // a row that is now valid loses the icon.
                            style.BackColor = Color.Yellow;
                            row.ErrorText = tip;
                        }
                        else row.ErrorText = string.Empty;

                        // номер в строке
                        row.HeaderCell.Value = (i + 1).ToString($"D{digits}");
                    }
                }

                // ширина заголовка
                using (Graphics g = CreateGraphics())
                {
                    // The first row's label is measured because zero-padding gives all labels the
                    // same length; a row without a label is measured as an empty string.
                    string number = dataGridView1.Rows[0].HeaderCell.Value?.ToString() ?? "";
                    int width = (int)g.MeasureString(number, dataGridView1.Font).Width;
                    // Adds a fixed 34 pixels to the measured text: a label 21 pixels wide gives a
                    // row header 55 pixels wide.
                    dataGridView1.RowHeadersWidth = width + 34;
                }
            }
            finally
            {
                // Drawing is resumed in finally, so an exception while styling does not leave the
                // grid frozen.
                MyUtil.ResumeDrawing(dataGridView1);
            }
        }

        /// <summary>
        /// Загрузка.
        /// </summary>
        private void Form6_Load(object sender, EventArgs e)
        {
            // создаем
            BindingSource bindSrc = new BindingSource();
            bindSrc.DataSource = new BindingList<MyAttr>(MyAttr.Attributes);

            // The grid stays bound to this BindingSource; the other handlers swap
            // BindingSource.DataSource instead of the grid's DataSource.
            dataGridView1.DataSource = bindSrc;

            MyUtil.DoubleBuffered(dataGridView1, true);
            // Turns off the blank new-row at the bottom, so rows are added only through
            // ButAdd_Click.
            dataGridView1.AllowUserToAddRows = false;

            // считываем
            if (!MyUtil.ReadLayout(dataGridView1))
            {
                // Default widths apply only when MyUtil.ReadLayout reports no saved layout; each
                // column is looked up by name before it is touched.
                if (dataGridView1.Columns.Contains("Tag")) dataGridView1.Columns["Tag"].Width = 200;
                if (dataGridView1.Columns.Contains("Value")) dataGridView1.Columns["Value"].Width = 120;
                if (dataGridView1.Columns.Contains("Type")) dataGridView1.Columns["Type"].Width = 120;
                if (dataGridView1.Columns.Contains("Category")) dataGridView1.Columns["Category"].Width = 120;
            }

            // нельзя менять
            if (dataGridView1.Columns.Count > 0)
            {
                // ширина
                dataGridView1.Columns[0].Width = 22;

                // нельзя
                dataGridView1.Columns[0].Resizable = DataGridViewTriState.False;

                // Every column after the first is read-only, so only the first column, the one
                // that gets the header icon in CellPainting, can be edited in the grid.
                for (int i = 1; i < dataGridView1.Columns.Count; i++) dataGridView1.Columns[i].ReadOnly = true;

                // сброс
                bindSrc.ResetBindings(false);
            }

            // скрываем
            dataGridView1.Columns["Name1"].Visible = false;

            // выбираем
            comboBox1.SelectedIndex = 0;

            // подсчет
            Count();
        }

        /// <summary>
        /// Сохранить.
        /// </summary>
        private void Form6_FormClosing(object sender, FormClosingEventArgs e)
        {
            // сохраняем расположение
            MyUtil.SaveLayout(dataGridView1);
            // Runs on every close, from the Exit button, CloseInstance or the window's close box,
            // after the layout has been saved.
            MyAttr.Initialize();
            // The form disposes itself here, which is why GetInstance tests IsDisposed.
            Dispose();
        }

        /// <summary>
        /// Информация о ходе процесса.
        /// </summary>
        private void MyCad_ProcessFinished(object sender, MyEventArgs e)
        {
            // Reports MyCad progress messages during the search; Refresh repaints the status strip
            // at once because the search runs on the UI thread inside the click handler.
            toolStripStatusLabel1.Text = $"Поиск...{e.Message}";
            statusStrip1.Refresh();
        }

        /// <summary>
        /// Автоматический поиск атрибутов.
        /// </summary>
        private void ButFind_Click(object sender, EventArgs e)
        {
            // Times the whole search, including rebinding and recolouring, and the result is
            // reported in finally.
            Stopwatch timer = new Stopwatch();
            timer.Start();

            // The handler is attached only for this search and detached in finally, so repeated
            // clicks do not pile up subscriptions.
            MyCad.ProcessFinished += MyCad_ProcessFinished;

            try
            {
                List<MyAttr> attrs = MyCad.GetAttributeDefinitions();

                if (dataGridView1.DataSource is BindingSource bindSrc)
                {
                    // The position is moved to the first item before the list is replaced, as
                    // ButOpen_Click also does.
                    bindSrc.Position = 0;
                    bindSrc.DataSource = new BindingList<MyAttr>(attrs);
                    // ResetBindings(false) refreshes the values without a schema change, then
                    // Count styles the new rows.
                    bindSrc.ResetBindings(false);
                    Count();
                }
            }
            finally
            {
                MyCad.ProcessFinished -= MyCad_ProcessFinished;
                // Also runs if the search throws. The custom TimeSpan format quotes its literals,
                // so 65 seconds is shown as "0ч 1мин 5сек".
                toolStripStatusLabel1.Text = $"Поиск выполнен {timer.Elapsed.ToString("h'ч 'm'мин 's'сек'")}";
            }
        }

        /// <summary>
        /// Открыть.
        /// </summary>
        private void ButOpen_Click(object sender, EventArgs e)
        {
            string path = MyUtil.SelectOpenFile("", "");

            // A cancelled dialog is expected to give an empty path, which File.Exists rejects, so
            // nothing changes.
            if (File.Exists(path))
            {
                List<MyAttr> list = MyAttr.Load(path);

                // A null result from MyAttr.Load keeps the current list, although Count still
                // runs.
                if (list != null)
                {
                    if (dataGridView1.DataSource is BindingSource bindSrc)
                    {
                        bindSrc.Position = 0;
                        bindSrc.DataSource = new BindingList<MyAttr>(list);
                        bindSrc.ResetBindings(false);
                    }
                }

                Count();
            }
        }

        /// <summary>
        /// Добавить.
        /// </summary>
        private void ButAdd_Click(object sender, EventArgs e)
        {
            // проверка
            if (textBox1.ForeColor != SystemColors.WindowText || textBox1.Text.Length == 0) return;

            // создаем и настраиваем
            MyAttr add = new MyAttr(textBox1.Text);

            // A tag that MyAttr marks with IsSkip is refused with a message and is not added.
            if (add.IsSkip)
            {
                MessageBox.Show($"Запрещенный тег {add.Name}");
                return;
            }

            // The combo box is a DropDownList and Form6_Load selects index 0, so the category is
            // always one of its four items.
            add.Category = comboBox1.Text.Trim();
            // Entries added here are marked "NEW" in Source, a column that Count keeps hidden.
            add.Source = "NEW";

            // проверяем на дубликат
            if (!((dataGridView1.DataSource as BindingSource)?.DataSource is BindingList<MyAttr> binSrc)) return;

            // Searches the whole list for an entry with the same Name, compared by MyUtil.Equals1.
            MyAttr find = binSrc.FirstOrDefault(a => a.Category.Contains("") && MyUtil.Equals1(a.Name, add.Name));

            if (find == null)
            {
                // On Cancel the list stays unchanged.
                if (MessageBox.Show($"Создать атрибут[{add.Name}] с категорией[{add.Category}]?",
                    "", MessageBoxButtons.OKCancel) != DialogResult.OK) return;

                // Adding through the BindingList notifies the BindingSource, so the grid gains the
                // row without a ResetBindings call.
                binSrc.Add(add);
                Count();

                // выделяем
                int index = binSrc.IndexOf(add);

                // Selects the new row and makes its first cell current, which scrolls the grid to
                // it.
                if (index >= 0)
                {
                    dataGridView1.Rows[index].Selected = true;
                    dataGridView1.CurrentCell = dataGridView1.Rows[index].Cells[0];
                }
            }
            else
            {
                // When the name already exists, nothing is added; a message is shown and the
                // existing row is selected instead.
                MessageBox.Show($"{textBox1.Text}-это неатрибутивный параметр, его можно вставить в любое место чертежа.");

                // выделяем
                int index = binSrc.IndexOf(find);

                if (index >= 0)
                {
                    dataGridView1.Rows[index].Selected = true;
                    dataGridView1.CurrentCell = dataGridView1.Rows[index].Cells[0];
                }
            }
        }

        /// <summary>
        /// Сохранить.
        /// </summary>
        private void ButSave_Click(object sender, EventArgs e)
        {
            // An empty path from the dialog means nothing is saved.
            string path = MyUtil.SelectSaveFile("");
            if (path.Length == 0) return;

            // The grid's BindingList is saved as a List<MyAttr>.
            List<MyAttr> data = ((dataGridView1.DataSource as BindingSource)?.DataSource as BindingList<MyAttr>)?.ToList();

            // сохраняем
            MyUtil.SerializeToFile(data, path);

            // сохраняем локально
            MyAttr.Save(data);
        }

        /// <summary>
        /// Папка.
        /// </summary>
        private void ButPath_Click(object sender, EventArgs e)
        {
            // Opens the MyAddin.Local folder in Explorer, or reports that the folder does not
            // exist.
            string folder = MyAddin.Local;

            if (Directory.Exists(folder))
            {
                try
                {
                    Process.Start(new ProcessStartInfo()
                    {
                        FileName = "explorer",
                        Arguments = folder,
                        UseShellExecute = true
                    });
                }
                catch (Win32Exception ex)
                {
                    // A Win32Exception from Process.Start is turned into a message, so a failed
                    // launch does not end the handler with an error.
                    MessageBox.Show($"Невозможно открыть папку.{Environment.NewLine}{ex.Message}.");
                }
            }
            else MessageBox.Show($"Не существует папки {folder}");
        }

        /// <summary>
        /// Закрыть.
        /// </summary>
        private void ButExit_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which saves the layout and calls MyAttr.Initialize before
            // the Dispose call.
            Close();
            Dispose();
        }

        /// <summary>
        /// Очистить.
        /// </summary>
        private void ButClear_Click(object sender, EventArgs e)
        {
            // MyCad.DelAttributes runs only after confirmation; this handler does not change the
            // grid's list.
            if (MessageBox.Show("Удалить все атрибуты в файле?", "", MessageBoxButtons.OKCancel) != DialogResult.OK) return;

            // очищаем
            MyCad.DelAttributes();

            MessageBox.Show("Закройте файл без сохранения изменений!");
        }

        /// <summary>
        /// Применить изменение.
        /// </summary>
        private void DataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Committing as soon as cell content is clicked pushes the edit to the bound MyAttr at
            // once and raises CellValueChanged, so the row colour updates on the click.
            dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Цветовая дифференциация.
        /// </summary>
        private void DataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow row = dataGridView1.Rows[e.RowIndex];

            // Applies the same Show-to-colour rule as Count, for the edited row only.
            if ((row.DataBoundItem as MyAttr).Show)
            {
                row.DefaultCellStyle.ForeColor = Color.Blue;
            }
            else
            {
                row.DefaultCellStyle.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Значок в шапке.
        /// </summary>
        private void DataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // шапка
            if (e.ColumnIndex == 0 && e.RowIndex == -1)
            {
                // фон ячейки
                e.PaintBackground(e.ClipBounds, false);

                // координаты выравнивания
                Point pt = e.CellBounds.Location;

                // Centres a 16-pixel icon: a 22-pixel cell gives an offset of (22-16)/2 = 3, then
                // one pixel left, and 4 pixels down from the top.
                int offset = (e.CellBounds.Width - 16) / 2;
                pt.X += offset - 1;
                pt.Y += 4;

                // рисуем
                using (Bitmap bitmap = Properties.Resources.ischecked)
                    e.Graphics.DrawImage(bitmap, pt.X, pt.Y, 16, 16);

                // Handled stops the default header painting, so nothing is drawn over the icon.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Выделить все.
        /// </summary>
        private void DataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A selects every cell only when Control is the sole modifier; Escape clears the
            // selection.
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.A)
            {
                dataGridView1.SelectAll();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                dataGridView1.ClearSelection();
            }
        }

        /// <summary>
        /// Выбрать отмеченные строки.
        /// </summary>
        private void SetShow(bool show)
        {
            // The action needs at least one selected cell; otherwise the user is told to select
            // rows.
            if (dataGridView1.SelectedCells.Count == 0)
            {
                MessageBox.Show("Требуется выделить строки");
                return;
            }

            MyUtil.SuspendDrawing(dataGridView1);

            try
            {
                // собираем уникальные строки
                HashSet<DataGridViewRow> rows = new HashSet<DataGridViewRow>();
                // The HashSet keeps each row once even when several of its cells are selected, and
                // the RowIndex check skips header cells.
                foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
                {
                    if (cell.RowIndex >= 0) rows.Add(dataGridView1.Rows[cell.RowIndex]);
                }

                foreach (DataGridViewRow row in rows)
                {
                    // Sets Show on the bound MyAttr objects directly; ResetBindings then refreshes
                    // the grid and Count recolours it.
                    if (row.DataBoundItem is MyAttr attr) attr.Show = show;
                }

                (dataGridView1.DataSource as BindingSource)?.ResetBindings(false);
                Count();
            }
            finally
            {
                MyUtil.ResumeDrawing(dataGridView1);
            }
        }

        /// <summary>
        /// Выбрать.
        /// </summary>
        private void MenuShow_Click(object sender, EventArgs e)
        {
            SetShow(true);
        }

        /// <summary>
        /// Отменить.
        /// </summary>
        private void MenuNotShow_Click(object sender, EventArgs e)
        {
            SetShow(false);
        }

        /// <summary>
        /// Удалить.
        /// </summary>
        private void MenuDel_Click(object sender, EventArgs e)
        {
            // CurrentRow is read next, so the method returns when there is no current cell.
            if (dataGridView1.CurrentCell == null) return;

            MyAttr attr = dataGridView1.CurrentRow.DataBoundItem as MyAttr;

            if (MessageBox.Show($"Удалить атрибут[{attr.Name1}] из списка?", "", MessageBoxButtons.OKCancel) != DialogResult.OK) return;

            // удаляем
            if (!((dataGridView1.DataSource as BindingSource)?.DataSource is BindingList<MyAttr> binSrc)) return;

            // The entry to remove is matched by Key, through MyUtil.Equals1, rather than by
            // reference.
            MyAttr find = binSrc.FirstOrDefault(a => MyUtil.Equals1(a.Key, attr.Key));
            if (find != null) binSrc.Remove(find);

            Count();
        }

        /// <summary>
        /// Убрать надпись.
        /// </summary>
        private void TextBox1_Enter(object sender, EventArgs e)
        {
            // The WindowFrame colour marks the placeholder text set in InitializeComponent; the
            // first entry clears it and switches to WindowText, the colour ButAdd_Click checks to
            // accept the text as a name.
            if (textBox1.ForeColor == SystemColors.WindowFrame)
            {
                textBox1.Text = "";
                textBox1.ForeColor = SystemColors.WindowText;
            }
        }

        /// <summary>
        /// Фильтр клавиатуры.
        /// </summary>
        private void TextBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Matches any character other than a digit, an ASCII letter or an underscore; control
            // keys such as Backspace are let through by the char.IsControl test.
            string pattern = @"[^\da-zA-Z_]";

            if (sender is TextBox box)
            {
                if (!char.IsControl(e.KeyChar) && Regex.IsMatch(e.KeyChar.ToString(), pattern))
                {
                    // Drops the rejected character before it reaches the text box.
                    e.Handled = true;

                    // подсказка (one per window, disposed with it)
                    ToolTip tip = tip_ ?? (tip_ = new ToolTip(components)
                    {
                        ToolTipIcon = ToolTipIcon.Warning,
                        ToolTipTitle = "Ошибка"
                    });

                    // Removes backslashes from MC.EXPR1 before it is shown in the message.
                    string allowed = Regex.Replace(MC.EXPR1, @"\\", "");
                    // Both calls place the tooltip at the box's lower-left corner for 2500 ms; the
                    // second replaces the tab-only text with the message.
                    tip.Show("\t\t\t\t\t\t\t", box, 0, box.Height, 2500);
                    tip.Show($"Запрещенный символ. Разрешенны − [{allowed}]", box, 0, box.Height, 2500);
                }
            }
        }

        /// <summary>
        /// Освобождение ресурсов.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposing components also releases the context menu and the lazily created tooltip
            // before the base form is disposed.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Разметка окна.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            statusStrip1 = new StatusStrip();
            toolStripStatusLabel1 = new ToolStripStatusLabel();
            splitContainer1 = new SplitContainer();
            groupBox1 = new GroupBox();
            dataGridView1 = new DataGridView();
            contextMenuStrip1 = new ContextMenuStrip(components);
            menuShow = new ToolStripMenuItem();
            menuNotShow = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            butExit = new Button();
            butClear = new Button();
            butPath = new Button();
            butSave = new Button();
            butAdd = new Button();
            comboBox1 = new ComboBox();
            textBox1 = new TextBox();
            butOpen = new Button();
            butFind = new Button();
            menuDel = new ToolStripMenuItem();
            statusStrip1.SuspendLayout();
            ((ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            groupBox1.SuspendLayout();
            ((ISupportInitialize)dataGridView1).BeginInit();
            contextMenuStrip1.SuspendLayout();
            SuspendLayout();

            // statusStrip1
            statusStrip1.Items.AddRange(new ToolStripItem[] { toolStripStatusLabel1 });
            statusStrip1.Location = new Point(0, 374);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new Size(900, 22);
            statusStrip1.TabIndex = 0;
            statusStrip1.Text = "statusStrip1";

            // toolStripStatusLabel1
            toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            toolStripStatusLabel1.Size = new Size(22, 17);
            toolStripStatusLabel1.Text = "...";

            // splitContainer1
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.FixedPanel = FixedPanel.Panel2;
            splitContainer1.IsSplitterFixed = true;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = Orientation.Horizontal;
            splitContainer1.Panel1.Controls.Add(groupBox1);
            splitContainer1.Panel2.Controls.Add(butClear);
            splitContainer1.Panel2.Controls.Add(butExit);
            splitContainer1.Panel2.Controls.Add(butPath);
            splitContainer1.Panel2.Controls.Add(butSave);
            splitContainer1.Panel2.Controls.Add(butAdd);
            splitContainer1.Panel2.Controls.Add(comboBox1);
            splitContainer1.Panel2.Controls.Add(textBox1);
            splitContainer1.Panel2.Controls.Add(butOpen);
            splitContainer1.Panel2.Controls.Add(butFind);
            splitContainer1.Size = new Size(900, 374);
            splitContainer1.SplitterDistance = 345;
            splitContainer1.TabIndex = 1;

            // groupBox1
            groupBox1.Controls.Add(dataGridView1);
            groupBox1.Dock = DockStyle.Fill;
            groupBox1.Location = new Point(0, 0);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(900, 345);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Атрибуты";

            // dataGridView1
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.ContextMenuStrip = contextMenuStrip1;
            dataGridView1.Dock = DockStyle.Fill;
            dataGridView1.Location = new Point(3, 19);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridView1.RowTemplate.Height = 23;
            dataGridView1.Size = new Size(894, 323);
            dataGridView1.TabIndex = 0;
            dataGridView1.CellContentClick += DataGridView1_CellContentClick;
            dataGridView1.CellPainting += DataGridView1_CellPainting;
            dataGridView1.CellValueChanged += DataGridView1_CellValueChanged;
            dataGridView1.KeyDown += DataGridView1_KeyDown;

            // contextMenuStrip1
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { menuShow, menuNotShow, toolStripSeparator1, menuDel });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(181, 98);

            // menuShow
            menuShow.Name = "menuShow";
            menuShow.Size = new Size(180, 22);
            menuShow.Text = "Выбрать";
            menuShow.Click += MenuShow_Click;

            // menuNotShow
            menuNotShow.Name = "menuNotShow";
            menuNotShow.Size = new Size(180, 22);
            menuNotShow.Text = "Отменить";
            menuNotShow.Click += MenuNotShow_Click;

            // toolStripSeparator1
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(177, 6);

            // butExit
            butExit.Location = new Point(683, 1);
            butExit.Name = "butExit";
            butExit.Size = new Size(60, 23);
            butExit.TabIndex = 7;
            butExit.Text = "Выход";
            butExit.UseVisualStyleBackColor = true;
            butExit.Click += ButExit_Click;

            // butClear
            butClear.Location = new Point(749, 1);
            butClear.Name = "butClear";
            butClear.Size = new Size(100, 23);
            butClear.TabIndex = 8;
            butClear.Text = "Очистить";
            butClear.UseVisualStyleBackColor = true;
            butClear.Click += ButClear_Click;

            // butPath
            butPath.Image = Properties.Resources.document_open_4;
            butPath.Location = new Point(645, 1);
            butPath.Name = "butPath";
            butPath.Size = new Size(32, 23);
            butPath.TabIndex = 6;
            butPath.UseVisualStyleBackColor = true;
            butPath.Click += ButPath_Click;

            // butSave
            butSave.Location = new Point(579, 1);
            butSave.Name = "butSave";
            butSave.Size = new Size(60, 23);
            butSave.TabIndex = 5;
            butSave.Text = "Сохранить";
            butSave.UseVisualStyleBackColor = true;
            butSave.Click += ButSave_Click;

            // butAdd
            butAdd.ForeColor = Color.Blue;
            butAdd.Location = new Point(497, 1);
            butAdd.Name = "butAdd";
            butAdd.Size = new Size(50, 23);
            butAdd.TabIndex = 4;
            butAdd.Text = "Добавить";
            butAdd.UseVisualStyleBackColor = true;
            butAdd.Click += ButAdd_Click;

            // comboBox1
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.FormattingEnabled = true;
            comboBox1.Items.AddRange(new object[] { "Общие", "Деталь", "Сборка", "Прочее" });
            comboBox1.Location = new Point(371, 1);
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new Size(120, 23);
            comboBox1.TabIndex = 3;

            // textBox1
            textBox1.ForeColor = SystemColors.WindowFrame;
            textBox1.Location = new Point(245, 1);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(120, 23);
            textBox1.TabIndex = 2;
            textBox1.Text = "Имя атрибута";
            textBox1.Enter += TextBox1_Enter;
            textBox1.KeyPress += TextBox1_KeyPress;

            // butOpen
            butOpen.Location = new Point(109, 1);
            butOpen.Name = "butOpen";
            butOpen.Size = new Size(100, 23);
            butOpen.TabIndex = 1;
            butOpen.Text = "Открыть";
            butOpen.UseVisualStyleBackColor = true;
            butOpen.Click += ButOpen_Click;

            // butFind
            butFind.Location = new Point(3, 1);
            butFind.Name = "butFind";
            butFind.Size = new Size(100, 23);
            butFind.TabIndex = 0;
            butFind.Text = "Найти";
            butFind.UseVisualStyleBackColor = true;
            butFind.Click += ButFind_Click;

            // menuDel
            menuDel.Name = "menuDel";
            menuDel.Size = new Size(180, 22);
            menuDel.Text = "Удалить";
            menuDel.Click += MenuDel_Click;

            // Form6
            AutoScaleDimensions = new SizeF(7f, 15f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(900, 396);
            Controls.Add(splitContainer1);
            Controls.Add(statusStrip1);
            Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)129);
            Margin = new Padding(3, 4, 3, 4);
            Name = "Form6";
            Text = "Form6";
            FormClosing += Form6_FormClosing;
            Load += Form6_Load;
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.Panel2.PerformLayout();
            ((ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            ((ISupportInitialize)dataGridView1).EndInit();
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
