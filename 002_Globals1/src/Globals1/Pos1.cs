namespace Globals1
{
    public class Pos1
    {
        /// <summary>
        /// Static, so every caller shares one folder path; it stays null until Setexefolder is
        /// called.
        /// </summary>
        private static string exefolder;
        private static string gdiaddress;
        public static string getexefolder()
        {
            return exefolder;
        }

        public static void Setexefolder(string value)
        {
            exefolder = value;
        }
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
