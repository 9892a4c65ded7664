using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Win32;

namespace IFilter
{
    /// <summary>
    /// Finds and starts the filter that Windows registers for a file's extension.
    /// </summary>
    public static class FilterLoader
    {
        private const string IFilterIID = "{89BCB740-6119-101A-BCB7-00DD010655AF}";

        /// <summary>
        /// Returns the filter, loaded with the file and initialised, or null when no filter serves
        /// the file or it can't be created or loaded.
        /// </summary>
        public static IFilter LoadIFilter(string path)
        {
            string ext = Path.GetExtension(path);
            if (ext == "")
                return null;
            string handler = ReadDefault(ext + @"\PersistentHandler");
            if (handler == null)
            {
                // The extension names a ProgID, whose class names the handler.
                string progid = ReadDefault(ext);
                string clsid = progid == null ? null : ReadDefault(progid + @"\CLSID");
                handler = clsid == null ? null : ReadDefault(@"CLSID\" + clsid + @"\PersistentHandler");
            }
            string filterclass = handler == null ? null
                : ReadDefault(@"CLSID\" + handler + @"\PersistentAddinsRegistered\" + IFilterIID);
            if (filterclass == null)
                return null;
            Globals.Pos.Setdllname(ReadDefault(@"CLSID\" + filterclass + @"\InprocServer32"));
            Globals.Pos.Setpclass(filterclass);

            IFilter filter = null;
            try
            {
                filter = (IFilter)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(filterclass)));
                ((IPersistFile)filter).Load(path, 0);
                uint flags;
                Marshal.ThrowExceptionForHR(filter.Init(0, 0, IntPtr.Zero, out flags));
                return filter;
            }
            catch (Exception)
            {
                if (filter != null)
                    Marshal.ReleaseComObject(filter);
                return null;
            }
        }

        private static string ReadDefault(string key)
        {
            using (RegistryKey k = Registry.ClassesRoot.OpenSubKey(key))
            {
                return k == null ? null : k.GetValue("") as string;
            }
        }
    }
}
