/*
 * Declares the COM interface for a Windows Script Host shortcut, exposing only Description,
 * TargetPath and Save. ComImport and TypeIdentifier with the Guid tie it to the COM type. Each
 * DispId maps a member to its dispatch id, and BStr marshalling passes strings as COM BSTRs.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace IWshRuntimeLibrary
{
    [TypeIdentifier, ComImport, Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B"), DefaultMember("FullName")]
    public interface IWshShortcut
    {
        string Description
        {
            [DispId(1001)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1001)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }
        string TargetPath
        {
            [DispId(1005)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1005)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }
        [DispId(2001)]
        void Save();
    }
}
