/*
 * Runs a rename dialog for one file whose full path is read from textBox1.Tag, with textBox1
 * showing the current name and textBox2 taking the new one. UpdateUI runs on every edit of
 * textBox2 and rebuilds the target path from the original folder, the new name and the original
 * extension. It enables Rename only when the target is free, and enables Delete only when a file
 * already sits there. The Rename and Close buttons only set DialogResult, so the caller does any
 * renaming and reads checkBox1 itself. GetInstance and CloseInstance keep at most one live dialog
 * in the static field.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MegaPart
{
    public class Form7 : Form
    {
        static Form7 instance;
        System.ComponentModel.IContainer components;
        private Label label_Folder;
        private Label label_Name;
        private Button button_OK;
        private Button button_Cancel;
        private Button button_Location;
        public TextBox textBox1;
        public TextBox textBox2;
        private Button button_Deletedwgfiles;
        public CheckBox checkBox1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;

        public Form7()
        {
            InitializeComponent();
            Text = MyAddin.Version;
        }

        public static Form7 GetInstance()
        {
            // A closed form is disposed and cannot be shown again, so a fresh one replaces it.
            if (instance == null || instance.IsDisposed)
            {
                instance = new Form7();
            }
            instance.BringToFront();
            return instance;
        }

        public static void CloseInstance()
        {
            // The field is not cleared here; GetInstance's IsDisposed check handles the stale
            // reference.
            if (instance != null)
            {
                instance.Close();
                instance.Dispose();
            }
        }

        void Form7Load(object sender, EventArgs e)
        {
            string fpath = (string)textBox1.Tag;
            // The label springs to fill the strip, and long paths may be cut, so the tooltip
            // carries the full path.
            toolStripStatusLabel1.Text = fpath;
            toolStripStatusLabel1.ToolTipText = fpath;
        }

        void Form7Shown(object sender, EventArgs e)
        {
            textBox2.Focus();
            textBox2.SelectAll();
            // This sets the buttons and colour for the initial text, because TextChanged has not
            // fired for it yet.
            UpdateUI(null, null);
        }

        void ButtonOKClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        void ButtonCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        void ButtonDeletedwgfilesClick(object sender, EventArgs e)
        {
            string fPath = (string)textBox1.Tag;
            if (fPath == null || fPath.Length == 0)
            {
                return;
            }

            // The target keeps the original folder and extension, so with a Tag of D:\Parts\A.dwg
            // and a new name of B, the target is D:\Parts\B.dwg.
            string str = Path.GetDirectoryName(fPath) + @"\" + textBox2.Text.Trim();
            str += Path.GetExtension(fPath);
            // OrdinalIgnoreCase means a change in case only still counts as the same file.
            if (fPath.Equals(str, StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show(@"Please change the new file name", @"MegaPart", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (File.Exists(str))
            {
                if (MessageBox.Show(str + @" already exists. ¦Do you want to delete the file?", @"MegaPart", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    MyUtil.DeleteFile(str);
                }
            }
            else
            {
                MessageBox.Show(@"The file does not exist." + str);
            }
            // Files named after the target with .BOM and .ILST extensions are each offered for
            // deletion with their own confirmation; ChangeExtension replaces .BOM with .ILST on
            // the next step.
            str = Path.ChangeExtension(str, @".BOM");
            if (File.Exists(str) && MessageBox.Show(str + @" already exists. ¦Do you want to delete the file?", @"MegaPart", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                MyUtil.DeleteFile(str);
            }
            str = Path.ChangeExtension(str, @".ILST");
            if (File.Exists(str) && MessageBox.Show(str + @" already exists. ¦Do you want to delete the file?", @"MegaPart", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                MyUtil.DeleteFile(str);
            }

            // This re-evaluates the target so Rename turns on once the blocking file is gone.
            UpdateUI(null, null);
        }

        void ButtonLocationClick(object sender, EventArgs e)
        {
            string fPath = textBox1.Tag as string;
            if (string.IsNullOrWhiteSpace(fPath))
            {
                return;
            }
            try
            {
                // Shows the file selected in its folder; falls back to the folder when the file
                // itself is gone.
                if (File.Exists(fPath))
                {
                    // The path is quoted so folders with spaces reach Explorer as one argument.
                    Process.Start(@"explorer.exe", "/select,\"" + fPath + "\"");
                }
                else
                {
                    string dirPath = Path.GetDirectoryName(fPath);
                    if (string.IsNullOrWhiteSpace(dirPath))
                    {
                        return;
                    }
                    if (Directory.Exists(dirPath))
                    {
                        Process.Start(@"explorer.exe", "\"" + dirPath + "\"");
                    }
                    else
                    {
                        MessageBox.Show("\"Folder\" doesn't exist.", "MegaPart", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures in starting Explorer are reported instead of escaping the click
                // handler.
                MessageBox.Show(@"ERROR: " + ex.Message);
            }
        }

        void UpdateUI(object sender, EventArgs e)
        {
            string name = textBox1.Text.Trim();
            string newName = textBox2.Text.Trim();
            string fPath = textBox1.Tag as string;
            if (string.IsNullOrEmpty(fPath))
            {
                return;
            }

            var directory = Path.GetDirectoryName(fPath);
            var extension = Path.GetExtension(fPath);
            var newfPath = Path.Combine(directory, newName + extension);

            // This compares the visible names in the two boxes, not full paths, ignoring case and
            // surrounding spaces.
            bool sameName = string.Equals(name, newName, StringComparison.OrdinalIgnoreCase);
            bool newFileExist = File.Exists(newfPath);

            // The checks are ordered: an unchanged name is gray with both buttons off, an existing
            // target is red with only Delete on, and any other name is blue with only Rename on.
            if (sameName)
            {
                button_OK.Enabled = false;
                button_Deletedwgfiles.Enabled = false;
                textBox2.ForeColor = Color.Gray;
            }
            else if (newFileExist)
            {
                button_OK.Enabled = false;
                button_Deletedwgfiles.Enabled = true;
                textBox2.ForeColor = Color.Red;
            }
            else
            {
                button_OK.Enabled = true;
                button_Deletedwgfiles.Enabled = false;
                textBox2.ForeColor = Color.Blue;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            label_Folder = new Label();
            label_Name = new Label();
            textBox1 = new TextBox();
            textBox2 = new TextBox();
            checkBox1 = new CheckBox();
            button_OK = new Button();
            button_Cancel = new Button();
            button_Deletedwgfiles = new Button();
            button_Location = new Button();
            statusStrip1 = new StatusStrip();
            toolStripStatusLabel1 = new ToolStripStatusLabel();
            statusStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // label_Folder
            // 
            label_Folder.AutoSize = true;
            label_Folder.Location = new Point(3, 10);
            label_Folder.Name = @"label_Folder";
            label_Folder.Size = new Size(46, 15);
            label_Folder.TabIndex = 0;
            label_Folder.Text = @"Folder:";
            // 
            // label_Name
            // 
            label_Name.AutoSize = true;
            label_Name.Location = new Point(8, 37);
            label_Name.Name = @"label_Name";
            label_Name.Size = new Size(41, 15);
            label_Name.TabIndex = 1;
            label_Name.Text = @"Name:";
            // 
            // textBox1
            // 
            textBox1.Location = new Point(55, 7);
            textBox1.Name = @"textBox1";
            textBox1.ReadOnly = true;
            textBox1.Size = new Size(240, 21);
            textBox1.TabIndex = 2;
            // 
            // textBox2
            // 
            textBox2.Location = new Point(55, 34);
            textBox2.Name = @"textBox2";
            textBox2.Size = new Size(240, 21);
            textBox2.TabIndex = 3;
            textBox2.TextChanged += UpdateUI;
            // 
            // checkBox1
            // 
            checkBox1.AutoSize = true;
            checkBox1.Location = new Point(302, 10);
            checkBox1.Name = @"checkBox1";
            checkBox1.Size = new Size(181, 19);
            checkBox1.TabIndex = 4;
            checkBox1.Text = @"Add to file list of AdWindows";
            checkBox1.UseVisualStyleBackColor = true;
            // 
            // button_OK
            // 
            button_OK.Location = new Point(55, 61);
            button_OK.Name = @"button_OK";
            button_OK.Size = new Size(100, 23);
            button_OK.TabIndex = 5;
            button_OK.Text = @"(&R) Rename";
            button_OK.UseVisualStyleBackColor = true;
            button_OK.Click += ButtonOKClick;
            // 
            // button_Cancel
            // 
            button_Cancel.DialogResult = DialogResult.Cancel;
            button_Cancel.Location = new Point(195, 61);
            button_Cancel.Name = @"button_Cancel";
            button_Cancel.Size = new Size(100, 23);
            button_Cancel.TabIndex = 6;
            button_Cancel.Text = @"Close";
            button_Cancel.UseVisualStyleBackColor = true;
            button_Cancel.Click += ButtonCancelClick;
            // 
            // button_Deletedwgfiles
            // 
            button_Deletedwgfiles.Location = new Point(302, 34);
            button_Deletedwgfiles.Name = @"button_Deletedwgfiles";
            button_Deletedwgfiles.Size = new Size(140, 23);
            button_Deletedwgfiles.TabIndex = 7;
            button_Deletedwgfiles.Text = @"Delete target files.";
            button_Deletedwgfiles.UseVisualStyleBackColor = true;
            button_Deletedwgfiles.Click += ButtonDeletedwgfilesClick;
            // 
            // button_Location
            // 
            button_Location.Location = new Point(301, 61);
            button_Location.Name = @"button_Location";
            button_Location.Size = new Size(140, 23);
            button_Location.TabIndex = 8;
            button_Location.Text = @"Open Folder...";
            button_Location.UseVisualStyleBackColor = true;
            button_Location.Click += ButtonLocationClick;
            // 
            // statusStrip1
            // 
            statusStrip1.Items.AddRange(new ToolStripItem[] { toolStripStatusLabel1 });
            statusStrip1.Location = new Point(0, 89);
            statusStrip1.Name = @"statusStrip1";
            statusStrip1.ShowItemToolTips = true;
            statusStrip1.Size = new Size(484, 22);
            statusStrip1.TabIndex = 9;
            statusStrip1.Text = @"statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            toolStripStatusLabel1.Name = @"toolStripStatusLabel1";
            toolStripStatusLabel1.Size = new Size(438, 17);
            toolStripStatusLabel1.Spring = true;
            toolStripStatusLabel1.Text = "";
            toolStripStatusLabel1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // Form7
            // 
            AcceptButton = button_OK;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = button_Cancel;
            ClientSize = new Size(484, 111);
            Controls.Add(statusStrip1);
            Controls.Add(button_Location);
            Controls.Add(button_Deletedwgfiles);
            Controls.Add(button_Cancel);
            Controls.Add(button_OK);
            Controls.Add(checkBox1);
            Controls.Add(textBox2);
            Controls.Add(textBox1);
            Controls.Add(label_Name);
            Controls.Add(label_Folder);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Margin = new Padding(3, 4, 3, 4);
            MinimumSize = new Size(500, 150);
            Name = @"Form7";
            Text = @"Form7";
            Load += Form7Load;
            Shown += Form7Shown;
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
