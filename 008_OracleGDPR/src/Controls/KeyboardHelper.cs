/*
 * Declares a keyboard visibility state and managed copies of the Win32 INPUT record and its
 * keyboard, mouse and hardware variants, in the field order native input calls such as SendInput
 * expect.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace Oracle.GDPR.Controls
{
    public enum KeyboardState
    {
        Normal,
        Hidden
    }

    /// <summary>
    /// Type tells which member of the overlapping Data union is meaningful.
    /// </summary>
    internal struct INPUT
    {
        public uint Type;
        public MOUSEKEYBDHARDWAREINPUT Data;
    }

    /// <summary>
    /// All three members sit at offset 0, so they overlap like a C union and the struct is as large
    /// as its largest member.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct MOUSEKEYBDHARDWAREINPUT
    {
        [FieldOffset(0)]
        public HARDWAREINPUT Hardware;
        [FieldOffset(0)]
        public KEYBDINPUT Keyboard;
        [FieldOffset(0)]
        public MOUSEINPUT Mouse;
    }

    internal struct HARDWAREINPUT
    {
        public uint Msg;
        public ushort ParamL;
        public ushort ParamH;
    }

    internal struct KEYBDINPUT
    {
        public ushort Vk;
        public ushort Scan;
        public uint Flags;
        public uint Time;
        public IntPtr ExtraInfo;
    }

    internal struct MOUSEINPUT
    {
        public int X;
        public int Y;
        public uint MouseData;
        public uint Flags;
        public uint Time;
        public IntPtr ExtraInfo;
    }
}
