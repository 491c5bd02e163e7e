using System;
using System.IO;
using System.Reflection;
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

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Any).GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, Any).Invoke(owner, args);
        }
    }
}
