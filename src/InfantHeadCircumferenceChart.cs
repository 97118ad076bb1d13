using System;
using System.Drawing;

namespace GalvoZa.Xo.Components.PediatricGrowthChart
{
    class InfantHeadCircumferenceChart : InteractiveChart
    {
        public static InfantHeadCircumferenceChart NewFemale()
        {
            InfantHeadCircumferenceChart chart = new InfantHeadCircumferenceChart();
            chart.BackgroundImageFileName = "GirlsFOCfinal.gif";
            chart.Title = "Head Circumference (FOC) Girls";
            return chart;
        }
        public static InfantHeadCircumferenceChart NewMale()
        {
            InfantHeadCircumferenceChart chart = new InfantHeadCircumferenceChart();
            chart.BackgroundImageFileName = "BoysFOCfinal.gif";
            chart.Title = "Head Circumference (FOC) Boys";
            return chart;
        }
        public override void GeneratePoints(string[] visitsInfo, string rawData)
        {
            try
            {
                foreach (string s in visitsInfo)
                {
                    string[] ss = RpmsString.TildaPeices(s);
                    // Visits with fewer than seven pieces are skipped.
                    if (ss.Length >= 7)
                    {
                        float age = float.Parse(ss[1]);
                        string footStr = ss[6].Trim();
                        // points
                        double footTmp = 0, foot = 0;
                        // A blank or non-numeric measurement skips only that visit, while a bad
                        // age throws.
                        if (double.TryParse(footStr, out footTmp))
                        {
                            foot = InchesToCms(footTmp);
                            float pointX = 41 + age * 7.75F;
                            // Pixel position on the background image: age 12 and 40 cm give x = 41
                            // + 12 × 7.75 = 134 and y = 825 − 40 × 14.79 = 233.4, so larger sizes
                            // sit higher.
                            double pointY = 825 - foot * 14.79F;
                            // label
                            ChartPoint p = new ChartPoint();
                            p.Coordinate = new PointF((float)pointX, (float)pointY);
                            p.Label = "FOC";
                            p.RawX = CmLabel(foot) + ", " + InchLabel(footTmp);
                            p.RawY = MonthYearString(age);
                            Points.Add(p);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // One bad age anywhere discards every point already added, so the chart shows
                // nothing rather than part of the series.
                Failed(e);
                Points.Clear();
            }
        }
    }
}
