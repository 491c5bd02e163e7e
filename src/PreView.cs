/*
 * Keeps one shared preview window: GetInstance builds it on first use and again once it has been
 * disposed, and CloseInstance closes and disposes it. The picture box fills the window and zooms
 * the image to fit; the window is a resizable tool window kept out of the taskbar.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MegaPart
{
    /// <summary>
    /// Window that shows the thumbnail of the component in the current grid row.
    /// </summary>
    public class PreView : Form
    {
        private static PreView instance;

        public PictureBox pictureBox1;

        public PreView()
        {
            pictureBox1 = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
            ClientSize = new Size(256, 256);
            Controls.Add(pictureBox1);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            Text = MyAddin.Version;
        }

        public static PreView GetInstance()
        {
            // CloseInstance leaves this field set, so the IsDisposed test is what makes the next
            // call build a new window.
            if (instance == null || instance.IsDisposed)
            {
                instance = new PreView();
            }
            return instance;
        }

        public static void CloseInstance()
        {
            if (instance != null)
            {
                instance.Close();
                instance.Dispose();
            }
        }
    }
}
