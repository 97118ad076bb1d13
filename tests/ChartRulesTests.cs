/*
 * Calls each chart's GeneratePoints directly on visit strings and checks which visits yield
 * points, where those points land, how their labels read, and that one bad age field empties the
 * whole list. The last test pins down how RpmsString splits replies. Reported captures Trace
 * output, so a test can see an error that GeneratePoints logs instead of throwing.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using GalvoZa.Xo.Components.PediatricGrowthChart;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Where each chart puts its points and which visits it skips or discards, as the server sends
    /// them: "date~age in months~pounds~~inches~~head circumference in inches or BMI".
    /// </summary>
    public class ChartRulesTests
    {
        static void AssertAt(double x, double y, ChartPoint point)
        {
            // The 1 is a count of decimal places, so coordinates must match to a tenth of a pixel.
            Assert.Equal(x, point.Coordinate.X, 1);
            Assert.Equal(y, point.Coordinate.Y, 1);
        }

        static string Reported(Action run)
        {
            StringWriter log = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(log);
            // Trace listeners are shared across the process, so this one is attached only while
            // run executes.
            Trace.Listeners.Add(listener);
            run();
            Trace.Listeners.Remove(listener);
            return log.ToString();
        }

        [Fact]
        public void ToddlerChartPlacesWeightAndHeightAndSkipsOrDiscardsBadVisits()
        {
            InteractiveChart chart = ToddlerInfantHeightWeightChart.NewMale();
            // The second visit has blank values and gives no points. The third has a non-numeric
            // weight and keeps only its height. The fourth, one field short, still gives both
            // weight and height.
            chart.GeneratePoints(new[] { "d~12~22.0462262~~29.527559~~18", "d~13~~~", "d~14~x~~30.1~~", "d~15~24~~31~" }, "");

            Assert.Equal(new[] { "Weight", "Height", "Height", "Weight", "Height" }, chart.Points.Select(p => p.Label));
            AssertAt(151.4, 315.275, chart.Points[0]);
            // 22.0462262 lbs is exactly 10 kg and 29.527559 in is exactly 75 cm, so the metric
            // values read as whole numbers.
            Assert.Equal("10.0 kg, 22.0 lbs", chart.Points[0].RawX);
            Assert.Equal("1 yrs 0 mos", chart.Points[0].RawY);
            AssertAt(151.4, 164.5, chart.Points[1]);
            Assert.Equal("75.0 cm, 29.5 in", chart.Points[1].RawX);

            // One unreadable age discards every point, including the good first visit, and the
            // points of the previous call are gone too.
            chart.GeneratePoints(new[] { "d~12~22.0~~29.5~~18", "d~?~22.0~~29.5~~18" }, "");
            Assert.Empty(chart.Points);
        }

        [Fact]
        public void ChildChartHidesPointsUpTo22MonthsFromTheGraphAndFromHitTest()
        {
            InteractiveChart chart = ChildHeightWeightChart.NewFemale();
            chart.GeneratePoints(new[] { "d~24~44.092452~~39.370079~~16", "d~22~30~~34~~15", "d~36~40~~38~" }, "");

            AssertAt(43.2, 485.4, chart.Points[0]);
            AssertAt(43.2, 333, chart.Points[1]);
            // The two points of the 22-month visit stay in the list but are hidden. The short
            // 36-month visit still gives two shown points.
            Assert.Equal(new[] { true, true, false, false, true, true }, chart.Points.Select(p => p.DisplayOnGraph));
            Assert.Same(chart.Points[0], chart.HitTest(new Point(45, 487)));
            Assert.Null(chart.HitTest(new Point(48, 485)));
            // A hidden point cannot be hit, even with the mouse right on it.
            Assert.Null(chart.HitTest(Point.Round(chart.Points[2].Coordinate)));

            chart.GeneratePoints(new[] { "d~24~44~~39~~16", "d~old~44~~39~~16" }, "");
            Assert.Empty(chart.Points);
        }

        [Fact]
        public void HeadCircumferenceChartSkipsShortOrBlankVisitsAndDiscardsAllOnABadAge()
        {
            InteractiveChart chart = InfantHeadCircumferenceChart.NewFemale();
            // The second visit lacks the seventh field, and the third's is a lone space that
            // trimming empties, so both are skipped.
            chart.GeneratePoints(new[] { "d~12~20~~29~~15.748031", "d~13~20~~29~", "d~14~20~~29~~ " }, "");

            Assert.Single(chart.Points);
            AssertAt(134, 233.4, chart.Points[0]);
            Assert.Equal("FOC", chart.Points[0].Label);
            Assert.Equal("40.0 cm, 15.7 in", chart.Points[0].RawX);

            chart.GeneratePoints(new[] { "d~x~20~~29~~15" }, "");
            Assert.Empty(chart.Points);
        }

        [Fact]
        public void BmiChartSkipsEmptyShortOrNonNumericVisitsAndReportsABadAge()
        {
            InteractiveChart chart = ChildBodyMassIndexChart.NewMale();
            // The empty string, the visit with an empty BMI and the short 36-month visit are all
            // skipped, leaving one point.
            chart.GeneratePoints(new[] { "", "d~24~30~~35~~16", "d~30~31~~36~~", "d~36~30~~35~" }, "");

            Assert.Single(chart.Points);
            AssertAt(26.66, 305.36, chart.Points[0]);
            // The BMI label keeps the field as sent, with no decimal added.
            Assert.Equal("16 kg/m^2", chart.Points[0].RawX);
            Assert.Equal("2 yrs 0 mos", chart.Points[0].RawY);

            Assert.Contains("FormatException", Reported(() => chart.GeneratePoints(new[] { "d~x~30~~35~~16" }, "")));
            Assert.Empty(chart.Points);
        }

        [Fact]
        public void RpmsStringSplitsRepliesKeepingEmptyFieldsAndTrimmingOuterSpace()
        {
            // An empty reply gives no pieces, yet a reply of only spaces gives one empty piece
            // after trimming.
            Assert.Empty(RpmsString.TildaPeices(""));
            Assert.Equal(new[] { "a", "", "b" }, RpmsString.TildaPeices(" a~~b "));
            Assert.Equal(new[] { "" }, RpmsString.PipePeices("   "));
            Assert.Equal(new[] { "M", "30" }, RpmsString.PipePeices("M|30"));
            Assert.Equal(new[] { "a", "b" }, RpmsString.SemiColonPeices("a;b"));
            Assert.Equal(new[] { "a", "b" }, RpmsString.PercentPeices("a%b"));
            Assert.Equal(new[] { "a", "b" }, RpmsString.BackslashPeices("a\\b"));
            Assert.Equal(new[] { "a", "b" }, RpmsString.CarrotPeices("a^b"));
            Assert.Throws<NullReferenceException>(() => RpmsString.TildaPeices(null));
        }
    }
}
