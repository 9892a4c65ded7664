namespace Globals1
{
    public class Pos1
    {
        /// <summary>
        /// Static, so every caller shares one folder path; it stays null until Setchladdress is
        /// called.
        /// </summary>
        private static string chladdress;
        private static string gdiaddress;
        public static string getchladdress()
        {
            return chladdress;
        }

        public static void Setchladdress(string value)
        {
            chladdress = value;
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
