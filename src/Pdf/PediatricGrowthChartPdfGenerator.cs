/*
 * Renders each chart in Charts to a bitmap with a text header above it, and places that bitmap as
 * a PNG on its own PDF page when the base class's Print calls AddPages. Patient, User and each
 * chart's BackgroundImage must be set before printing, since DrawPage reads them all.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using GalvoZa.Model;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace GalvoZa.Xo.Components.PediatricGrowthChart.Pdf
{
    /// <summary>
    /// One page a chart: a header naming the patient (and the HRN when PrintHrn is set), the user who
    /// printed it and the date, above the chart image with its points.
    /// </summary>
    public class PediatricGrowthChartPdfGenerator : PdfGenerator
    {
        /// <summary>
        /// Pixels added above the chart image to hold the three header lines.
        /// </summary>
        const int HeaderHeight = 70;

        List<InteractiveChart> _charts = new List<InteractiveChart>();
        public List<InteractiveChart> Charts
        {
            get { return _charts; }
            set { _charts = value; }
        }

        Patient _patient;
        public Patient Patient
        {
            get { return _patient; }
            set { _patient = value; }
        }

        User _user;
        public User User
        {
            get { return _user; }
            set { _user = value; }
        }

        bool _printHrn;
        public bool PrintHrn
        {
            get { return _printHrn; }
            set { _printHrn = value; }
        }

        protected override void AddPages(PdfDocument document)
        {
            foreach (InteractiveChart chart in Charts)
            {
                using (Bitmap bitmap = DrawPage(chart))
                using (MemoryStream png = new MemoryStream())
                {
                    bitmap.Save(png, ImageFormat.Png);
                    PdfPage page = document.AddPage();
                    // The page takes the bitmap's pixel size as points, so one pixel maps to one
                    // point and the image fills the page exactly.
                    page.Width = XUnit.FromPoint(bitmap.Width);
                    page.Height = XUnit.FromPoint(bitmap.Height);
                    using (XGraphics gfx = XGraphics.FromPdfPage(page))
                    using (XImage image = XImage.FromStream(png))
                    {
                        gfx.DrawImage(image, 0, 0, bitmap.Width, bitmap.Height);
                    }
                }
            }
        }

        Bitmap DrawPage(InteractiveChart chart)
        {
            Image chartImage = chart.BackgroundImage;
            // The bitmap has the chart's width and is taller by HeaderHeight, so a 612 x 792 image
            // gives a 612 x 862 page.
            Bitmap bitmap = new Bitmap(chartImage.Width, chartImage.Height + HeaderHeight);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font("Arial", 10F))
            {
                g.Clear(Color.White);
                // PrintHrn only adds the HRN. The date uses the current culture's short
                // date-and-time pattern.
                string header = chart.Title
                    + "\nPatient: " + Patient.PatientName + (PrintHrn ? "    HRN: " + Patient.HRN : "")
                    + "\nPrinted by: " + User.Name + "    " + DateTime.Now.ToString("g");
                g.DrawString(header, font, Brushes.Black, 10, 8);
                // Shifting the origin down lets the image and chart.Paint keep the chart's own
                // pixel coordinates, below the header.
                g.TranslateTransform(0, HeaderHeight);
                g.DrawImage(chartImage, 0, 0, chartImage.Width, chartImage.Height);
                chart.Paint(g);
            }
            return bitmap;
        }
    }
}
