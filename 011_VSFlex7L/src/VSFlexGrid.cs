// The grid's coclass interface and the enums of its type library that IVSFlexGrid names (no constants are used).
using System.Runtime.InteropServices;

namespace VSFlex7L
{
	[ComImport, Guid("C0A63B83-4B21-11D3-BD95-D426EF2C7949")]
	public interface VSFlexGrid : IVSFlexGrid { }

	public enum SubtotalSettings { }
	public enum AlignmentSettings { }
	public enum CollapsedSettings { }
	public enum SaveLoadSettings { }
	public enum ArchiveSettings { }
	public enum ArchiveInfoSettings { }
	public enum SortSettings { }
	public enum DataTypeSettings { }
	public enum CellPropertySettings { }
	public enum RowStatusSettings { }
	public enum NodeTypeSettings { }
}
