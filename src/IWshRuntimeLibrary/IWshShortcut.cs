namespace IWshRuntimeLibrary
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM interop view of the Windows Script Host shortcut object; the GUID and DispIds must match
    /// the COM type library exactly, or late-bound calls reach the wrong member. The gaps keep each
    /// declared member in its vtable slot, after the members that are not declared here.
    /// </summary>
    [Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B"), TypeIdentifier, ComImport, DefaultMember("FullName")]
    public interface IWshShortcut
    {
        /// <summary>
        /// DispId 0 is the default member, so the object's default value is the shortcut file's
        /// full path.
        /// </summary>
        [DispId(0)]
        string FullName
        {
            [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        void _VtblGap1_2();
        [DispId(1001)]
        string Description
        {
            [DispId(1001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: MarshalAs(UnmanagedType.BStr), In]
            set;
        }
        void _VtblGap2_5();
        /// <summary>
        /// Only the members declared here can be called; reordering or renumbering DispIds breaks
        /// dispatch.
        /// </summary>
        [DispId(1005)]
        string TargetPath
        {
            [DispId(1005), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1005), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: MarshalAs(UnmanagedType.BStr), In]
            set;
        }
        void _VtblGap3_5();
        /// <summary>
        /// Writes the shortcut to disk; setting properties alone does not persist anything.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7d1)]
        void Save();
    }
}
