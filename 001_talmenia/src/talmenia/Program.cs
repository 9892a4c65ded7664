/*
 * Starts the app: finds the executable's folder, publishes it through Pos1, creates a marker file
 * there, then runs the hidden talmenia1 form, whose load handler builds every path from that
 * folder.
 */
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
            string folder = System.Reflection.Assembly.GetExecutingAssembly().Location;

            StringBuilder sb = new StringBuilder(folder);

            // Strips the file name, so C:\app\talmenia.exe becomes C:\app\ with its trailing
            // backslash kept.
            folder = sb.Replace("talmenia.exe", "").ToString();

            Globals1.Pos1.Setexefolder(folder);


            // The marker is deleted by talmenia1_Load only after a job's output is written.
            using (StreamWriter sw = File.CreateText(Globals1.Pos1.getexefolder() + @"\talmeniarunning.txt"))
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
