using System;
using System.Windows.Forms;

namespace CustomControlsNameSpace
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Runs the action on the control's own thread: queued with BeginInvoke when called from
        /// another thread, at once otherwise.
        /// </summary>
        public static void InvokeIfRequiredWithBegin<T>(this T control, Action<T> action) where T : Control
        {
            if (control.InvokeRequired)
            {
                control.BeginInvoke(action, control);
            }
            else
            {
                action(control);
            }
        }
    }
}
