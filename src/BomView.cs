/*
 * A Windows Forms window holding one tree view that fills the client area, kept as a single shared
 * instance through static accessors. GetInstance and GetInstance1 create a new form when none
 * exists or the last one was disposed, and only GetInstance brings it to the front. CloseInstance
 * closes and disposes the form, so the next accessor call builds a fresh one.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace MegaPart
{
    public class BomView : Form
    {
        /// <summary>
        /// This field is not reset to null after CloseInstance, so the accessors' IsDisposed check
        /// is what detects a stale form.
        /// </summary>
        private static BomView instance;

        private IContainer components;

        public TreeView treeView1;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BomView()
        {
            InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BomView GetInstance()
        {
            if (instance == null || instance.IsDisposed)
            {
                instance = new BomView();
            }
            instance.BringToFront();
            return instance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BomView GetInstance1()
        {
            if (instance == null || instance.IsDisposed)
            {
                instance = new BomView();
            }
            return instance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CloseInstance()
        {
            if (instance != null)
            {
                instance.Close();
                instance.Dispose();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            treeView1 = new TreeView();
            SuspendLayout();
            treeView1.Dock = DockStyle.Fill;
            treeView1.Location = new Point(0, 0);
            treeView1.Name = HiddenStrings.Get(4014);
            treeView1.Size = new Size(395, 510);
            treeView1.TabIndex = 0;
            AutoScaleDimensions = new SizeF(7f, 12f);
            AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(395, 510);
            Controls.Add(treeView1);
            Name = HiddenStrings.Get(4036);
            base.Text = HiddenStrings.Get(4036);
            ResumeLayout(false);
        }
    }
}
