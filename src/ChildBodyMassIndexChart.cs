/*
 * Builds the BMI chart for older children. The two factories pick a sex-specific background image
 * and title. GeneratePoints turns each tilde-separated visit into at most one point, using its age
 * and BMI pieces. Any exception is passed to Failed and empties all points.
 */
using System;

namespace GalvoZa.Xo.Components.PediatricGrowthChart
{
    class ChildBodyMassIndexChart : InteractiveChart
    {
        public static ChildBodyMassIndexChart NewFemale()
        {
            ChildBodyMassIndexChart chart = new ChildBodyMassIndexChart();
            chart.BackgroundImageFileName = "GirlsBMIfinal.gif";
            chart.Title = "Body Mass Index (BMI) Girls";
            return chart;
        }

        public static ChildBodyMassIndexChart NewMale()
        {
            ChildBodyMassIndexChart chart = new ChildBodyMassIndexChart();
            chart.BackgroundImageFileName = "BoysBMIfinal.gif";
            chart.Title = "Body Mass Index (BMI) Boys";
            return chart;
        }

        #region InteractiveChart Members

        public override void GeneratePoints(string[] visitsInfo, string rawData)
        {
            try
            {
                foreach (string visitInfo in visitsInfo)
                {
                    // Blank visit strings are skipped before splitting.
                    if (visitInfo.Length == 0)
                        continue;

                    string[] pieces = RpmsString.TildaPeices(visitInfo);

                    // Piece 1 is the age in months, and float.Parse throws on bad text, which
                    // sends the whole chart to the catch. The BMI is piece 6, or empty when the
                    // visit has fewer pieces; TryParse rejects an empty string, so no point is
                    // added.
                    float ageInMonths = float.Parse(pieces[1]);
                    string bmi = pieces.Length > 6 ? pieces[6] : "";

                    // Age 24 months gives x = -4.80 + 31.46 = 26.66. BMI 16 gives y = 538 - 232.64
                    // = 305.36, so a higher BMI plots higher.
                    float x = -4.80F + ((ageInMonths * 15.73F) / 12f);

                    float bmiRaw = 0F;
                    if (float.TryParse(bmi, out bmiRaw))
                    {
                        float y = 538f - (bmiRaw * 14.54F);

                        ChartPoint point = new ChartPoint();
                        point.Coordinate = new System.Drawing.PointF(x, y);
                        point.Label = "BMI";
                        // RawX carries the measurement and RawY the age, which table view shows in
                        // its Age column.
                        point.RawX = bmi + " kg/m^2";
                        point.RawY = MonthYearString(ageInMonths);
                        Points.Add(point);
                    }
                }
            }
            catch(Exception e)
            {
                Failed(e);
                Points.Clear();
            }
        }

        #endregion
    }
}
