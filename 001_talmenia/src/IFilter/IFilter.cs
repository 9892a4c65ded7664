using System;
using System.Runtime.InteropServices;

namespace IFilter
{
    /// <summary>
    /// Windows' IFilter interface, up to the last slot this project calls (GetValue and
    /// BindRegion follow GetText and are left out).
    /// </summary>
    [ComImport, Guid("89BCB740-6119-101A-BCB7-00DD010655AF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFilter
    {
        [PreserveSig]
        int Init(uint grfFlags, uint cAttributes, IntPtr aAttributes, out uint pFlags);

        [PreserveSig]
        int GetChunk(out STAT_CHUNK pStat);

        // The buffer is an IntPtr so that it holds UTF-16 under Mono too, where a char[] goes one
        // byte a char.
        [PreserveSig]
        int GetText(ref uint pcwcBuffer, IntPtr awcBuffer);
    }

    /// <summary>
    /// STAT_CHUNK, with its FULLPROPSPEC attribute (a GUID and a PROPSPEC) laid out inline.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct STAT_CHUNK
    {
        public uint idChunk;
        public int breakType;
        public int flags;
        public uint locale;
        public Guid guidPropSet;
        public uint ulKind;
        public IntPtr propidOrName;
        public uint idChunkSource;
        public uint cwcStartSource;
        public uint cwcLenSource;
    }
}
