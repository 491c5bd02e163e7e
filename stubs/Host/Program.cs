// Stand-in for the CAD host's start-up and main window: creates the stand-in application, opens the
// documents named on the command line (the first becomes the active document), loads the add-in
// through Activate, and shows one button per button the add-in put on its ribbon panel.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Inventor;

namespace Host
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            // As the framework does on Windows, an add-in's unhandled exception in a window event is
            // shown in the exception dialog and the host goes on; Mono would end the program instead.
            System.Windows.Forms.Application.ThreadException += (s, e) => new ThreadExceptionDialog(e.Exception).ShowDialog();
            var app = new HostApplication();
            for (int i = 0; i < args.Length; i++)
            {
                app.Documents.Open(Path.GetFullPath(args[i]), i == 0);
            }
            var window = new MainWindow(app);
            app.MainWindow = window;
            var addIn = new MegaPart.MyAddin();
            addIn.Activate(new HostAddInSite(app), true);
            window.AddButtons();
            System.Windows.Forms.Application.Run(window);
        }
    }

    public class MainWindow : Form
    {
        private readonly HostApplication app;
        private readonly FlowLayoutPanel panel;

        public MainWindow(HostApplication app)
        {
            this.app = app;
            Text = "Stand-in CAD host";
            ClientSize = new Size(640, 120);
            // Centred, so the add-in's windows, centred on it, open on the screen.
            StartPosition = FormStartPosition.CenterScreen;
            panel = new FlowLayoutPanel();
            panel.Dock = DockStyle.Fill;
            panel.Padding = new Padding(8);
            Controls.Add(panel);
        }

        // One button per panel button; a click runs the button's execute handler.
        public void AddButtons()
        {
            foreach (var ribbonPanel in app.UI.Panels())
            {
                foreach (var definition in ribbonPanel.Controls.Buttons)
                {
                    var button = new Button();
                    button.Name = definition.InternalName;
                    button.Text = definition.DisplayName;
                    button.AutoSize = true;
                    button.Click += (sender, e) => definition.Execute(app.TransientObjects.CreateNameValueMap());
                    panel.Controls.Add(button);
                }
            }
        }
    }
}
