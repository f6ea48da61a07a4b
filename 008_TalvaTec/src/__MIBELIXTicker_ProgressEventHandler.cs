/*
 * A delegate type for Progress handlers whose by-reference parameters mirror
 * __MIBELIXTicker.Progress, so a sink can forward its arguments unchanged.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace TalvaTec;

[ComVisible(false)]
public delegate void __MIBELIXTicker_ProgressEventHandler([In][Out] ref int Progr, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string Institut, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string Aktion, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string Text);
