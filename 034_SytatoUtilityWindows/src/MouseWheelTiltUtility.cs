/*
 * Turns horizontal mouse wheel window messages into one static MouseWheelTilt event. Start and
 * Stop add or remove the same static hook on a window's HwndSource. The hook marks the message
 * handled and raises the event with the signed delta taken from the high word of wParam. Both
 * methods skip a window that has no handle yet.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace Sytato.Utility.Windows
{
   public static class MouseWheelTiltUtility
   {
      private const int WM_MOUSEHWHEEL = 0x20E;

      public static event EventHandler<MouseWheelTiltEventArgs> MouseWheelTilt;

      public static void StartListeningForMouseWheelTiltEvent(Window window)
      {
         var hwndSource = GetHwndSource(window);
         if (hwndSource != null)
            hwndSource.AddHook(WndProc);
      }

      public static void StopListeningForMouseWheelTiltEvent(Window window)
      {
         var hwndSource = GetHwndSource(window);
         if (hwndSource != null)
            hwndSource.RemoveHook(WndProc);
      }

      private static HwndSource GetHwndSource(Window window)
      {
         if (window == null)
            throw new ArgumentNullException("window");

         var hwnd = new WindowInteropHelper(window).Handle;
         if (hwnd == IntPtr.Zero)
            return null;

         return HwndSource.FromHwnd(hwnd);
      }

      private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
      {
         if (msg == WM_MOUSEHWHEEL)
         {
            handled = true;
            RaiseMouseWheelTiltEvent(wParam);
         }

         return IntPtr.Zero;
      }

      private static void RaiseMouseWheelTiltEvent(IntPtr wParam)
      {
         var tilt = GetHiWord(wParam);
         var eventArgs = new MouseWheelTiltEventArgs(tilt);
         MouseWheelTilt.Raise(null, eventArgs);
      }

      private static int GetHiWord(IntPtr ptr)
      {
         // Only the low 32 bits are kept, and the arithmetic shift keeps the sign, so 0x00780000
         // gives 120 and 0xFF880000 gives -120.
         var val32 = unchecked((int) ptr.ToInt64());
         return val32 >> 16;
      }
   }
}
