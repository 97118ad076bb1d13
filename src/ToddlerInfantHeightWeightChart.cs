/*
 * Builds the height and weight chart for infants and toddlers, with the same visit layout and flow
 * as the older-child chart but its own image and scale. It reads the age in months from piece 1,
 * weight in pounds from piece 2 and height in inches from piece 4. Each visit with at least six
 * tilde pieces yields up to two points. A failed parse of either measurement skips just that
 * point, while any exception empties the list and goes to Failed.
 */
using System;

namespace GalvoZa.Xo.Components.PediatricGrowthChart
{
    class ToddlerInfantHeightWeightChart : InteractiveChart
    {
        public static ToddlerInfantHeightWeightChart NewFemale()
        {
            ToddlerInfantHeightWeightChart chart = new ToddlerInfantHeightWeightChart();
            chart.BackgroundImageFileName = "GirlsWHfinal.gif";
            chart.Title = "Girls Height and Weight";
            return chart;
        }

        public static ToddlerInfantHeightWeightChart NewMale()
        {
            ToddlerInfantHeightWeightChart chart = new ToddlerInfantHeightWeightChart();
            chart.BackgroundImageFileName = "BoysWHfinal.gif";
            chart.Title = "Boys Height and Weight";
            return chart;
        }

        #region InteractiveChart Members

        public override void GeneratePoints(string[] rawVisitsData, string rawData)
        {
            Points = new System.Collections.Generic.List<ChartPoint>();

            try
            {
                foreach (string rawVisitData in rawVisitsData)
                {
                    string[] pieces = RpmsString.TildaPeices(rawVisitData);
                    if (pieces.Length < 6)
                        continue;

                    float ageInMonths = float.Parse(pieces[1]);
                    string weightInPoundsString = pieces[2];
                    string heightInInchesString = pieces[4];

                    // Age 12 months gives x = 44 + 107.4 = 151.4.
                    float x = 44f + (ageInMonths * 8.95f);

                    double lbs = 0, kgs = 0, y = 0;

                    if (double.TryParse(weightInPoundsString, out lbs))
                    {
                        kgs = LbsToKgs(lbs);
                        // 10 kg gives y ≈ 569 - 253.725 = 315.275, so heavier plots higher.
                        y = 569 - (kgs * 25.372499465942383);

                        // DisplayOnGraph keeps its default of true, so no point here is flagged
                        // off the graph.
                        ChartPoint weightPoint = new ChartPoint();
                        weightPoint.Coordinate = new System.Drawing.PointF(x, (float)y);
                        weightPoint.Label = "Weight";
                        weightPoint.RawX = KgLabel(kgs) + ", " + LbsLabel(lbs);
                        weightPoint.RawY = MonthYearString(ageInMonths);
                        Points.Add(weightPoint);
                    }

                    double inches = 0, cms = 0;
                    if (double.TryParse(heightInInchesString, out inches))
                    {
                        cms = InchesToCms(inches);
                        ChartPoint heightPoint = new ChartPoint();
                        // 75 cm gives y ≈ 544 - 379.5 = 164.5.
                        double height = 544 - (cms * 5.059999942779541);
                        heightPoint.Coordinate = new System.Drawing.PointF(x, (float)height);
                        heightPoint.Label = "Height";
                        heightPoint.RawX = CmLabel(cms) + ", " + InchLabel(inches);
                        heightPoint.RawY = MonthYearString(ageInMonths);
                        Points.Add(heightPoint);
                    }
                }
            }
            catch (Exception e)
            {
                Failed(e);
                Points = new System.Collections.Generic.List<ChartPoint>();
            }
        }

        #endregion
    }
}
