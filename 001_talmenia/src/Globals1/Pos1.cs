namespace Globals1 
{
    /// <summary>
    /// Process-wide static paths; getchladdress returns null until Main sets it.
    /// </summary>
    public class Pos1
    {
        private static string chladdress;

        public static string getchladdress()
        {
            return chladdress;
        }

        public static void Setchladdress(string value)
        {
            chladdress = value; 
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
