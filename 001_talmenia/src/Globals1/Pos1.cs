/*
 * Holds two process-wide strings, each behind a static get/set pair, so any class can read what
 * another stored; values are kept as passed, with no checks or locking.
 */
namespace Globals1 
{
    /// <summary>
    /// Process-wide static paths; getexefolder returns null until Main sets it.
    /// </summary>
    public class Pos1
    {
        private static string exefolder;

        public static string getexefolder()
        {
            return exefolder;
        }

        public static void Setexefolder(string value)
        {
            exefolder = value; 
        }

        private  static string gdiaddress;

        public static string getgdiaddress()
        {
            return gdiaddress;
        }

        public static void Setgdiaddress(string value)
        {
            gdiaddress = value;
        }
 
    }




}
