/*
 * Runs an action on a control's UI thread, marshalling through Invoke from other threads and
 * calling it directly otherwise.
 */
using System;
using System.Windows.Forms;

namespace Calsarix.Core
{
    public static class ControlExtension
    {
        public static void InvokeIfRequired(this Control control, Action<Control> action)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(action, control);
            }
            else
            {
                action(control);
            }
        }
    }
}
