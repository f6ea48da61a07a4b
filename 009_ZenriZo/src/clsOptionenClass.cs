/*
 * Wraps a creatable COM options class. zeigeOptionen, Load and Save return bools, Anzeige and
 * AuftragNeuAnzeige are read-write properties, Toolbar and Treeview are string properties indexed
 * by an int, and MyRights exposes a colRights. Each DispId equals that of the same-named member in
 * clsOptionen___v0.
 */
namespace ZenriZo
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("0ED0B11A-8B8E-40EF-BF46-26F5DA79B357"), ClassInterface(ClassInterfaceType.None), ComConversionLoss, TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class clsOptionenClass : _clsOptionen, clsOptionen
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000B)]
        public virtual extern bool zeigeOptionen([In, Out, MarshalAs(UnmanagedType.BStr)] ref string sTitel);
        [DispId(0x6003000C), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Load();
        [DispId(0x6003000D), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Save();
        /// <summary>
        /// get_Anzeige and set_Anzeige share DispId 0x68030004, so COM treats them as one property;
        /// the setter receives the new value by reference.
        /// </summary>
        [DispId(0x68030004), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int get_Anzeige();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030004), SpecialName]
        public virtual extern void set_Anzeige([In, Out] ref int p0);
        [DispId(0x68030003), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool get_AuftragNeuAnzeige();
        [DispId(0x68030003), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_AuftragNeuAnzeige([In, Out] ref bool p0);
        /// <summary>
        /// Index is passed by value on each get or set, and the pair shares DispId 0x68030001,
        /// which forms one indexed property.
        /// </summary>
        [DispId(0x68030001), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_Toolbar([In] int Index, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string p1);
        [DispId(0x68030001), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Toolbar([In] int Index);
        [return: MarshalAs(UnmanagedType.BStr)]
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)]
        public virtual extern string get_Treeview([In] int Index);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000), SpecialName]
        public virtual extern void set_Treeview([In] int Index, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string p1);
        /// <summary>
        /// SetTreeview is a method separate from the Treeview property setter, and both of its
        /// string arguments are in/out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000E)]
        public virtual extern bool SetTreeview([In, Out, MarshalAs(UnmanagedType.BStr)] ref string SetTo, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Item);
        /// <summary>
        /// Only a getter is declared, so MyRights is read-only from managed code.
        /// </summary>
        [DispId(0x68030009)]
        public virtual extern colRights MyRights { [DispId(0x68030009), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
