/*
 * Finds a control's native window handle by briefly giving the control mouse capture, reading the
 * capturing window, then releasing capture and restoring the previous capture owner.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PocketFrogNet
{
    public class WinAPI
    {
        [DllImport("coredll.dll")]
        private static extern IntPtr SetCapture(IntPtr hWnd);

        [DllImport("coredll.dll")]
        private static extern IntPtr GetCapture();

        public static IntPtr GetHWnd(Control ctrl)
        {
            IntPtr previousHWnd = WinAPI.GetCapture();

            ctrl.Capture = true;
            IntPtr currentHWnd = WinAPI.GetCapture();
            ctrl.Capture = false;

            SetCapture(previousHWnd);
            return currentHWnd;
        }
    }
}
