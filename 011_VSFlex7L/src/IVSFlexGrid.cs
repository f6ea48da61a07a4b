/*
 * Declares the managed side of a native grid control's dual COM interface, so .NET code can drive
 * the native object through a runtime-callable wrapper. No member has a body: the runtime routes
 * each call to the native implementation, either through the interface's vtable or, when
 * late-bound, through IDispatch using the member's DispId. Parameterized row and column properties
 * appear as get_/set_ or let_ method pairs that share one DispId, because C# cannot declare named
 * indexed properties. Strings cross as BSTR, loosely typed arguments and results as VARIANT, and
 * pictures and fonts as stdole dispatch interfaces.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using stdole;

namespace VSFlex7L
{
	/// <summary>
	/// TypeLibType(4160) is 0x1040, which is FDispatchable plus FDual. With no InterfaceType
	/// attribute, the runtime treats the interface as dual and binds early calls by vtable slot.
	/// Members must therefore keep this exact order. Inserting, removing or reordering one shifts
	/// every later slot, and calls would then reach the wrong native method.
	/// </summary>
	[TypeLibType(4160)]
	[Guid("C0A63B83-4B21-11D3-BD95-D426EF2C7949")]
	[ComImport]
	public interface IVSFlexGrid
	{
		/// <summary>
		/// The negative DispId is a standard id reserved by OLE rather than one chosen by the
		/// control. TypeLibFunc(64) is FHidden, so object browsers hide the member but calls still
		/// work.
		/// </summary>
		[DispId(-552)]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void About();

		/// <summary>
		/// TypeLibFunc(1024) is FNonBrowsable. let_ marks a COM propput accessor with no matching
		/// getter here. Passing null sends a null interface pointer, and what the control does with
		/// that is decided on the native side.
		/// </summary>
		[DispId(49)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void let_CellPicture([In] [MarshalAs(UnmanagedType.Interface)] [ComAliasName("stdole.IPictureDisp")] IPictureDisp pVal);

		/// <summary>
		/// Carries no TypeLibFunc flag, so unlike the cell picture setter it stays browsable. The
		/// value crosses as an IPictureDisp pointer.
		/// </summary>
		[DispId(-522)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void let_MouseIcon([In] [MarshalAs(UnmanagedType.Interface)] [ComAliasName("stdole.IPictureDisp")] IPictureDisp pVal);

		/// <summary>
		/// Font values must implement IFontDisp, and a managed font object has to be converted to
		/// that interface before it is passed.
		/// </summary>
		[DispId(-512)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void let_Font([In] [MarshalAs(UnmanagedType.Interface)] [ComAliasName("stdole.IFontDisp")] IFontDisp pVal);

		/// <summary>
		/// The column index goes in and the width comes back as the return value. PreserveSig is
		/// absent, so a failing HRESULT from the control surfaces as a managed exception instead of
		/// a return code.
		/// </summary>
		[DispId(120)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		int get_ColWidth(int Col);

		/// <summary>
		/// Shares DispId 120 with the getter because both accessors belong to one COM property. The
		/// index comes first and the new value last as pVal, and that order holds for every indexed
		/// setter in the interface.
		/// </summary>
		[DispId(120)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_ColWidth(int Col, [In] int pVal);

		[DispId(121)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		int get_RowHeight(int Row);

		[DispId(121)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_RowHeight(int Row, [In] int pVal);

		/// <summary>
		/// A bool with no MarshalAs in a COM interface crosses as VARIANT_BOOL, where true is -1
		/// and false is 0. The marshaler converts between that form and managed bool.
		/// </summary>
		[DispId(122)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		bool get_MergeRow(int Row);

		[DispId(122)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_MergeRow(int Row, [In] bool pVal);

		[DispId(123)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		bool get_MergeCol(int Col);

		[DispId(123)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_MergeCol(int Col, [In] bool pVal);

		/// <summary>
		/// Only a setter is declared for DispId 124, so this property can be assigned through the
		/// interface but not read. The same holds for ColPosition under DispId 125.
		/// </summary>
		[DispId(124)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_RowPosition(int Row, [In] int p1);

		[DispId(125)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_ColPosition(int Col, [In] int p1);

		/// <summary>
		/// The VARIANT result is converted to a managed object. A BSTR becomes a string, numbers
		/// come back boxed, and an empty VARIANT becomes null, so callers must cast and check for
		/// null.
		/// </summary>
		[DispId(126)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.Struct)]
		object get_RowData(int Row);

		/// <summary>
		/// The managed runtime type of pVal decides the VARIANT type sent: for example, an int goes
		/// as VT_I4 and a string as VT_BSTR.
		/// </summary>
		[DispId(126)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_RowData(int Row, [In] [MarshalAs(UnmanagedType.Struct)] object pVal);

		[DispId(127)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.Struct)]
		object get_ColData(int Col);

		[DispId(127)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_ColData(int Col, [In] [MarshalAs(UnmanagedType.Struct)] object pVal);

		/// <summary>
		/// Row is an optional VARIANT. When a C# caller omits it, the compiler passes Type.Missing,
		/// which the marshaler sends as VT_ERROR with DISP_E_PARAMNOTFOUND, the COM signal for an
		/// omitted argument.
		/// </summary>
		[DispId(128)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AddItem([MarshalAs(UnmanagedType.BStr)] string Item, [MarshalAs(UnmanagedType.Struct)][Optional] object Row);

		[DispId(129)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void RemoveItem([MarshalAs(UnmanagedType.Struct)][Optional] object Row);

		/// <summary>
		/// Takes two indices in Row, Col order. The matching setter at DispId 130 appends the text
		/// as a third argument.
		/// </summary>
		[DispId(130)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_TextMatrix(int Row, int Col);

		[DispId(130)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_TextMatrix(int Row, int Col, [In] [MarshalAs(UnmanagedType.BStr)] string pVal);

		/// <summary>
		/// Both arguments are optional, so Clear() with none sends two missing-parameter VARIANTs
		/// and leaves the choice of defaults to the control.
		/// </summary>
		[DispId(131)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Clear([MarshalAs(UnmanagedType.Struct)][Optional] object Where, [MarshalAs(UnmanagedType.Struct)][Optional] object What);

		[DispId(132)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void EditCell();

		/// <summary>
		/// Only a getter is declared, so the numeric cell value is read-only through this interface
		/// and comes back as a double.
		/// </summary>
		[DispId(133)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		double get_ValueMatrix(int Row, int Col);

		[DispId(134)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		bool get_IsSubtotal(int Row);

		[DispId(134)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_IsSubtotal(int Row, [In] bool pVal);

		/// <summary>
		/// Only Function is required. The nine optional VARIANTs are positional, so setting a later
		/// one such as Caption needs a named argument or Type.Missing in each earlier slot.
		/// </summary>
		[DispId(135)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Subtotal(SubtotalSettings Function, [MarshalAs(UnmanagedType.Struct)][Optional] object GroupOn, [MarshalAs(UnmanagedType.Struct)][Optional] object TotalOn, [MarshalAs(UnmanagedType.Struct)][Optional] object Format, [MarshalAs(UnmanagedType.Struct)][Optional] object BackColor, [MarshalAs(UnmanagedType.Struct)][Optional] object ForeColor, [MarshalAs(UnmanagedType.Struct)][Optional] object FontBold, [MarshalAs(UnmanagedType.Struct)][Optional] object Caption, [MarshalAs(UnmanagedType.Struct)][Optional] object MatchFrom, [MarshalAs(UnmanagedType.Struct)][Optional] object TotalOnly);

		/// <summary>
		/// Uses a standard negative DispId and has no TypeLibFunc flag, unlike About.
		/// </summary>
		[DispId(-550)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Refresh();

		/// <summary>
		/// Level is a 16-bit short, so an int value must be cast explicitly before the call.
		/// </summary>
		[DispId(137)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Outline(short Level);

		/// <summary>
		/// Enums cross as their underlying integer, so a value outside AlignmentSettings still
		/// arrives here as a cast number and is not rejected.
		/// </summary>
		[DispId(138)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		AlignmentSettings get_FixedAlignment(int Col);

		[DispId(138)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_FixedAlignment(int Col, [In] AlignmentSettings pVal);

		[DispId(139)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		bool get_RowIsVisible(int Row);

		[DispId(140)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		bool get_ColIsVisible(int Col);

		[DispId(141)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		int get_RowPos(int Row);

		[DispId(142)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		int get_ColPos(int Col);

		[DispId(143)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		bool get_IsSelected(int Row);

		[DispId(143)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_IsSelected(int Row, [In] bool pVal);

		/// <summary>
		/// TypeLibFunc(64) hides this one-index text accessor. It takes a single Index rather than
		/// a Row and Col pair.
		/// </summary>
		[DispId(144)]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_TextArray(int Index);

		[DispId(144)]
		[TypeLibFunc(64)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_TextArray(int Index, [In] [MarshalAs(UnmanagedType.BStr)] string pVal);

		[DispId(145)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		CollapsedSettings get_IsCollapsed(int Row);

		[DispId(145)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_IsCollapsed(int Row, [In] CollapsedSettings pVal);

		/// <summary>
		/// Row and Col are plain required ints. RowSel and ColSel are optional VARIANTs that may be
		/// left as Type.Missing.
		/// </summary>
		[DispId(146)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Select(int Row, int Col, [MarshalAs(UnmanagedType.Struct)][Optional] object RowSel, [MarshalAs(UnmanagedType.Struct)][Optional] object ColSel);

		[DispId(147)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AutoSize(int Col1, [MarshalAs(UnmanagedType.Struct)][Optional] object Col2, [MarshalAs(UnmanagedType.Struct)][Optional] object Equal, [MarshalAs(UnmanagedType.Struct)][Optional] object ExtraSpace);

		/// <summary>
		/// Color is an OLE_COLOR carried as uint. Each border width is a 16-bit short, so int
		/// values must be cast before the call.
		/// </summary>
		[DispId(149)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void CellBorder([ComAliasName("stdole.OLE_COLOR")] uint Color, short Left, short Top, short Right, short Bottom, short Vertical, short Horizontal);

		[DispId(150)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void OLEDrag();

		/// <summary>
		/// FileName crosses as a BSTR and SaveWhat as an enum integer. FixedCells is an optional
		/// VARIANT. LoadGrid at DispId 152 takes the same three arguments in the same order.
		/// </summary>
		[DispId(151)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SaveGrid([MarshalAs(UnmanagedType.BStr)] string FileName, SaveLoadSettings SaveWhat, [MarshalAs(UnmanagedType.Struct)][Optional] object FixedCells);

		[DispId(152)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void LoadGrid([MarshalAs(UnmanagedType.BStr)] string FileName, SaveLoadSettings LoadWhat, [MarshalAs(UnmanagedType.Struct)][Optional] object FixedCells);

		[DispId(153)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Archive([MarshalAs(UnmanagedType.BStr)] string ArcFileName, [MarshalAs(UnmanagedType.BStr)] string FileName, ArchiveSettings Action);

		/// <summary>
		/// A read-only indexed property with three arguments. The archive name and info kind are
		/// required and Index is optional, and the result is a VARIANT converted to object.
		/// </summary>
		[DispId(154)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.Struct)]
		object get_ArchiveInfo([MarshalAs(UnmanagedType.BStr)] string ArcFileName, ArchiveInfoSettings InfoType, [MarshalAs(UnmanagedType.Struct)][Optional] object Index);

		[DispId(155)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		SortSettings get_ColSort(int Col);

		[DispId(155)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_ColSort(int Col, [In] SortSettings pVal);

		[DispId(156)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_ColFormat(int Col);

		[DispId(156)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_ColFormat(int Col, [In] [MarshalAs(UnmanagedType.BStr)] string pVal);

		[DispId(157)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		DataTypeSettings get_ColDataType(int Col);

		[DispId(157)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_ColDataType(int Col, [In] DataTypeSettings pVal);

		/// <summary>
		/// Setting chooses which cell property is read. Row1, Col1, Row2 and Col2 are optional
		/// range corners that the control fills in when they are missing.
		/// </summary>
		[DispId(158)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.Struct)]
		object get_Cell(CellPropertySettings Setting, [MarshalAs(UnmanagedType.Struct)][Optional] object Row1, [MarshalAs(UnmanagedType.Struct)][Optional] object Col1, [MarshalAs(UnmanagedType.Struct)][Optional] object Row2, [MarshalAs(UnmanagedType.Struct)][Optional] object Col2);

		/// <summary>
		/// let_Cell and set_Cell share DispId 158 as the by-value and by-reference put accessors.
		/// pVal follows all four optional corners, so C# callers either pass Type.Missing for
		/// skipped corners or name pVal explicitly.
		/// </summary>
		[DispId(158)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void let_Cell(CellPropertySettings Setting, [MarshalAs(UnmanagedType.Struct)][Optional] object Row1, [MarshalAs(UnmanagedType.Struct)][Optional] object Col1, [MarshalAs(UnmanagedType.Struct)][Optional] object Row2, [MarshalAs(UnmanagedType.Struct)][Optional] object Col2, [In] [MarshalAs(UnmanagedType.Struct)] object pVal);

		/// <summary>
		/// This is the propputref form of Cell. It takes the same argument layout as let_Cell, with
		/// the value last.
		/// </summary>
		[DispId(158)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_Cell(CellPropertySettings Setting, [MarshalAs(UnmanagedType.Struct)][Optional] object Row1, [MarshalAs(UnmanagedType.Struct)][Optional] object Col1, [MarshalAs(UnmanagedType.Struct)][Optional] object Row2, [MarshalAs(UnmanagedType.Struct)][Optional] object Col2, [In] [MarshalAs(UnmanagedType.Struct)] object pVal);

		[DispId(159)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		RowStatusSettings get_RowStatus(int Row);

		[DispId(159)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_RowStatus(int Row, [In] RowStatusSettings pVal);

		/// <summary>
		/// Item is the only required argument. Because this is a getter with arguments, the found
		/// row comes back as the int return value.
		/// </summary>
		[DispId(160)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		int get_FindRow([MarshalAs(UnmanagedType.Struct)] object Item, [MarshalAs(UnmanagedType.Struct)][Optional] object Row, [MarshalAs(UnmanagedType.Struct)][Optional] object Col, [MarshalAs(UnmanagedType.Struct)][Optional] object CaseSensitive, [MarshalAs(UnmanagedType.Struct)][Optional] object FullMatch);

		/// <summary>
		/// Index is optional here, unlike most indexed getters, which take a required int.
		/// </summary>
		[DispId(161)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_ComboItem([MarshalAs(UnmanagedType.Struct)][Optional] object Index);

		[DispId(162)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_ComboData([MarshalAs(UnmanagedType.Struct)][Optional] object Index);

		/// <summary>
		/// Every argument is an optional VARIANT. A managed array passed as VariantArray is
		/// marshaled as a SAFEARRAY.
		/// </summary>
		[DispId(163)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void BindToArray([MarshalAs(UnmanagedType.Struct)][Optional] object VariantArray, [MarshalAs(UnmanagedType.Struct)][Optional] object RowDim, [MarshalAs(UnmanagedType.Struct)][Optional] object ColDim, [MarshalAs(UnmanagedType.Struct)][Optional] object PageDim, [MarshalAs(UnmanagedType.Struct)][Optional] object CurrentPage);

		[DispId(164)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_ColEditMask(int Col);

		[DispId(164)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_ColEditMask(int Col, [In] [MarshalAs(UnmanagedType.BStr)] string pVal);

		[DispId(165)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_ColComboList(int Col);

		[DispId(165)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_ColComboList(int Col, [In] [MarshalAs(UnmanagedType.BStr)] string pVal);

		/// <summary>
		/// The outline level is a 16-bit short in both accessors, so callers must cast int values.
		/// </summary>
		[DispId(166)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		short get_RowOutlineLevel(int Row);

		[DispId(166)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_RowOutlineLevel(int Row, [In] short pVal);

		/// <summary>
		/// A read-only indexed property: Index goes in and a row number comes back.
		/// </summary>
		[DispId(168)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		int get_SelectedRow(int Index);

		[DispId(171)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		bool get_RowHidden(int Row);

		[DispId(171)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_RowHidden(int Row, [In] bool pVal);

		[DispId(172)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		bool get_ColHidden(int Col);

		[DispId(172)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_ColHidden(int Col, [In] bool pVal);

		/// <summary>
		/// The four ref ints are passed as pointers, so the native side can write into the caller's
		/// variables. C# requires them to be initialized before the call, and they should be read
		/// after it returns.
		/// </summary>
		[DispId(175)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetMergedRange(int Row, int Col, ref int R1, ref int C1, ref int R2, ref int C2);

		[DispId(177)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void let_CellButtonPicture([In] [MarshalAs(UnmanagedType.Interface)] [ComAliasName("stdole.IPictureDisp")] IPictureDisp pVal);

		/// <summary>
		/// Uses the same five optional VARIANT arguments in the same order as BindToArray under
		/// DispId 163.
		/// </summary>
		[DispId(179)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void LoadArray([MarshalAs(UnmanagedType.Struct)][Optional] object VariantArray, [MarshalAs(UnmanagedType.Struct)][Optional] object RowDim, [MarshalAs(UnmanagedType.Struct)][Optional] object ColDim, [MarshalAs(UnmanagedType.Struct)][Optional] object PageDim, [MarshalAs(UnmanagedType.Struct)][Optional] object CurrentPage);

		/// <summary>
		/// Like GetMergedRange, this returns its four corners through ref pointers rather than a
		/// return value.
		/// </summary>
		[DispId(181)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetSelection(ref int Row1, ref int Col1, ref int Row2, ref int Col2);

		/// <summary>
		/// Every argument is an optional [In] VARIANT, so PrintGrid() with none is a valid call.
		/// </summary>
		[DispId(183)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void PrintGrid([In] [MarshalAs(UnmanagedType.Struct)][Optional] object DocName, [In] [MarshalAs(UnmanagedType.Struct)][Optional] object ShowDialog, [In] [MarshalAs(UnmanagedType.Struct)][Optional] object Orientation, [In] [MarshalAs(UnmanagedType.Struct)][Optional] object MarginLR, [In] [MarshalAs(UnmanagedType.Struct)][Optional] object MarginTB);

		[DispId(184)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		int get_ColImageList(int Col);

		[DispId(184)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_ColImageList(int Col, [In] int pVal);

		[DispId(185)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_ColKey(int Col);

		[DispId(185)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_ColKey(int Col, [In] [MarshalAs(UnmanagedType.BStr)] string pVal);

		/// <summary>
		/// Looks a column up by a BSTR key. It is read-only and pairs with the ColKey accessors at
		/// DispId 185.
		/// </summary>
		[DispId(186)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		int get_ColIndex([MarshalAs(UnmanagedType.BStr)] string Key);

		/// <summary>
		/// A plain method rather than a property accessor, so it carries no SpecialName. Both
		/// inputs are marked [In].
		/// </summary>
		[DispId(194)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int GetNodeRow([In] int Row, [In] NodeTypeSettings Which);

		/// <summary>
		/// rs crosses as an IDispatch pointer, so a managed object passed here is exposed to the
		/// control through a COM-callable wrapper. The combo list comes back as a BSTR.
		/// </summary>
		[DispId(195)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string BuildComboList([MarshalAs(UnmanagedType.IDispatch)] object rs, [MarshalAs(UnmanagedType.BStr)] string FieldList, [MarshalAs(UnmanagedType.Struct)][Optional] object KeyField, [MarshalAs(UnmanagedType.Struct)][Optional] object BackColor);

		[DispId(196)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void let_NodeOpenPicture([In] [MarshalAs(UnmanagedType.Interface)] [ComAliasName("stdole.IPictureDisp")] IPictureDisp pVal);

		[DispId(197)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void let_NodeClosedPicture([In] [MarshalAs(UnmanagedType.Interface)] [ComAliasName("stdole.IPictureDisp")] IPictureDisp pVal);

		/// <summary>
		/// Takes two required ints and returns nothing.
		/// </summary>
		[DispId(198)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ShowCell(int Row, int Col);

		[DispId(201)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void let_WallPaper([In] [MarshalAs(UnmanagedType.Interface)] [ComAliasName("stdole.IPictureDisp")] IPictureDisp pVal);

		/// <summary>
		/// Reuses SubtotalSettings to pick the aggregate. All four range corners are required ints,
		/// and the result is returned as a double.
		/// </summary>
		[DispId(203)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		double get_Aggregate(SubtotalSettings Aggregate, int Row1, int Col1, int Row2, int Col2);

		/// <summary>
		/// Takes a row and returns an int result.
		/// </summary>
		[DispId(204)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int DragRow(int Row);

		[DispId(207)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		int get_ColIndent(int Col);

		[DispId(207)]
		[TypeLibFunc(1024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_ColIndent(int Col, [In] int pVal);

		/// <summary>
		/// Has the same argument shape as LoadGrid, but the first BSTR is a URL rather than a file
		/// name.
		/// </summary>
		[DispId(210)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void LoadGridURL([MarshalAs(UnmanagedType.BStr)] string URL, SaveLoadSettings LoadWhat, [MarshalAs(UnmanagedType.Struct)][Optional] object FixedCells);

		/// <summary>
		/// Cancel crosses as VARIANT_BOOL, like other bool arguments in this interface.
		/// </summary>
		[DispId(211)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void FinishEditing([In] bool Cancel);
	}
}
