using System;
using System.IO;
using System.Runtime.InteropServices;

namespace IFilter
{
    /// <summary>
    /// Reads a document's text through its IFilter. A document that no filter serves, or whose
    /// filter can't be created or loaded, reads as empty text.
    /// </summary>
    public class FilterReader : TextReader
    {
        private const int CHUNK_TEXT = 1;
        private IFilter filter;
        private bool inText;

        public FilterReader(string path)
        {
            filter = FilterLoader.LoadIFilter(path);
        }

        public override int Read(char[] buffer, int index, int count)
        {
            while (filter != null)
            {
                if (!inText)
                {
                    // Steps to the next text chunk; any failure, END_OF_CHUNKS among them, ends
                    // the text.
                    STAT_CHUNK chunk;
                    if (filter.GetChunk(out chunk) != 0)
                        break;
                    inText = (chunk.flags & CHUNK_TEXT) != 0;
                    continue;
                }
                uint size = (uint)count;
                GCHandle pin = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                int hr;
                try
                {
                    hr = filter.GetText(ref size, Marshal.UnsafeAddrOfPinnedArrayElement(buffer, index));
                }
                finally
                {
                    pin.Free();
                }
                // NO_MORE_TEXT, or nothing given, ends this chunk.
                if (hr < 0 || size == 0)
                {
                    inText = false;
                    continue;
                }
                return (int)size;
            }
            return 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (filter != null)
            {
                Marshal.ReleaseComObject(filter);
                filter = null;
            }
            base.Dispose(disposing);
        }
    }
}
