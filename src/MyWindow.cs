using System;
using System.Windows.Forms;

namespace MegaPart
{
    /// <summary>
    /// Wraps the host's main window handle so a form can be shown with it as owner.
    /// </summary>
    public class MyWindow : IWin32Window
    {
        private readonly IntPtr handle;

        public MyWindow(int hwnd)
        {
            handle = new IntPtr(hwnd);
        }

        public IntPtr Handle
        {
            get
            {
                return handle;
            }
        }
    }
}
