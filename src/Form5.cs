/*
 * A window that fetches license activations for LicenseKey, shows them in a read-only grid, and
 * lets the user deactivate the selected one or copy rows to the clipboard. Callers reach it
 * through GetInstance, which reuses one shared form until it is disposed. Clicking Get binds a
 * List<MyData> to the grid, hides some columns, calls MyUtil.ReadLayout and colors rows by
 * IsValid. MyUtil.SaveLayout runs when the form closes, and LicenseKey must be set before Get is
 * clicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MegaPart
{
    public class Form5 : Form
    {
        /// <summary>
        /// Sent unchanged as the key argument of GetActivatedLicenses in btn_get_Click.
        /// </summary>
        public string LicenseKey { get; set; }

        private IContainer components = null;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel statusbarMessage;
        private SplitContainer splitContainer1;
        private DataGridView dgv_data;
        private Button btn_deactivate;
        private Button btn_get;
        public GroupBox groupBox1;
        private Button btn_copy;

        public Form5()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so this caption replaces the designer's "Form5"
            // text.
            this.Text = MyAddin.Version + " - License";

            // DataGridView advanced properties
            dgv_data.ReadOnly = true;
            // Single selection keeps CurrentRow to one row, which is the row btn_deactivate_Click
            // acts on.
            dgv_data.MultiSelect = false;
            dgv_data.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            dgv_data.AllowUserToOrderColumns = true;
            dgv_data.AllowUserToResizeColumns = true;
        }

        //--------------------------------------------------------------------------------
        // Singleton
        //--------------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Still points at the old form after it is closed, until GetInstance replaces it.
        /// </summary>
        private static Form5 m_Form = null;
        public static Form5 GetInstance()
        {
            // A disposed form cannot be shown again, so a closed one is swapped for a new instance
            // here.
            if (m_Form == null || m_Form.IsDisposed)
            {
                m_Form = new Form5();
            }
            m_Form.BringToFront();
            return m_Form;
        }

        /// <summary>
        /// m_Form is not set to null, so the next GetInstance sees IsDisposed and builds a fresh
        /// form.
        /// </summary>
        public static void CloseInstance()
        {
            if (m_Form != null)
            {
                m_Form.Close();
                m_Form.Dispose();
            }
        }

        //--------------------------------------------------------------------------------
        // EVENTS
        //--------------------------------------------------------------------------------
        private void Form5_Load(object sender, EventArgs e)
        {
            btn_deactivate.Visible = false;
        }
        private void Form5_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, even when nothing was ever loaded into the grid.
            MyUtil.SaveLayout(dgv_data);
        }


        //--------------------------------------------------------------------------------
        // PRIVATE
        //--------------------------------------------------------------------------------
        private void DataGridView1ValidProperties()
        {
            // Valid rows get black text and invalid rows red text. Red selection text keeps
            // invalid rows marked while selected, and the try/finally always resumes drawing even
            // if styling throws.
            if (dgv_data.Rows.Count == 0) { return; }
            MyUtil.SuspendDrawing(dgv_data);
            try
            {
                foreach (DataGridViewRow row in dgv_data.Rows)
                {
                    MyData item = row.DataBoundItem as MyData;
                    // Rows whose bound item is not a MyData keep their current style.
                    if (item == null) continue;
                    if (item.IsValid)
                    {
                        row.DefaultCellStyle.ForeColor = Color.Black;
                        row.DefaultCellStyle.SelectionForeColor = Color.White;
                    }
                    else
                    {
                        row.DefaultCellStyle.ForeColor = Color.Red;
                        row.DefaultCellStyle.SelectionForeColor = Color.Red;
                    }
                }
            }
            finally
            {
                MyUtil.ResumeDrawing(dgv_data);
            }
        }

        //--------------------------------------------------------------------------------
        // EVENTS
        //--------------------------------------------------------------------------------
        private async void btn_get_Click(object sender, EventArgs e)
        {
            // Disabled during the await so repeated clicks cannot start overlapping fetches, and
            // re-enabled in finally.
            btn_get.Enabled = false;
            try
            {
                DataGridView dgv = dgv_data;
                List<MyData> list = await MyLicense.GetActivatedLicenses("https://license.example/api/", LicenseKey);
                // Binding generates one column per public property of MyData, so the columns below
                // can be found by property name.
                dgv.DataSource = list;

                // Hide columns
                dgv_data.Columns["LicenseKey"].Visible = false;
                dgv_data.Columns["ExpiryTime"].Visible = false;
                dgv_data.Columns["IsValid"].Visible = false;

                // The layout is applied after the columns are hidden. The status bar shows the
                // plain row count, for example "3" for three activations.
                MyUtil.ReadLayout(dgv_data);
                statusbarMessage.Text = $"{dgv_data.Rows.Count}";
                DataGridView1ValidProperties();
                dgv_data.ClearSelection();
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing column name, is only logged, and the grid keeps
                // whatever was bound before.
                MyLog.Error("DataGridView：" + ex.Message, null);
            }
            finally
            {
                btn_get.Enabled = true;
            }
        }

        private async void btn_deactivate_Click(object sender, EventArgs e)
        {
            btn_deactivate.Enabled = false;
            try
            {
                // Deactivate
                if (dgv_data.CurrentRow != null)
                {
                    // The returned fields are copied onto this bound object in place, and the
                    // Refresh call below repaints the grid with the new values.
                    MyData data = dgv_data.CurrentRow.DataBoundItem as MyData;
                    MyData item = await MyLicense.Deactivate(data.LicenseKey, data.InstanceKey, data.MacAddress);
                    data.IsValid = item.IsValid;
                    data.ComputerName = item.ComputerName;
                    data.MacAddress = item.MacAddress;
                    data.InstanceKey = item.InstanceKey;
                    data.Status = item.Status;
                    if (item != null && item.IsValid)
                    {
                        statusbarMessage.Text = item.Status;
                    }
                    else
                    {
                        statusbarMessage.Text = "You are running a "+data.MacAddress+" version";
                    }
                }

                // Runs even with no current row, so colors always match each item's IsValid after
                // the click.
                DataGridView1ValidProperties();
                dgv_data.Refresh();
            }
            finally
            {
                btn_deactivate.Enabled = true;
            }
        }

        private void btn_copy_Click(object sender, EventArgs e)
        {
            int count = MyUtil.CopyGridToClipboardAndReturnCount(dgv_data);
            if (count == 0)
            {
                MessageBox.Show("Nothing to copy", "Addin", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // A count of 1 gives "1 row copied"; a count of 4 gives "4 rows copied".
                string word = (count == 1) ? "row" : "rows";
                MessageBox.Show($"{count} {word} copied to the clipboard", "Addin", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void dgv_data_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing the Esc key will cancel the selection
            if (e.KeyCode == Keys.Escape)
            {
                dgv_data.ClearSelection();
                // Leaves CurrentRow null, so Deactivate does nothing until a row is picked again.
                dgv_data.CurrentCell = null; // Optional: This removes the current cell focus.
                e.Handled = true;
            }
        }

        /// <summary>
        /// The horizontal split keeps the bottom button panel fixed, while the grid fills the top
        /// panel inside groupBox1.
        /// </summary>
        private void InitializeComponent()
        {
            this.statusStrip1 = new StatusStrip();
            this.statusbarMessage = new ToolStripStatusLabel();
            this.splitContainer1 = new SplitContainer();
            this.groupBox1 = new GroupBox();
            this.dgv_data = new DataGridView();
            this.btn_copy = new Button();
            this.btn_deactivate = new Button();
            this.btn_get = new Button();
            this.statusStrip1.SuspendLayout();
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.dgv_data)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.statusbarMessage });
            this.statusStrip1.Location = new Point(0, 282);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(609, 22);
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // statusbarMessage
            // 
            this.statusbarMessage.Name = "statusbarMessage";
            this.statusbarMessage.Size = new Size(22, 17);
            this.statusbarMessage.Text = "...";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel2.Controls.Add(this.btn_copy);
            this.splitContainer1.Panel2.Controls.Add(this.btn_deactivate);
            this.splitContainer1.Panel2.Controls.Add(this.btn_get);
            this.splitContainer1.Size = new Size(609, 282);
            this.splitContainer1.SplitterDistance = 253;
            this.splitContainer1.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dgv_data);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(609, 253);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            // 
            // dgv_data
            // 
            this.dgv_data.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_data.Dock = DockStyle.Fill;
            this.dgv_data.Location = new Point(3, 19);
            this.dgv_data.Name = "dgv_data";
            this.dgv_data.RowTemplate.Height = 23;
            this.dgv_data.Size = new Size(603, 231);
            this.dgv_data.TabIndex = 0;
            this.dgv_data.KeyDown += new KeyEventHandler(this.dgv_data_KeyDown);
            // 
            // btn_copy
            // 
            this.btn_copy.Location = new Point(135, 1);
            this.btn_copy.Name = "btn_copy";
            this.btn_copy.Size = new Size(125, 23);
            this.btn_copy.TabIndex = 2;
            this.btn_copy.Text = "Copy";
            this.btn_copy.UseVisualStyleBackColor = true;
            this.btn_copy.Click += new EventHandler(this.btn_copy_Click);
            // 
            // btn_deactivate
            // 
            this.btn_deactivate.Location = new Point(266, 1);
            this.btn_deactivate.Name = "btn_deactivate";
            this.btn_deactivate.Size = new Size(100, 23);
            this.btn_deactivate.TabIndex = 1;
            this.btn_deactivate.Text = "Deactivate";
            this.btn_deactivate.UseVisualStyleBackColor = true;
            this.btn_deactivate.Click += new EventHandler(this.btn_deactivate_Click);
            // 
            // btn_get
            // 
            this.btn_get.Location = new Point(4, 1);
            this.btn_get.Name = "btn_get";
            this.btn_get.Size = new Size(125, 23);
            this.btn_get.TabIndex = 0;
            this.btn_get.Text = "Get";
            this.btn_get.UseVisualStyleBackColor = true;
            this.btn_get.Click += new EventHandler(this.btn_get_Click);
            // 
            // Form5
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(609, 304);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "Form5";
            this.Text = "Form5";
            this.FormClosing += new FormClosingEventHandler(this.Form5_FormClosing);
            this.Load += new EventHandler(this.Form5_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((ISupportInitialize)(this.dgv_data)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
