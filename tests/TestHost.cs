using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Host;
using MegaPart;

namespace Tests
{
    /// <summary>
    /// Starts the stand-in host the way the start program does, on copies of the test documents,
    /// and reaches the forms' private parts.
    /// </summary>
    public static class TestHost
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public static string CopyData(string folder)
        {
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", folder);
            string target = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
            }
            return target;
        }

        public static HostApplication Start(params string[] documents)
        {
            var app = new HostApplication();
            for (int i = 0; i < documents.Length; i++)
            {
                app.Documents.Open(documents[i], i == 0);
            }
            var window = new MainWindow(app);
            app.MainWindow = window;
            new MyAddin().Activate(new HostAddInSite(app), true);
            window.AddButtons();
            return app;
        }

        /// <summary>
        /// Clears the stored licence data and starts a trial as Form1's trial button starts it, answering Yes; the
        /// licence-gated buttons are enabled after it.
        /// </summary>
        public static void StartTrial()
        {
            MyData.Save(null, true);
            MyData.Save(null, false);
            Answering(DialogResult.Yes, () => MyLicense.StartTrial());
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Any).GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, Any).Invoke(owner, args);
        }

        /// <summary>
        /// Runs the action and answers each modal dialog it shows on this thread with the answer (Yes
        /// becomes OK where a dialog has no Yes button); returns the dialogs' captions in order.
        /// </summary>
        public static List<string> Answering(DialogResult answer, Action action)
        {
            var captions = new List<string>();
            var answered = new HashSet<Form>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !f.InvokeRequired && answered.Add(f)).ToList())
                    {
                        captions.Add(dialog.Text);
                        bool yes = dialog.Controls.OfType<Button>().Any(b => b.Text.Contains("Yes"));
                        dialog.DialogResult = answer == DialogResult.Yes && !yes ? DialogResult.OK : answer;
                    }
                };
                timer.Start();
                action();
            }
            return captions;
        }
    }
}
