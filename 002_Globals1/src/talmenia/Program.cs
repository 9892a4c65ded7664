/*
 * Reads a one-line request file named pdf2.txt beside the executable, opens a filter reader on the
 * document it names, then writes two one-line result files and exits with code 0. The executable's
 * folder is stored first in the shared static field of Globals1.Pos1, since every later path is
 * built from it. When pdf2.txt is absent, Main returns without doing anything.
 */
using System;
using System.IO;
using System.Text;
namespace talmenia
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            string folder = System.Reflection.Assembly.GetExecutingAssembly().Location;
            StringBuilder sb = new StringBuilder(folder);
            // Strips the executable's file name so only its folder with a trailing backslash
            // remains; for example C:\app\melmevan.exe becomes C:\app\. Under any other file name
            // the path is left unchanged.
            sb.Replace("melmevan.exe", "");
            folder = sb.ToString();
            Globals1.Pos1.Setexefolder(folder);
            string documentPath = "";
            string jobFile = Globals1.Pos1.getexefolder() + "\\pdf2.txt";
            if (File.Exists(jobFile))
            {
                string jobLine = "";
                string outputPath;
                using (StreamReader jobReader = new StreamReader(jobFile, System.Text.Encoding.Default))
                {
                    // An empty request file reads as an empty line.
                    jobLine = jobReader.ReadLine() ?? "";
                    char[] delimiterChars = { '|' };
                    string[] words = jobLine.Split(delimiterChars);
                    // The first '|' field is the document; a line with no '|' yields the whole line.
                    documentPath = words[0];
                    // A third '|' field gives the output path; with two or fewer fields,
                    // pdfsearch.txt in the executable's folder is used.
                    if (words.Length > 2)
                    {
                        if (words[2] != null)
                        {
                            outputPath = words[2];
                        }
                        else
                        {
                            outputPath = Globals1.Pos1.getexefolder() + "\\pdfsearch.txt";
                        }
                    }
                    else
                    {
                        outputPath = Globals1.Pos1.getexefolder() + "\\pdfsearch.txt";
                    }
                    jobReader.Close();
                }
                // The reader is created before either result file is written, so the Globals.Pos
                // values read below are taken after its construction.
                IFilter.FilterReader reader = new IFilter.FilterReader(documentPath);

                string resultFile = Globals1.Pos1.getexefolder() + "\\dllname.txt";
                // Deleting the file first and then opening it in append mode leaves exactly one
                // line per run.
                if (File.Exists(resultFile))
                {
                    File.Delete(resultFile);
                }
                using (StreamWriter outputFile = new StreamWriter(resultFile, true))
                {
                    outputFile.WriteLine(Globals.Pos.getdllname());
                    outputFile.Close();
                }

                resultFile = Globals1.Pos1.getexefolder() + "\\dllpclass.txt";
                if (File.Exists(resultFile))
                {
                    File.Delete(resultFile);
                }
                using (StreamWriter outputFile = new StreamWriter(resultFile, true))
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
