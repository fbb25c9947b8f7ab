namespace IWshRuntimeLibrary
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM interop view of the Windows Script Host shell object (its IWshShell3 interface), with
    /// only the members the shortcut installer calls. The gap keeps CreateShortcut in its vtable
    /// slot, after the Environment, Run and Popup members that are not declared here.
    /// </summary>
    [Guid("41904400-BE18-11D3-A28B-00104BD35090"), TypeIdentifier, ComImport]
    public interface WshShell
    {
        [DispId(100)]
        IWshCollection SpecialFolders
        {
            [DispId(100), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        void _VtblGap1_3();
        /// <summary>
        /// Returns an IWshShortcut for a ".lnk" path; nothing is written until its Save.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1002)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateShortcut([In, MarshalAs(UnmanagedType.BStr)] string PathLink);
    }

    /// <summary>
    /// The shell's SpecialFolders collection; Item takes a folder name such as "AllUsersDesktop"
    /// and returns its path.
    /// </summary>
    [Guid("F935DC27-1CF0-11D0-ADB9-00C04FD58A0B"), TypeIdentifier, ComImport, DefaultMember("Item")]
    public interface IWshCollection
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Item([In, MarshalAs(UnmanagedType.Struct)] ref object Index);
    }
}
