/*
 * Builds girls' or boys' head-circumference charts that differ only in background image and title,
 * and turns tilde-delimited visit records into plotted points. Each record's age and inch
 * measurement become centimetres, then pixel coordinates on the image. Any exception reports the
 * failure and empties the point list.
 */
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
                foreach (string visitInfo in visitsInfo)
                {
                    string[] pieces = RpmsString.TildaPeices(visitInfo);
                    // Records with fewer than seven pieces are skipped, since piece 6 holds the
                    // measurement.
                    if (pieces.Length >= 7)
                    {
                        // A bad age throws and reaches the catch block.
                        float age = float.Parse(pieces[1]);
                        string headCircumferenceInInchesString = pieces[6].Trim();
                        // points
                        double inches = 0, cms = 0;
                        // An empty or non-numeric measurement only skips this record.
                        if (double.TryParse(headCircumferenceInInchesString, out inches))
                        {
                            cms = InchesToCms(inches);
                            // Age 12 gives x = 41 + 93 = 134; 45 cm gives y = 825 - 665.55 =
                            // 159.45, so larger values plot higher.
                            float pointX = 41 + age * 7.75F;
                            double pointY = 825 - cms * 14.79F;
                            // label
                            ChartPoint point = new ChartPoint();
                            point.Coordinate = new PointF(pointX, (float)pointY);
                            point.Label = "FOC";
                            point.RawX = CmLabel(cms) + ", " + InchLabel(inches);
                            point.RawY = MonthYearString(age);
                            Points.Add(point);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Failed(e);
                // Clears the whole list, so no partial set survives a failure.
                Points.Clear();
            }
        }
    }
}
