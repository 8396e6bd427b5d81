using System.Runtime.InteropServices;

namespace PRITAVIA
{
	/// <summary>
	/// The native GUID layout (16 bytes) that QueryInterface takes; Data4 is held in place, not
	/// behind a pointer.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct _GUID
	{
		public int Data1;
		public short Data2;
		public short Data3;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public byte[] Data4;
	}
}
