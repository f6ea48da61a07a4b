/*
 * Declares managed wrappers for three COM classes so .NET code can create and call them through
 * COM: a single right, an object with indexed column, print-column and colour lookups, and a
 * collection of rights. Each class carries its COM class Guid and implements its coclass and
 * dispatch interfaces. Every method is an extern with no managed body, so each call is handed by
 * the runtime to the COM object. Indexed properties appear as get_/set_ method pairs that share
 * one DispId.
 */
namespace ZenriZo {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ClassInterfaceType.None means no class interface is generated, so callers reach these
    /// members through the implemented interfaces.
    /// </summary>
    [ComImport()]
    [Guid("3A8A1DE2-2FE9-4A9F-AAF5-FEB165E70CA5")]
    [ClassInterface(ClassInterfaceType.None)]
    public class clsRightClass : clsRight, _clsRight {
        
        /// <summary>
        /// Read half of an indexed property whose index is a right from mibelixEnRights.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(0x68030003)]
        public virtual extern bool get_HasRight([In] ZenriZo.mibelixEnRights Index);

        /// <summary>
        /// Shares the getter's DispId, so COM treats both as one property; the new value arrives by
        /// ref as p1.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(0x68030003)]
        public virtual extern void set_HasRight([In] ZenriZo.mibelixEnRights Index, [In] [Out] ref bool p1);
    }
}
namespace ZenriZo {
    using ADODB;
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Wraps the COM class behind clsUms; its members are dispatched by DispId.
    /// </summary>
    [ComImport()]
    [Guid("7307B74A-E703-453C-A93D-F95CD4A8839E")]
    [ClassInterface(ClassInterfaceType.None)]
    public class clsUmsClass : clsUms, _clsUms {
        
        /// <summary>
        /// Getter and setter share a DispId, forming one indexed boolean property keyed by an int.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(0x68030004)]
        public virtual extern bool get_DruckSpalte([In] int Index);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(0x68030004)]
        public virtual extern void set_DruckSpalte([In] int Index, [In] [Out] ref bool p1);
        
        /// <summary>
        /// Flag is passed by ref, so the COM side can write a value back into the caller's
        /// variable.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(0x68030001)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ZenriZo.clsFarbe get_FarbeByFlag([In] [Out] ref int Flag);

        /// <summary>
        /// Integer indexed property; the setter below uses the same DispId.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(0x68030000)]
        public virtual extern int get_Spalte([In] int Index);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(0x68030000)]
        public virtual extern void set_Spalte([In] int Index, [In] [Out] ref int p1);

        /// <summary>
        /// The connection is passed by ref as a COM interface pointer; the result is a bool.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(0x60030007)]
        public virtual extern bool LeseFarben([In] [Out] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection dB);
    }
    
    /// <summary>
    /// DefaultMember and DispId 0 on ItemByID make lookup by KontoID the default member for COM
    /// callers.
    /// </summary>
    [ComImport()]
    [Guid("FD39FA47-8039-4167-AE4B-42C186BAF52F")]
    [TypeLibType(((short)(2)))]
    [DefaultMember("ItemByID")]
    [ClassInterface(ClassInterfaceType.None)]
    public class colRightsClass : colRights, _colRights {
        
        /// <summary>
        /// Adds an existing right object; Item is passed by ref as an interface pointer.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(0x60030000)]
        public virtual extern void Add([In] [Out] [MarshalAs(UnmanagedType.Interface)] ref ZenriZo.clsRight Item);

        /// <summary>
        /// Creates and returns a right for a right value, a KontoID and a boolean value.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(0x60030001)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ZenriZo.clsRight AddItem([In] ZenriZo.mibelixEnRights recht, [In] int KontoID, [In] bool Value);

        /// <summary>
        /// Like AddItem, but the account is given by the BLZ, Konto and UnterKto strings, each
        /// passed by ref as a BSTR.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(0x60030002)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ZenriZo.clsRight AddItemByKonto([In] ZenriZo.mibelixEnRights recht, [In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string BLZ, [In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string Konto, [In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string UnterKto, [In] bool Value);
        
        /// <summary>
        /// Count is a method here, not a property.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(0x60030003)]
        public virtual extern int Count();
        
        /// <summary>
        /// Looks up by position, unlike ItemByID, which looks up by KontoID.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(0x60030004)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ZenriZo.clsRight Item([In] int Index);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(0x00000000)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ZenriZo.clsRight ItemByID([In] int KontoID);

        /// <summary>
        /// The rights string is passed by ref as a BSTR; the bool result is the COM method's return
        /// value.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(0x60030007)]
        public virtual extern bool ParseRightString([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string sRights);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(0x60030008)]
        public virtual extern bool HasRight([In] ZenriZo.mibelixEnRights recht, [In] int KontoID);

        /// <summary>
        /// Returns a BSTR that is marshalled to a managed string.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(0x60030009)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string MakeRightString();

        /// <summary>
        /// bAlways is marked Optional, so COM callers may leave it out.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(0x6003000a)]
        public virtual extern bool SetKontoID([In] int KontoID, [In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string BLZ, [In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string Konto, [In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string UnterKto, [In] [Optional] bool bAlways);
    }
}
