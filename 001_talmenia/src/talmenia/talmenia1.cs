/*
 * Runs one text-extraction job and exits. On load, the borderless, minimized form reads a
 * pipe-delimited line from pdf2.txt in the executable's folder, pulls the named document's text
 * through IFilter.FilterReader, and appends one record to an output file. It then deletes the
 * marker file made by Main and ends the process. Main must set the folder in Pos1 first.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using Globals1;

namespace talmenia
{
    public class talmenia1 : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Its click handler ends the process; the load handler also calls it directly.
        /// </summary>
        private System.Windows.Forms.Button button1;

        public talmenia1()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(28, 23);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // talmenia1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(75, 37);
            this.ControlBox = false;
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "talmenia1";
            this.ShowInTaskbar = false;
            this.Text = "talmenia1";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.talmenia1_Load);
            this.ResumeLayout(false);
            this.ShowIcon = false;
        }
        #endregion

        private void talmenia1_Load(object sender, System.EventArgs e)
        {
            
            string documentPath = "";
            string jobFile = Globals1.Pos1.getexefolder() + @"\pdf2.txt";
            
            if (System.IO.File.Exists(jobFile))
            {

                string outputPath = "";


                using (System.IO.StreamReader jobReader = new System.IO.StreamReader(jobFile, System.Text.Encoding.Default))
                {
                    // Only the first line of the job file is used; field 0 is the document path. An empty
                    // job file reads as an empty path.
                    string jobLine = jobReader.ReadLine() ?? "";
                    // Split always returns at least one element, so fields[0] exists even for an
                    // empty line.
                    string[] fields =
                    jobLine.Split(new Char[] { '|' });

                    documentPath = fields[0];
                    // For example, "a.pdf|x|C:\out.txt" sends output to C:\out.txt, while "a.pdf"
                    // alone falls back to pdfinfox.txt.
                    if ((fields.Length > 2) && (  fields[1] != null) )
                    {
                        outputPath = fields[2];
                    }
                    else
                    {
                         outputPath = Globals1.Pos1.getexefolder() + @"\pdfinfox.txt";
                    }
                    jobReader.Close();
                }
            

                string text = "";
                string record = "";


                using (TextReader reader = new IFilter.FilterReader(documentPath))
                {
                    text = reader.ReadToEnd();
                    // An empty read becomes a placeholder, so every record carries some text.
                    if ((text == "")|| (text== null))
                     text = "Unable to Read File";
                    // For example, a.pdf containing "hi" gives "a.pdf||hi~~~~~!"; the closing
                    // marker ends a record even when the text has newlines.
                    record = documentPath + "||" +
                        text + "~~~~~!";

                }
                 
         {
                    // Opened in append mode, so records from successive runs pile up in the same
                    // file.
                    using (System.IO.StreamWriter output = new System.IO.StreamWriter(outputPath, true))
                    {
                        output.WriteLine(record);
                        output.Close();
                    }

                    // Reached only when a job file existed; with no job the marker stays behind.
                    string markerFile = Globals1.Pos1.getexefolder() + @"\talmeniarunning.txt";
                    if (System.IO.File.Exists(markerFile))
                        System.IO.File.Delete(markerFile);
                }
            }
            // Runs whether or not a job was found, so the form never stays open after loading.
            button1_Click(null, null);
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            Environment.Exit(0);
        }


        } 

}
