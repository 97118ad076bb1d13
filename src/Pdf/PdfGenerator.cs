using System;
using System.IO;
using PdfSharp.Pdf;

namespace GalvoZa.Xo.Components.PediatricGrowthChart.Pdf
{
    /// <summary>
    /// Writes a document to a new file in the control's own folder under the temp path; the files
    /// of earlier prints are deleted by ClearTempFiles at start-up.
    /// </summary>
    public abstract class PdfGenerator
    {
        static readonly string TempFolder = Path.Combine(Path.GetTempPath(), "PediatricGrowthChart");

        string _outfile;
        public string Outfile
        {
            get { return _outfile; }
            set { _outfile = value; }
        }

        protected abstract void AddPages(PdfDocument document);

        /// <summary>
        /// Writes the document and sets Outfile; false when it could not be written.
        /// </summary>
        public bool Print()
        {
            try
            {
                PdfDocument document = new PdfDocument();
                AddPages(document);
                Directory.CreateDirectory(TempFolder);
                string file = Path.Combine(TempFolder, Guid.NewGuid().ToString("N") + ".pdf");
                document.Save(file);
                Outfile = file;
                return true;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("PDF not written: {0}", e);
                return false;
            }
        }

        public static void ClearTempFiles()
        {
            if (!Directory.Exists(TempFolder))
                return;
            foreach (string file in Directory.GetFiles(TempFolder))
            {
                try
                {
                    File.Delete(file);
                }
                catch (IOException)
                {
                    // Still open in a viewer; a later start-up deletes it.
                }
            }
        }
    }
}
