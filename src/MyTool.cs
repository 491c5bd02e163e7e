/*
 * Static helpers used across the add-in: a console window for log output with a colour per log
 * level, probes for the .NET runtime, the Inventor user and the primary monitor, a thumbnail
 * preview bound to grid rows, and a lookup of drawing files beside given paths. The console
 * helpers call Win32 directly through P/Invoke, and ShowConsole has to run first or the colour and
 * write helpers have no console to act on. The .NET and user-id probes catch failures inside their
 * try blocks and return fallback text or an empty string instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using Autodesk.WebServices;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;
using Inventor;

namespace MegaPart
{
    public static class MyTool
    {
        /// <summary>
        /// Every literal message, registry path and format string in this class is taken from this
        /// one constant.
        /// </summary>
        private const string _ = "";

        [DllImport("kernel32.dll")]
        static extern bool AllocConsole();


        [DllImport("user32.dll")]
        static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        static extern bool DeleteMenu(IntPtr hMenu, uint uPosition, uint uFlags);

        [DllImport("kernel32.dll")]
        static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        // 显示控制台
        public static void ShowConsole()
        {
            // AllocConsole fails when the process already has a console, and then nothing further
            // is done.
            if (AllocConsole())
            {
                IntPtr hWnd = GetConsoleWindow();
                if (hWnd != IntPtr.Zero)
                {
                    // Removing SC_CLOSE from the system menu disables the close button, because
                    // closing a console window ends the whole process that owns it.
                    IntPtr hMenu = GetSystemMenu(hWnd, false);
                    const uint SC_CLOSE = 0xF060;
                    const uint MF_BYCOMMAND = 0x00000000;
                    DeleteMenu(hMenu, SC_CLOSE, MF_BYCOMMAND);
                }

                System.Console.WriteLine(_);
            }
        }

        // 隐藏控制台
        public static void HideConsole()
        {
            IntPtr hWnd = GetConsoleWindow();
            if (hWnd != IntPtr.Zero)
            {
                // Passing 0 (SW_HIDE) only hides the window; the console itself stays allocated.
                ShowWindow(hWnd, 0);
            }
        }


        /// <summary>
        /// 根据日志级别设置文字颜色
        /// </summary>
        /// <param name="level"></param>
        public static void SetColor(string level)
        {
            // Levels are matched exactly and case-sensitively; any other text, including null,
            // resets to the default colours.
            switch (level)
            {
                case "Error":
                    Console.ForegroundColor = ConsoleColor.Red;
                    break;

                case "Success":
                    Console.ForegroundColor = ConsoleColor.Gray;
                    break;

                case "Warning":
                    Console.ForegroundColor = ConsoleColor.Cyan;
                    break;

                default:
                    Console.ResetColor();
                    break;
            }
        }


        /// <summary>
        /// 重置文字颜色
        /// </summary>
        public static void ResetColor()
        {
            System.Console.ResetColor();
        }

        /// <summary>
        /// 写一行文字
        /// </summary>
        /// <param name="message"></param>
        public static void WriteLine(string message)
        {
            System.Console.WriteLine(message);
        }


        // 获取.Net版本

        public static string GetDotNetVersion()
        {
            try
            {
                // Reads through the 32-bit view of HKLM, so the same key is found whether the
                // process runs as 32- or 64-bit.
                using (RegistryKey ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)
                    .OpenSubKey(_))
                {
                    // Only when both the key and its value exist is the value cast to int; a
                    // non-integer value throws into the empty catch, and both cases fall back to
                    // the runtime version.
                    if (ndpKey != null && ndpKey.GetValue(_) != null)
                    {
                        var releaseKey = (int)ndpKey.GetValue(_);
                        return CheckFor45DotVersion(releaseKey);
                    }
                }
            }
            catch
            { }

            // Environment.Version reports the CLR the process runs on, which need not match the
            // installed framework release.
            return _ + System.Environment.Version.ToString()  + _;
        }

        /// <summary>
        /// Thresholds are tested from highest down and the first one reached decides the result, so
        /// a key of 400000 stops at the 394802 test; keys below every threshold reach the final
        /// return.
        /// </summary>
        private static string CheckFor45DotVersion(int releaseKey)
        {
            if (releaseKey >= 533320)
                return _;
            if (releaseKey >= 528040)
                return _;
            if (releaseKey >= 461808)
                return _;
            if (releaseKey >= 461308)
                return _;
            if (releaseKey >= 460798)
                return _;
            if (releaseKey >= 394802)
                return _;
            if (releaseKey >= 394254)
                return _;
            if (releaseKey >= 393295)
                return _;
            if (releaseKey >= 379893)
                return _;
            if (releaseKey >= 378675)
                return _;
            if (releaseKey >= 378389)
                return _;
            return _;
        }

        public static string GetInventorUserId()
        {

            int ver = MyAddin.Application.SoftwareVersion.Major;

            try
            {

                // Major version 27 and later expose LoginUserId directly; older releases go
                // through the web services manager, which must initialise before GetUserId is
                // asked.
                if(ver >= 27)
                {
                    return MyAddin.Application.LoginUserId;
                }
                else
                {
                    var message = _ +"\n";
                    try
                    {
                        CWebServicesManager oMan = new CWebServicesManager();

                        if (oMan.Initialize())
                        {
                            string userId = "";
                            oMan.GetUserId(ref userId);
                            return userId;
                        }
                        else
                        {
                            // A failed initialise and an exception both warn the user and yield an
                            // empty string, so callers cannot tell a missing login from an error.
                            MessageBox.Show(_ + message, _, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return string.Empty;
                        }
                    }
                    catch
                    {
                        MessageBox.Show(_ + message, _, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return string.Empty;
                    }

                }
            }
            catch(Exception)
            {
                return string.Empty;
            }           
        }

        // 获取显示器信息
        public static void GetMonitorInfo(StringBuilder sb)
        {
            // Only the primary screen is measured; other monitors are ignored.
            int width = Screen.PrimaryScreen.Bounds.Width;
            int height = Screen.PrimaryScreen.Bounds.Height;

            float dpiX, dpiY;
            // A Graphics for the zero window handle reports the screen DPI and is disposed as soon
            // as both values are read.
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                dpiX = graphics.DpiX;
                dpiY = graphics.DpiY;
            }

            // Scaling is horizontal DPI over the 96 DPI baseline, so 144 DPI gives 144 / 96 * 100
            // = 150.
            double scalingFactor = dpiX / 96.0 * 100;
            sb.AppendLine(_);
            sb.AppendLine(string.Format(_, width, height));
            sb.AppendLine(string.Format(_, scalingFactor, dpiX > 96 ? _ : _));

            // The extra line is added only for screens at least 3840 pixels wide.
            if (width >= 3840)
            {
                sb.AppendLine(_);
            }
            sb.AppendLine();
        }

        // 显示图片预览
        public static void ShowThumbnail(this TenTec.Windows.iGridLib.iGRow row, bool show)
        {
            if (row == null)
                return;

            // GetInstance hands back one shared window, so every row shows its thumbnail in the
            // same picture box.
            PreView preView = PreView.GetInstance();

            if (show)
            {
                if (!preView.Visible)
                {
                    preView.Visible = true;
                }

                // The thumbnail shown so far is released before it is replaced.
                preView.pictureBox1.Image?.Dispose();
                preView.pictureBox1.Image = null;
                if (row != null)
                {
                    // The path comes from the row's Path cell; a file that does not exist leaves
                    // the preview blank instead of raising an error.
                    string path = row.Cells["Path"].Text;
                    if (System.IO.File.Exists(path))
                    {
                        preView.pictureBox1.Image = MyCad.GetThumbnail(path);
                    }
                    else
                    {
                        preView.pictureBox1.Image = null;
                    }
                }
                else
                {
                    preView.pictureBox1.Image = null;
                }
            }
            else
            {
                // Hiding keeps the current image; it is disposed only when the next thumbnail is
                // shown.
                preView.Visible = false;
            }
        }
        // 创建文件列表
        public static List<MyFile> CreateFileList(List<string> list)
        {
            List<MyFile> mylist = new List<MyFile>();

            // Only the extension is swapped, so each input adds zero, one or two entries, the .idw
            // before the .dwg: part1.iam yields part1.idw and part1.dwg when both exist, and a
            // repeated input repeats its entries.
            foreach (string item in list)
            {
                // old  idw
                string newItem = System.IO.Path.ChangeExtension(item, ".idw");
                if (System.IO.File.Exists(newItem))
                {
                    mylist.Add(new MyFile(newItem));
                }

                // new dwg
                newItem = System.IO.Path.ChangeExtension(item, ".dwg");
                if (System.IO.File.Exists(newItem))
                {
                    mylist.Add(new MyFile(newItem));
                }
            }

            return mylist;
        }

    }
}
