using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
namespace talmenia
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            string CLPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            StringBuilder myname = new StringBuilder(CLPath);
            // Removes every occurrence of the executable name, case-sensitively, leaving the
            // folder path with its trailing backslash.
            myname.Replace("melmevan.exe", "");
            CLPath = myname.ToString();
            Globals1.Pos1.Setchladdress(CLPath);
            string dllname = "";
            // The folder already ends in a backslash, so this path holds a doubled separator,
            // which Windows path handling accepts.
            string pdfname = Globals1.Pos1.getchladdress() + "\\pdf2.txt";
            if (File.Exists(pdfname))
            {
                string s = "";
                string newpdfname;
                using (StreamReader pdfinfo = new StreamReader(pdfname, System.Text.Encoding.Default))
                {
                    // An empty request file reads as an empty line.
                    s = pdfinfo.ReadLine() ?? "";
                    char[] delimiterChars = { '|' };
                    string[] words = s.Split(delimiterChars);
                    // Only the first '|' field is used as the library name; a line with no '|'
                    // yields the whole line.
                    dllname = words[0];
                    if (words.Length > 2)
                    {
                        if (words[2] != null)
                        {
                            newpdfname = "" + words[2] + "";
                        }
                        else
                        {
                            newpdfname = Globals1.Pos1.getchladdress() + "\\pdfsearch.txt";
                        }
                    }
                    else
                    {
                        newpdfname = Globals1.Pos1.getchladdress() + "\\pdfsearch.txt";
                    }
                    pdfinfo.Close();
                }
                // Loading happens here, before the two result files are written from values this
                // reader sets.
                IFilter.FilterReader EQW1 = new IFilter.FilterReader(dllname);

                string CLPath2 = Globals1.Pos1.getchladdress() + "\\dllname.txt";
                if (File.Exists(CLPath2))
                {
                    // Deleting first makes the append-mode writer below start from an empty file.
                    File.Delete(CLPath2);
                }
                using (StreamWriter outputFile = new StreamWriter(CLPath2, true))
                {
                    outputFile.WriteLine(Globals.Pos.getdllname());
                    outputFile.Close();
                }

                CLPath2 = Globals1.Pos1.getchladdress() + "\\dllpclass.txt";
                if (File.Exists(CLPath2))
                {
                    File.Delete(CLPath2);
                }
                using (StreamWriter outputFile = new StreamWriter(CLPath2, true))
                {
                    outputFile.WriteLine(Globals.Pos.getpclass());
                    outputFile.Close();
                }
                Globals.Pos.Setalldone(true);

                Environment.Exit(0);
            }
        }
    }
}
