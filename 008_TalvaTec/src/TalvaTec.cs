/*
 * Declares .NET bindings to a COM type library so managed code can create and call its objects.
 * Each public interface names its implementing class through CoClass, and each class is an empty
 * ComImport shell whose InternalCall methods the runtime forwards to the live COM object by
 * DispId. Strings are marshaled as BSTRs, and paired get_/set_ methods sharing one DispId form a
 * single COM property. The enums name integer codes that cross the COM boundary, so their numbers
 * must match the server's.
 */
namespace TalvaTec
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The interface adds no members of its own; its CoClass attribute lets C# code write new
    /// clsAuftrag(), which creates a clsAuftragClass COM object and hands back this interface.
    /// </summary>
    [CoClass(typeof(clsAuftragClass)), Guid("92E0A208-2A8E-46DE-92B7-BA46F55931DA")]
    public interface clsAuftrag : _clsAuftrag
    {
    }

    [CoClass(typeof(clsBetragClass)), TypeLibType((short) 2), Guid("92993EA8-2A16-4C46-B518-9CDD88BCB759")]
    public interface clsBetrag : _clsBetrag
    {
    }

    [CoClass(typeof(clsErrorClass)), Guid("454ED94F-15F9-4257-ACE8-859B16F31BC2"), TypeLibType((short) 2)]
    public interface clsError : _clsError
    {
    }

    /// <summary>
    /// DefaultMember("Item") matches DispId(0) on clsKontenClass.Item, so late-bound callers can
    /// index the object without naming Item.
    /// </summary>
    [CoClass(typeof(clsKontenClass)), Guid("C15AEAAD-7010-49B5-B803-69B0E51EABD1"), DefaultMember("Item")]
    public interface clsKonten : _clsKonten
    {
    }

    [CoClass(typeof(clsOnlineClass)), Guid("41EE1644-0AC9-450F-9D7D-997515F01F11")]
    public interface clsOnline : _clsOnline
    {
    }

    [CoClass(typeof(clsResultClass)), DefaultMember("Item"), Guid("EF07C37D-CCB4-4E18-BDD5-5AC1538E2DD0")]
    public interface clsResult : _clsResult
    {
    }

    [CoClass(typeof(clsTextClass)), Guid("AA7AC33D-B7D1-441D-B21B-5D78FF67819A"), TypeLibType((short) 2)]
    public interface clsText : _clsText
    {
    }

    [Guid("08579B36-7511-41AD-8B21-3259815C1ADC"), CoClass(typeof(clsUmsAbrufClass))]
    public interface clsUmsAbruf : _clsUmsAbruf
    {
    }

    [CoClass(typeof(clsUmsatzClass)), Guid("5BF19FA2-B005-4E35-9EE8-C5D93E0F9903"), DefaultMember("Item")]
    public interface clsUmsatz : _clsUmsatz
    {
    }

    [CoClass(typeof(clsUserClass)), TypeLibType((short) 2), Guid("14BB806F-6174-46CF-B89E-CA54C9FBC918")]
    public interface clsUser : _clsUser
    {
    }

    [TypeLibType((short) 2), Guid("B1EC0A4A-AA23-402C-ABFB-D77C70382DBB"), CoClass(typeof(colTextClass)), DefaultMember("Item")]
    public interface colText : _colText
    {
    }

    /// <summary>
    /// The Guid here identifies the COM class that is instantiated. ClassInterfaceType.None stops
    /// the runtime from generating an extra class interface, so only the listed interfaces are
    /// exposed.
    /// </summary>
    [ComImport, Guid("4DF16ED8-A21A-471B-A28C-77204B226254"), ClassInterface(ClassInterfaceType.None)]
    public class clsAuftragClass : _clsAuftrag, clsAuftrag
    {
        /// <summary>
        /// The value goes in by ref with In and Out, so the COM side may write back into the
        /// caller's variable. The setter shares its DispId with get_KontoID below, which is what
        /// makes the two one property.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027072)]
        public virtual extern void set_KontoID([In, Out] ref int p0);

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027072)]
        public virtual extern int get_KontoID();

        /// <summary>
        /// The returned interface pointer is wrapped as a type from the other interop namespace,
        /// and ComAliasName keeps the type-library name it was declared with.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809345)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [return: ComAliasName("MibelixHbParser6.clsAuftragsDaten___v0")]
        public virtual extern MibelixHbParser6.clsAuftragsDaten___v0 Daten();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809346)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern clsResult Response();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809347)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern clsUmsAbruf Umsatz();

        /// <summary>
        /// The integer from COM is cast to eStatus without a range check, so a code outside the
        /// declared members still arrives as an unnamed enum value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809348)]
        public virtual extern eStatus Status();
    }

    [ComImport, TypeLibType((short) 2), ClassInterface(ClassInterfaceType.None), Guid("92993EA8-2A16-4C46-B518-9CDD88BCB759")]
    public class clsBetragClass : _clsBetrag, clsBetrag
    {
        /// <summary>
        /// All three properties here are BSTR strings, so the marshaler converts none of them to
        /// numbers. Any parsing is left to the caller, and each setter may also change the string
        /// passed in by ref.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027074)]
        public virtual extern void set_Wert([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027074)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Wert();

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027073)]
        public virtual extern void set_Währung([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027073)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Währung();

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027072)]
        public virtual extern void set_Datum([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027072)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Datum();
    }

    [ClassInterface(ClassInterfaceType.None), TypeLibType((short) 2), Guid("F82940F5-211F-459B-A49F-0F946C4E5A70"), ComImport]
    public class clsErrorClass : _clsError, clsError
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809345)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string Text();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809346)]
        public virtual extern MibelixErrCodes Code();

        /// <summary>
        /// A read-write flag stored on the COM object. Its effect is decided by the COM side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027072)]
        public virtual extern void set_RaiseError([In, Out] ref bool p0);

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027072)]
        public virtual extern bool get_RaiseError();
    }

    [ClassInterface(ClassInterfaceType.None), DefaultMember("Item"), ComImport, Guid("55FFB6BB-1B6B-484B-B0AB-589F10830704")]
    public class clsKontenClass : _clsKonten, clsKonten
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809344)]
        public virtual extern int Count();

        /// <summary>
        /// DispId(0) makes this the default member. ItemByKontoID below selects by key instead of
        /// by position.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern clsKontoDaten Item([In] int Index);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809345)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern clsKontoDaten ItemByKontoID([In] int id);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809346)]
        public virtual extern bool Read();
    }

    [Guid("5AD1D621-D74A-4594-AAE2-4E9F05DB1138"), ClassInterface(ClassInterfaceType.None), ComImport]
    public class clsOnlineClass : _clsOnline, clsOnline
    {
        /// <summary>
        /// KontoID is the same int key that clsAuftragClass.KontoID and
        /// clsKontenClass.ItemByKontoID use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809345)]
        public virtual extern bool AktualisiereKonto([In] int KontoID);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809346)]
        public virtual extern void Clear();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809347)]
        public virtual extern int Count();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809348)]
        public virtual extern bool Send();
    }

    [ClassInterface(ClassInterfaceType.None), ComImport, DefaultMember("Item"), Guid("A7FB62DB-F8A7-4DA8-BE99-EC2E0E18D6F9")]
    public class clsResultClass : _clsResult, clsResult
    {
        /// <summary>
        /// Item here is DispId(0), so with the DefaultMember attribute it is the indexer for
        /// late-bound callers. Count gives the number of entries it can reach.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809345)]
        public virtual extern int Count();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern clsMeldung Item([In] int Index);
    }

    [ComImport, TypeLibType((short) 2), Guid("B8416ED1-2983-4DF5-96F7-72D42E51670D"), ClassInterface(ClassInterfaceType.None)]
    public class clsTextClass : _clsText, clsText
    {
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027072)]
        public virtual extern void set_Text([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027072)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Text();
    }

    [Guid("10724F7F-84E2-48C8-9BEC-DE95431950E0"), ComImport, ClassInterface(ClassInterfaceType.None)]
    public class clsUmsAbrufClass : _clsUmsAbruf, clsUmsAbruf
    {
        /// <summary>
        /// Unlike clsUmsatzClass, Item here has a nonzero DispId and the class has no
        /// DefaultMember, so it can be called only by name.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809345)]
        public virtual extern int Count();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809346)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern clsUmsatzDaten Item([In] int Index);
    }

    [ClassInterface(ClassInterfaceType.None), DefaultMember("Item"), Guid("B0169269-3D64-4986-B123-CF9C6FD1CFE6"), ComImport]
    public class clsUmsatzClass : _clsUmsatz, clsUmsatz
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809344)]
        public virtual extern int Count();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern clsUmsatzDaten Item([In] int Index);

        /// <summary>
        /// Ungelesen is Optional and In/Out. A caller can omit it, but a caller that supplies a
        /// variable may find it changed by the COM side after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809345)]
        public virtual extern bool ReadLast([In] int KontoID, [In] int Number, [In, Out, Optional] ref bool Ungelesen);

        /// <summary>
        /// A caller that omits Number passes -1 to the COM method.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809346)]
        public virtual extern bool ReadUngebucht([In] int KontoID, [In] int Number = -1);
    }

    [ClassInterface(ClassInterfaceType.None), TypeLibType((short) 2), ComImport, Guid("879C5E65-182B-4EDB-AA31-73E1CFB9CB78")]
    public class clsUserClass : _clsUser, clsUser
    {
        /// <summary>
        /// Both arguments are In/Out, so the caller must pass variables, not literals. Whatever the
        /// COM object writes back replaces the caller's UserID and UserName, and the bool result
        /// reports the outcome.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809344)]
        public virtual extern bool Login([In, Out] ref int UserID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string UserName);

        [MethodImpl(MethodImplOptions.InternalCall), DispId(1610809345)]
        public virtual extern bool Logout();
    }

    [ClassInterface(ClassInterfaceType.None), ComImport, DefaultMember("Item"), Guid("B1EC0A4A-AA23-402C-ABFB-D77C70382DBB"), TypeLibType((short) 2)]
    public class colTextClass : _colText, colText
    {
        /// <summary>
        /// This default member takes Index by ref, so a C# caller needs a variable even just to
        /// read. get_ItemNet and set_ItemNet below take the index by value and can be called with a
        /// literal or an expression.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Item([In, Out] ref int Index);

        /// <summary>
        /// The setter shares DispId 0 with get_Item, forming one indexed property. The new string
        /// is the second by-ref argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0)]
        public virtual extern void set_Item([In, Out] ref int Index, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string p1);

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027073)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_ItemNet([In] int Index);

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(1745027073)]
        public virtual extern void set_ItemNet([In] int Index, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string p1);
    }

    /// <summary>
    /// The members are listed out of numeric order, but only the explicit numbers matter: they are
    /// the codes exchanged with COM, so reordering is harmless and renumbering is not.
    /// </summary>
    [Guid("2A199D25-1BAA-4F26-A417-17A06ECBD7C1")]
    public enum eErrorElement
    {
        mibelixErrElBetrag = 0,
        mibelixErrElEmpfBLZ = 3,
        mibelixErrElEmpfKonto = 2,
        mibelixErrElTextSchl = 4,
        mibelixErrElVWZ = 1,
        mibelixErrElWaehrung = 5
    }

    /// <summary>
    /// The values run from 0 through 6 with no gaps, one per member. A zero-initialized eStatus is
    /// mibelixStatEmpty.
    /// </summary>
    [Guid("16BED71F-6804-42F4-B80C-E8D3B9AD7484")]
    public enum eStatus
    {
        mibelixStatEmpty = 0,
        mibelixStatError = 4,
        mibelixStatReady = 1,
        mibelixStatSent = 3,
        mibelixStatSuccess = 6,
        mibelixStatUnsent = 2,
        mibelixStatWarning = 5
    }

    /// <summary>
    /// A field of this type that is never assigned holds 0, which reads as mibelixZahlUeberweisung.
    /// The other value, mibelixZahlLastschrift, therefore has to be set explicitly.
    /// </summary>
    [Guid("849F8BEC-7DC7-4830-97F1-0EF803BD687D")]
    public enum eZahlTyp
    {
        mibelixZahlLastschrift = 1,
        mibelixZahlUeberweisung = 0
    }
}
