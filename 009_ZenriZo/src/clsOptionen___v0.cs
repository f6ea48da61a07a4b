/*
 * Declares a hidden COM interface for the options object: bool-returning commands, read-write and
 * indexed properties, and read-only accessors for colRights, clsFarben, clsGrid, clsUms and two
 * bool flags. With no InterfaceType attribute, a ComImport interface is treated as dual, so
 * declaration order sets the vtable slots and must stay exactly as the COM side lays them out.
 */
namespace ZenriZo
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("9854FCF2-BA7C-4AC1-851E-2CE474E55DC6"), ComConversionLoss, TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface clsOptionen___v0
    {
        /// <summary>
        /// Only a setter exists, so NoLayoutCopy can be written but not read through this
        /// interface.
        /// </summary>
        [DispId(0x6803000A), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        void set_NoLayoutCopy([In, Out] ref bool p0);
        [DispId(0x68030009)]
        colRights MyRights { [DispId(0x68030009), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x6003000B), MethodImpl(MethodImplOptions.InternalCall)]
        bool zeigeOptionen([In, Out, MarshalAs(UnmanagedType.BStr)] ref string sTitel);
        [DispId(0x6003000C), MethodImpl(MethodImplOptions.InternalCall)]
        bool Load();
        [DispId(0x6003000D), MethodImpl(MethodImplOptions.InternalCall)]
        bool Save();
        /// <summary>
        /// Farben returns a clsFarben, whose Item yields a clsFarbTyp and then, through FarbeByRef,
        /// a clsFarbe.
        /// </summary>
        [DispId(0x68030008)]
        clsFarben Farben { [DispId(0x68030008), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x68030007)]
        clsGrid Grid { [DispId(0x68030007), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x68030006)]
        clsUms Ums { [DispId(0x68030006), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// AbrufSofortSend and SendIfOnline declare only getters, so they are read-only here.
        /// </summary>
        [DispId(0x68030005)]
        bool AbrufSofortSend { [DispId(0x68030005), MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Each getter precedes its setter; swapping them would shift their vtable slots and route
        /// calls to the wrong accessor.
        /// </summary>
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030004)]
        int get_Anzeige();
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030004)]
        void set_Anzeige([In, Out] ref int p0);
        [DispId(0x68030003), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        bool get_AuftragNeuAnzeige();
        [DispId(0x68030003), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        void set_AuftragNeuAnzeige([In, Out] ref bool p0);
        [DispId(0x68030002)]
        bool SendIfOnline { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030002)] get; }
        /// <summary>
        /// Toolbar and Treeview take Index by value and the new string by reference.
        /// </summary>
        [DispId(0x68030001), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        void set_Toolbar([In] int Index, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string p1);
        [DispId(0x68030001), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Toolbar([In] int Index);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000), SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Treeview([In] int Index);
        [SpecialName, DispId(0x68030000), MethodImpl(MethodImplOptions.InternalCall)]
        void set_Treeview([In] int Index, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string p1);
        [DispId(0x6003000E), MethodImpl(MethodImplOptions.InternalCall)]
        bool SetTreeview([In, Out, MarshalAs(UnmanagedType.BStr)] ref string SetTo, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Item);
        /// <summary>
        /// Tooltip is an ordinary property with both accessors, and its setter takes the value by
        /// value, unlike the ref setters above.
        /// </summary>
        [DispId(0x40030010)]
        bool Tooltip { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40030010)] get; [DispId(0x40030010), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
    }
}
