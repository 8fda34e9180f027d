/*
 * Carries the signed tilt amount of one horizontal wheel message to MouseWheelTilt handlers.
 */
using System;

namespace Sytato.Utility.Windows
{
   public class MouseWheelTiltEventArgs : EventArgs
   {
      private readonly int m_tilt;

      public MouseWheelTiltEventArgs(int tilt)
      {
         m_tilt = tilt;
      }

      public int Tilt
      {
         get { return m_tilt; }
      }
   }
}
