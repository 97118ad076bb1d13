/*
 * Holds one growth chart: the patient it is drawn for, a background image read from embedded
 * resources, and the ChartPoint list that a subclass fills in GeneratePoints, in image pixel
 * coordinates. Paint draws those points over whatever the caller has already drawn, and HitTest
 * maps a mouse position back to a point. The protected helpers convert pounds and inches to
 * metric, format labels and report failures through Trace. LoadBackgroundImage must run after
 * BackgroundImageFileName is set and before anything reads BackgroundImage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace GalvoZa.Xo.Components.PediatricGrowthChart
{
    /// <summary>
    /// A growth chart: its background image, named by the factories of the chart classes, and the
    /// points that GeneratePoints places on it in image pixels.
    /// </summary>
    public abstract class InteractiveChart
    {
        /// <summary>
        /// How near, in pixels, the mouse must come to a point to hit it.
        /// </summary>
        const int HitRadius = 4;

        string _title;
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        string _backgroundImageFileName;
        public string BackgroundImageFileName
        {
            get { return _backgroundImageFileName; }
            set { _backgroundImageFileName = value; }
        }

        Image _backgroundImage;
        public Image BackgroundImage
        {
            get { return _backgroundImage; }
            set { _backgroundImage = value; }
        }

        string _patientName;
        public string PatientName
        {
            get { return _patientName; }
            set { _patientName = value; }
        }

        float _patientAgeInMonths;
        public float PatientAgeInMonths
        {
            get { return _patientAgeInMonths; }
            set { _patientAgeInMonths = value; }
        }

        bool _isPatientMale;
        public bool IsPatientMale
        {
            get { return _isPatientMale; }
            set { _isPatientMale = value; }
        }

        /// <summary>
        /// This is the point that Paint highlights, or null when none is. Paint draws it even if it
        /// is hidden or not in Points.
        /// </summary>
        ChartPoint _activePoint;
        public ChartPoint ActivePoint
        {
            get { return _activePoint; }
            set { _activePoint = value; }
        }

        List<ChartPoint> _points = new List<ChartPoint>();
        public List<ChartPoint> Points
        {
            get { return _points; }
            set { _points = value; }
        }

        /// <summary>
        /// Subclasses build Points from the visit strings, and the tests show that each call drops
        /// the points of the call before.
        /// </summary>
        public abstract void GeneratePoints(string[] visitsData, string rawData);

        /// <summary>
        /// Loads BackgroundImageFileName from the images embedded under Images.
        /// </summary>
        public void LoadBackgroundImage()
        {
            // GetManifestResourceStream(Type, name) prefixes the name with the namespace of
            // InteractiveChart, so the image must be embedded under Images in that namespace.
            using (Stream stream = typeof(InteractiveChart).Assembly.GetManifestResourceStream(typeof(InteractiveChart), "Images." + BackgroundImageFileName))
            using (Image image = Image.FromStream(stream))
            {
                // The image is copied into a new Bitmap because an Image made by FromStream needs
                // its stream open for as long as it lives. The copy outlives both disposed
                // objects.
                BackgroundImage = new Bitmap(image);
            }
        }

        /// <summary>
        /// Marks each displayed point; the active one is drawn larger, with its values beside it.
        /// </summary>
        public void Paint(Graphics g)
        {
            foreach (ChartPoint point in Points)
            {
                // The active point is skipped here and drawn last, so it lies on top. Hidden
                // points are never drawn in blue.
                if (point.DisplayOnGraph && point != ActivePoint)
                    g.FillEllipse(Brushes.Blue, point.Coordinate.X - 3, point.Coordinate.Y - 3, 6, 6);
            }

            if (ActivePoint != null)
            {
                PointF c = ActivePoint.Coordinate;
                // A 10-pixel red disc is centred on the point, covering the 6-pixel blue size used
                // for the other points.
                g.FillEllipse(Brushes.Red, c.X - 5, c.Y - 5, 10, 10);
                using (Font font = new Font("Arial", 8F))
                {
                    string text = ActivePoint.Label + ": " + ActivePoint.RawX + ", " + ActivePoint.RawY;
                    SizeF size = g.MeasureString(text, font);
                    // The label's box starts 8 pixels right of and above the point's centre, and
                    // is sized to the measured text.
                    g.FillRectangle(Brushes.LightYellow, c.X + 8, c.Y - 8, size.Width, size.Height);
                    g.DrawString(text, font, Brushes.Black, c.X + 8, c.Y - 8);
                }
            }
        }

        /// <summary>
        /// The displayed point within HitRadius pixels of the location, else null.
        /// </summary>
        public ChartPoint HitTest(Point location)
        {
            foreach (ChartPoint point in Points)
            {
                float dx = point.Coordinate.X - location.X;
                float dy = point.Coordinate.Y - location.Y;
                // Squared distances avoid a square root. For a point at (43.2, 485.4), the mouse
                // at (45, 487) gives 3.24 + 2.56 = 5.8, which is at most 16, so it is a hit. At
                // (48, 485), the 23.04 from dx alone misses. The first match in list order wins.
                if (point.DisplayOnGraph && dx * dx + dy * dy <= HitRadius * HitRadius)
                    return point;
            }
            return null;
        }

        protected void Failed(Exception e)
        {
            System.Diagnostics.Trace.TraceError("{0}: points not generated: {1}", Title, e);
        }

        protected static double LbsToKgs(double lbs)
        {
            // Exact pound-to-kilogram factor: 22.0462262 lbs gives 10.0 kg.
            return lbs * 0.45359237;
        }

        protected static double InchesToCms(double inches)
        {
            return inches * 2.54;
        }

        protected static string KgLabel(double kgs)
        {
            return kgs.ToString("0.0") + " kg";
        }

        protected static string LbsLabel(double lbs)
        {
            return lbs.ToString("0.0") + " lbs";
        }

        protected static string CmLabel(double cms)
        {
            return cms.ToString("0.0") + " cm";
        }

        protected static string InchLabel(double inches)
        {
            return inches.ToString("0.0") + " in";
        }

        /// <summary>
        /// 30 months gives "2 yrs 6 mos".
        /// </summary>
        protected static string MonthYearString(float ageInMonths)
        {
            // Fractional months are truncated, so 13.9 gives "1 yrs 1 mos".
            int months = (int)ageInMonths;
            return (months / 12) + " yrs " + (months % 12) + " mos";
        }
    }
}
