/*
 * Drives the whole control through a freshly shown HostForm for each test. The tests reach inner
 * controls by name or by position, and raise protected input handlers through reflection. They
 * cover tabs per age and sex, the table view, hovering, PDF printing, reloads on refresh, patient
 * change and vitals events, refused patients, and the About dialog. Pixel checks render a
 * PictureBox with DrawToBitmap and compare colours.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GalvoZa.Model;
using GalvoZa.Xo.Components.PediatricGrowthChart;
using GalvoZa.Xo.Components.PediatricGrowthChart.Forms;
using GalvoZa.Xo.Components.PediatricGrowthChart.Pdf;
using GrowthChartsExample;
using PdfSharp.Pdf.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The jobs, through the control as the example hosts it: the example starts on the infant girl
    /// (101); 102 is a toddler boy, 103 a child girl, 104 has no visits and 105 is over 21.
    /// </summary>
    public class GrowthChartsComponentTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with its own host on
        /// patient 101.
        /// </summary>
        readonly HostForm host = new HostForm();

        public GrowthChartsComponentTests()
        {
            host.Show();
            // Pumps pending window messages, so the work the control does on being shown has run
            // before a test inspects it.
            Application.DoEvents();
        }

        public void Dispose()
        {
            host.Dispose();
        }

        TabControl Tabs
        {
            // Controls[name] searches only direct children, so chartTabs must stay a direct child
            // of the component.
            get { return (TabControl)host.Charts.Controls["chartTabs"]; }
        }

        string[] TabTitles
        {
            get { return Tabs.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray(); }
        }

        void Pick(string ien)
        {
            host.PatientBox.SelectedItem = host.PatientBox.Items.Cast<Patient>().First(p => p.Ien == ien);
        }

        static PictureBox ChartBox(TabPage page)
        {
            // In chart view, the page's first control holds the PictureBox as its first child.
            // Changing that layout breaks these lookups.
            return (PictureBox)page.Controls[0].Controls[0];
        }

        static Color PixelAt(PictureBox box, PointF point)
        {
            using (Bitmap shot = new Bitmap(box.Width, box.Height))
            {
                box.DrawToBitmap(shot, new Rectangle(Point.Empty, box.Size));
                // Coordinates are truncated to whole pixels, so the sampled pixel is the one
                // containing the point's centre.
                return shot.GetPixel((int)point.X, (int)point.Y);
            }
        }

        static void Raise(Control control, string handler, EventArgs e)
        {
            // OnMouseMove and OnDoubleClick are protected, so reflection calls them the way the
            // control would on real input.
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        [Fact]
        public void ChartViewShowsOneTabPerChartForTheAgeAndSexWithThePointsPlotted()
        {
            Assert.Equal(new[] { "Girls Height and Weight", "Head Circumference (FOC) Girls" }, TabTitles);
            InteractiveChart heightWeight = (InteractiveChart)Tabs.TabPages[0].Tag;
            Assert.Equal(10, heightWeight.Points.Count);
            Assert.Equal(4, ((InteractiveChart)Tabs.TabPages[1].Tag).Points.Count);
            PictureBox box = ChartBox(Tabs.TabPages[0]);
            Assert.Equal(new Size(612, 792), box.Image.Size);
            // The first point's centre is blue, which shows Paint ran over the image.
            Assert.Equal(Color.Blue.ToArgb(), PixelAt(box, heightWeight.Points[0].Coordinate).ToArgb());

            Pick("102");
            Assert.Equal(new[] { "Boys Height and Weight" }, TabTitles);

            Pick("103");
            // A child girl gets the BMI chart instead of the head circumference chart.
            Assert.Equal(new[] { "Girls Height and Weight", "Body Mass Index (BMI) Girls" }, TabTitles);
            Assert.Equal(4, ((InteractiveChart)Tabs.TabPages[1].Tag).Points.Count);
        }

        [Fact]
        public void TableShowsARowPerMeasurementAndChartSwitchesBack()
        {
            ((RadioButton)host.Charts.Controls["showTable"]).Checked = true;

            ListView list = (ListView)Tabs.TabPages[0].Controls[0];
            Assert.Equal(new[] { "Age", "Weight", "Height" }, list.Columns.Cast<ColumnHeader>().Select(c => c.Text));
            Assert.Equal(10, list.Items.Count);
            // The first visit has only a weight, so its height cell is empty.
            Assert.Equal(new[] { "0 yrs 1 mos", "4.3 kg, 9.5 lbs", "" }, list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));

            ((RadioButton)host.Charts.Controls["showChart"]).Checked = true;
            Assert.IsType<PictureBox>(Tabs.TabPages[0].Controls[0].Controls[0]);
        }

        [Fact]
        public void HoveringAPointHighlightsItAndShowsItsValues()
        {
            PictureBox box = ChartBox(Tabs.TabPages[0]);
            InteractiveChart chart = (InteractiveChart)box.Tag;
            ChartPoint point = chart.Points[0];

            // Two pixels off the point is inside the four-pixel hit radius.
            Raise(box, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, (int)point.Coordinate.X + 2, (int)point.Coordinate.Y, 0));
            Assert.Same(point, chart.ActivePoint);
            // The status text joins label, values and age, with two spaces before the age.
            Assert.Equal("Weight 4.3 kg, 9.5 lbs,  0 yrs 1 mos", host.Charts.StatusText);
            Assert.Equal(Color.Red.ToArgb(), PixelAt(box, point.Coordinate).ToArgb());

            // Hovering far from every point clears both the highlight and the status text.
            Raise(box, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0));
            Assert.Null(chart.ActivePoint);
            Assert.Equal("", host.Charts.StatusText);
        }

        [Fact]
        public void PrintWritesAPageAChartAndClearTempFilesRemovesIt()
        {
            PediatricGrowthChartPdfGenerator pdf = new PediatricGrowthChartPdfGenerator();
            pdf.Charts = Tabs.TabPages.Cast<TabPage>().Select(p => (InteractiveChart)p.Tag).ToList();
            pdf.Patient = host.Session.Context.Patient;
            pdf.User = host.Session.User;
            pdf.PrintHrn = true;

            Assert.True(pdf.Print());
            // Patient 101 has two tabs, so the PDF has two pages.
            Assert.Equal(2, PdfReader.Open(pdf.Outfile, PdfDocumentOpenMode.Import).PageCount);

            PdfGenerator.ClearTempFiles();
            Assert.False(File.Exists(pdf.Outfile));
        }

        [Fact]
        public void PatientChangeRefreshAndVitalsEventReloadForTheSubscribedPatientOnly()
        {
            TabPage page = Tabs.TabPages[0];
            host.Session.RequestRefresh();
            // A reload builds new tab pages, so a different page instance shows the reload
            // happened.
            Assert.NotSame(page, Tabs.TabPages[0]);

            page = Tabs.TabPages[0];
            host.Session.RaiseApplicationEvent("PCC.101.MSR");
            Assert.NotSame(page, Tabs.TabPages[0]);

            Pick("102");
            Assert.Equal("Boys Height and Weight", Tabs.TabPages[0].Text);
            page = Tabs.TabPages[0];
            // After the switch to 102, the event for 101 leaves the page untouched. Session passes
            // on only subscribed event types, so the control's subscription has followed the
            // current patient.
            host.Session.RaiseApplicationEvent("PCC.101.MSR");
            Assert.Same(page, Tabs.TabPages[0]);
            host.Session.RaiseApplicationEvent("PCC.102.MSR");
            Assert.NotSame(page, Tabs.TabPages[0]);
        }

        [Fact]
        public void PatientsOverTwentyOneAndWithoutDataAreRefused()
        {
            Control status = host.Charts.Controls["statusLabel"];
            Control availability = host.Charts.Controls["availabilityLabel"];

            Pick("105");
            Assert.Equal("Patient must be 21 years old or younger", status.Text);
            // Patient 105 gets a status message and no tabs at all.
            Assert.Empty(Tabs.TabPages);

            Pick("104");
            Assert.Equal("", status.Text);
            // Patient 104 has no visits: the status text is cleared, the separate availability
            // label explains why, and printing is disabled.
            Assert.Equal("No data available to generate growth charts", availability.Text);
            Assert.True(availability.Visible);
            Assert.False(host.Charts.Controls["printChartsButton"].Enabled);
        }

        [Fact]
        public void DoubleClickingTheIconOpensAboutWithTheAssemblies()
        {
            Raise(host.Charts.Controls["iconBox"], "OnDoubleClick", EventArgs.Empty);

            // The dialog is opened with the host as its owner, so it is found among the host's
            // owned forms.
            AboutDialog dialog = host.OwnedForms.OfType<AboutDialog>().Single();
            string[] lines = ((ListBox)dialog.Controls["assemblyList"]).Items.Cast<string>().ToArray();
            // The control's own assembly comes first, which needs IncludeRoot to be set.
            Assert.Equal("GalvoZa.Xo.Components.PediatricGrowthChart  1.0.0.0", lines[0]);
            Assert.Contains(lines, l => l.StartsWith("PdfSharp "));
        }
    }
}
