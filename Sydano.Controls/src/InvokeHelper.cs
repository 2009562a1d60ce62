using System;
using System.Windows.Forms;

namespace Sydano.Controls
{
    public static class InvokeHelper
    {
        /// <summary>
        /// Runs the action on the control's UI thread; nothing runs once the control is disposed.
        /// </summary>
        public static void SafeInvoke(this Control control, Action action)
        {
            if (control.IsDisposed)
            {
                return;
            }
            if (control.InvokeRequired)
            {
                control.Invoke(action);
                return;
            }
            action();
        }
    }
}
