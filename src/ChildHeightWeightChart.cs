/*
 * Builds the height and weight chart for older children. The factories set a sex-specific
 * background image and title. GeneratePoints resets the point list and turns each tilde-separated
 * visit into up to two points: weight from piece 2 in pounds and height from piece 4 in inches.
 * Both share an x taken from the age in months in piece 1. Any exception empties the list and is
 * passed to Failed.
 */
using System;
using System.Collections.Generic;

namespace GalvoZa.Xo.Components.PediatricGrowthChart
{
    class ChildHeightWeightChart : InteractiveChart
    {
        public static ChildHeightWeightChart NewFemale()
        {
            ChildHeightWeightChart chart = new ChildHeightWeightChart();
            chart.BackgroundImageFileName = "GirlsWL2to20Final.gif";
            chart.Title = "Girls Height and Weight";
            return chart;
        }

        public static ChildHeightWeightChart NewMale()
        {
            ChildHeightWeightChart chart = new ChildHeightWeightChart();
            chart.BackgroundImageFileName = "BoysWL2to20Final.gif";
            chart.Title = "Boys Height and Weight";
            return chart;
        }

        #region InteractiveChart Members

        public override void GeneratePoints(string[] rawVisitsData, string rawData)
        {
            Points = new List<ChartPoint>();

            try
            {
                foreach (string rawVisitData in rawVisitsData)
                {
                    string[] pieces = RpmsString.TildaPeices(rawVisitData);
                    // Visits with fewer than six pieces are skipped, though only pieces 1, 2 and 4
                    // are read.
                    if (pieces.Length < 6)
                        continue;

                    // A bad age throws, which discards every point built so far through the catch.
                    float ageInMonths = float.Parse(pieces[1]);
                    string weightInPoundsString = pieces[2];
                    string heightInInchesString = pieces[4];

                    // Age 60 months gives x = 7 + 90.5 = 97.5.
                    float x = 7f + ((ageInMonths * 18.1f) / 12f);

                    double lbs = 0, kgs = 0, y = 0;

                    // An unparseable weight skips only the weight point; the height is still
                    // tried.
                    if( double.TryParse( weightInPoundsString, out lbs ) )
                    {
                        kgs = LbsToKgs(lbs);
                        // 20 kg gives y ≈ 554 - 68.6 = 485.4, so heavier plots higher.
                        y = 554 - (kgs * 3.430000066757202);

                        ChartPoint weightPoint = new ChartPoint();
                        weightPoint.Coordinate = new System.Drawing.PointF(x, (float)y);
                        weightPoint.Label = "Weight";
                        weightPoint.RawX = KgLabel(kgs) + ", " + LbsLabel(lbs);
                        weightPoint.RawY = MonthYearString(ageInMonths);
                        // At 22 months or younger the point is still added, and so still listed in
                        // table view, but it is flagged not to be drawn on the graph.
                        weightPoint.DisplayOnGraph = (ageInMonths > 22);
                        Points.Add(weightPoint);
                    }

                    double inches = 0, cms = 0;
                    if( double.TryParse( heightInInchesString, out inches ) )
                    {
                        cms = InchesToCms(inches);
                        ChartPoint heightPoint = new ChartPoint();
                        // 110 cm gives y ≈ 674 - 375.1 = 298.9.
                        double height = 674 - (cms * 3.4100000858306885);
                        heightPoint.Coordinate = new System.Drawing.PointF(x, (float)height);
                        heightPoint.Label = "Height";
                        heightPoint.RawX = CmLabel(cms) + ", " + InchLabel(inches);
                        heightPoint.RawY = MonthYearString(ageInMonths);
                        heightPoint.DisplayOnGraph = (ageInMonths > 22);
                        Points.Add(heightPoint);
                    }
                }
            }
            catch (Exception e)
            {
                Failed(e);
                Points = new List<ChartPoint>();
            }
        }

        #endregion
    }
}
