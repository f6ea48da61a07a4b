/*
 * Registry entries that make the chart control an ActiveX control for COM hosts; regasm calls these
 * through the control's ComRegisterFunction and ComUnregisterFunction.
 */
using System;
using Microsoft.Win32;

namespace Mibelix.Syleno.Charts.Controls
{
    internal static class ComRegistration
    {
        /// <summary>
        /// Marks the class as a control and gives its OLE misc status (recompose on resize, can't
        /// link inside, inside out, activate when visible, set client site first).
        /// </summary>
        public static void RegisterControl(Type t)
        {
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + t.GUID.ToString("B")))
            {
                key.CreateSubKey("Control").Close();
                using (RegistryKey misc = key.CreateSubKey("MiscStatus"))
                {
                    misc.SetValue("", "131457");
                }
            }
        }

        public static void UnregisterControl(Type t)
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + t.GUID.ToString("B"), true))
            {
                if (null != key)
                {
                    key.DeleteSubKey("Control", false);
                    key.DeleteSubKey("MiscStatus", false);
                }
            }
        }
    }
}
