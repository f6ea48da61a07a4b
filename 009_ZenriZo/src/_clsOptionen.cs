/*
 * Declares the dual COM interface of an options object. It covers display flags, indexed toolbar
 * and tree-view entries, Load and Save, a dialog call and a read-only rights collection. Each
 * getter and setter that share a DispId form one read-write property, and every setter receives
 * the new value by reference.
 */
namespace ZenriZo
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, ComConversionLoss, TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("8D163D09-27F4-4568-9088-58D9EE1B6B8B")]
    public interface _clsOptionen
    {
        /// <summary>
        /// The get_Anzeige and set_Anzeige accessors share DispId 0x68020004 and so form one
        /// property; p0 in the setter is the value being assigned.
        /// </summary>
        [DispId(0x68020004), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        int get_Anzeige();
        [DispId(0x68020004), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        void set_Anzeige([In, Out] ref int p0);
        [SpecialName, DispId(0x68020003), MethodImpl(MethodImplOptions.InternalCall)]
        bool get_AuftragNeuAnzeige();
        [DispId(0x68020003), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        void set_AuftragNeuAnzeige([In, Out] ref bool p0);
        [DispId(0x6002000c), MethodImpl(MethodImplOptions.InternalCall)]
        bool Load();
        [DispId(0x6002000d), MethodImpl(MethodImplOptions.InternalCall)]
        bool Save();
        /// <summary>
        /// Both strings go by reference in both directions, so the COM side may rewrite them. The
        /// call returns a success flag.
        /// </summary>
        [DispId(0x6002000e), MethodImpl(MethodImplOptions.InternalCall)]
        bool SetTreeview([Out, MarshalAs(UnmanagedType.BStr), In] ref string SetTo, [MarshalAs(UnmanagedType.BStr), In, Out] ref string Item);
        /// <summary>
        /// Toolbar and Treeview are indexed properties: Index selects the entry, and on set, p1
        /// carries the new value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x68020001), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        string get_Toolbar([In] int Index);
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0x68020001)]
        void set_Toolbar([In] int Index, [MarshalAs(UnmanagedType.BStr), In, Out] ref string p1);
        [return: MarshalAs(UnmanagedType.BStr)]
        [SpecialName, DispId(0x68020000), MethodImpl(MethodImplOptions.InternalCall)]
        string get_Treeview([In] int Index);
        [SpecialName, DispId(0x68020000), MethodImpl(MethodImplOptions.InternalCall)]
        void set_Treeview([In] int Index, [In, MarshalAs(UnmanagedType.BStr), Out] ref string p1);
        /// <summary>
        /// sTitel is passed by reference and may be changed by the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000b)]
        bool zeigeOptionen([MarshalAs(UnmanagedType.BStr), In, Out] ref string sTitel);
        /// <summary>
        /// Read-only, because only a getter returning the colRights interface is declared.
        /// </summary>
        [DispId(0x68020009)]
        colRights MyRights { [DispId(0x68020009), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
