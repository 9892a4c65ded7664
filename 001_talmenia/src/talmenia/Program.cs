using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Globals1;


namespace talmenia
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            string v = System.Reflection.Assembly.GetExecutingAssembly().Location;

            StringBuilder sb = new StringBuilder(v);

            // Stripping the file name leaves the folder path with its trailing backslash.
            v = sb.Replace("talmenia.exe", "").ToString();

            Globals1.Pos1.Setchladdress(v);


            // This marker exists while the helper runs; the form deletes it after writing its
            // output.
            using (StreamWriter sw = File.CreateText(Globals1.Pos1.getchladdress() + @"\talmeniarunning.txt"))
            {
                sw.Write(" ");

                sw.Close();
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new talmenia1());
    }

    }
}
