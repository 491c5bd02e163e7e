/*
 * Appends timestamped, level-tagged lines to one UTF-8 text file per local day, kept in a folder
 * under the user's roaming application data directory. Trace, Debug, Alert and Error differ only
 * in the level tag they pass to WriteLog, except that Error also adds the exception's message and
 * stack trace when one is given. WriteLog serializes writes with one static lock and swallows
 * every failure inside it, so it never throws to its callers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace MegaPart
{
    public static class MyLog
    {
        /// <summary>
        /// Shared by every WriteLog call in this process; it does not coordinate with other
        /// processes writing the same file.
        /// </summary>
        private static readonly object _lock = new object();

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetLogDir()
        {
            // The folder is checked and created again on each write, so it is rebuilt if it is
            // removed while the program runs.
            var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ELVORIX", "MegaPart");
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            return dir;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Trace(string message)
        {
            WriteLog("Trace", message);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Debug(string message)
        {
            WriteLog("Debug", message);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Alert(string message)
        {
            WriteLog("Alert", message);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Error(string message, Exception ex = null)
        {
            // With no exception the message passes through unchanged; otherwise the message,
            // exception text and stack trace go on three lines.
            string formtMessage = ex != null ? message + Environment.NewLine + "Exception: " + ex.Message + Environment.NewLine + "StackTrace: " + ex.StackTrace : message;
            WriteLog("Error", formtMessage);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void WriteLog(string level, string message)
        {
            try
            {
                lock (_lock)
                {
                    var ph = GetLogDir();
                    // The file name comes from the current local date, so a new file starts at
                    // each local midnight.
                    var fn = $"{DateTime.Now:yyyy-MM-dd}.log";
                    var fp = Path.Combine(ph, fn);
                    // The line's timestamp uses the default DateTime format of the current
                    // culture.
                    var tx = $"{DateTime.Now} [{level}]:{message}{Environment.NewLine}";
                    File.AppendAllText(fp, tx, Encoding.UTF8);
                }
            }
            catch // noop
            {
            }
        }
    }
}
