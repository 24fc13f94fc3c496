/*
 * Declares a COM shortcut interface whose path and working-directory strings are set before Save
 * writes the shortcut, with FullName readable only.
 */
namespace IWshRuntimeLibrary
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// TypeIdentifier marks an embedded interop type matched to the COM type by this Guid.
    /// </summary>
    [ComImport, TypeIdentifier, DefaultMember("FullName"), Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    public interface IWshShortcut
    {
        [DispId(2001), MethodImpl(MethodImplOptions.InternalCall)]
        void Save();

        /// <summary>
        /// Both accessors pass the string as a BSTR; In marks the setter value as sent to COM only.
        /// </summary>
        [DispId(1007)]
        string WorkingDirectory { [DispId(1007), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1007), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(1005)]
        string TargetPath { [DispId(1005), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1005), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Dispatch ID 0 is the COM default member, matching DefaultMember("FullName").
        /// </summary>
        [DispId(0)]
        string FullName { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }
}
