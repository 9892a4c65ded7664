
namespace Globals
{
    public class Pos
    {
        /// <summary>
        /// Set by the filter loader when it finds a filter: its InprocServer32 DLL and its class.
        /// Both stay null when no filter serves the document.
        /// </summary>
        private static string dllname;
        private static string pclass;
        private static bool alldone;
        public static string getdllname()
        {
            return dllname;
        }

        public static void Setdllname(string value)
        {
            dllname = value;
        }
        public static string getpclass()
        {
            return pclass;
        }

        public static void Setpclass(string value)
        {
            pclass = value;
        }

        public static void Setalldone(bool value)
        {
            alldone = value;
        }
    }
}
