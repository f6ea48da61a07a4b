/*
 * Focus handling of the chart control inside an ActiveX host: the control validates when the focus
 * leaves it or any control inside it.
 */
using System;
using System.Windows.Forms;

namespace Mibelix.Syleno.Charts.Controls
{
    internal static class ActiveXControlHelpers
    {
        /// <summary>
        /// Hooks the handler to LostFocus of ctl and of every control inside it, also of those
        /// added later.
        /// </summary>
        public static void WireUpHandlers(Control ctl, EventHandler handler)
        {
            ctl.LostFocus += handler;
            ctl.ControlAdded += (s, e) => WireUpHandlers(e.Control, handler);
            foreach (Control child in ctl.Controls)
            {
                WireUpHandlers(child, handler);
            }
        }

        /// <summary>
        /// Once the focus has left the control entirely, the controls inside it are validated.
        /// </summary>
        public static void HandleFocus(UserControl f)
        {
            if (!f.ContainsFocus)
            {
                f.ValidateChildren();
            }
        }
    }
}
