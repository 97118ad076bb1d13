/*
 * A WinForms user control that fetches a patient's growth data through two RPC calls and shows it
 * as tabbed chart images or tables, with PDF printing. Startup, run from Load, hooks the
 * context-change, refresh-request and application events, and each of these leads to RefreshAll.
 * RefreshAll does nothing while the control is hidden. Otherwise it keeps one vitals subscription
 * for the current patient, lets BuildCharts pick chart types by age and sex, and rebuilds every
 * tab page. Each page's Tag holds its InteractiveChart, so painting, mouse hit-testing and
 * printing can reach it. The Chart and Table radio buttons set ShowChartsOrTables and rebuild.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using GalvoZa.Model;
using GalvoZa.BMXNet;

using GalvoZa.Xo.Components.PediatricGrowthChart.Pdf;

namespace GalvoZa.Xo.Components.PediatricGrowthChart.Forms
{
    public class GrowthChartsComponent : UserControl, BMXNetConsumer,ModelConsumer
    {
        private System.ComponentModel.IContainer components;
        System.Windows.Forms.Label availabilityLabel;
        System.Windows.Forms.PictureBox iconBox;
        System.Windows.Forms.TabControl chartTabs;
        System.Windows.Forms.Label headerLabel;
        System.Windows.Forms.Button printChartsButton;
        System.Windows.Forms.RadioButton showChart;
        System.Windows.Forms.RadioButton showTable;
        System.Windows.Forms.Label statusLabel;

        public GrowthChartsComponent()
        {
            InitializeComponent();
            headerLabel.Text = "Pediatric Growth Charts";
        }

        /// <summary>
        /// Must be set before Load: Startup subscribes to its events directly, while Context only
        /// tolerates a null Session.
        /// </summary>
        Session _session;
        public Session Session
        {
            get { return _session; }
            set { _session = value; }
        }

        /// <summary>
        /// Copied into the PDF generator on each print; false unless set.
        /// </summary>
        bool _printHRN = false;
        public bool PrintHRN
        {
            get { return _printHRN; }
            set { _printHRN = value; }
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout: availabilityLabel and chartTabs share the same bounds and both start hidden.
		/// RefreshAll makes exactly one of them visible.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GrowthChartsComponent));
            this.availabilityLabel = new System.Windows.Forms.Label();
            this.iconBox = new System.Windows.Forms.PictureBox();
            this.chartTabs = new System.Windows.Forms.TabControl();
            this.headerLabel = new System.Windows.Forms.Label();
            this.printChartsButton = new System.Windows.Forms.Button();
            this.showChart = new System.Windows.Forms.RadioButton();
            this.showTable = new System.Windows.Forms.RadioButton();
            this.statusLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.iconBox)).BeginInit();
            this.SuspendLayout();
            // 
            // availabilityLabel
            // 
            this.availabilityLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.availabilityLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.availabilityLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.availabilityLabel.ForeColor = System.Drawing.Color.Black;
            this.availabilityLabel.Location = new System.Drawing.Point(3, 43);
            this.availabilityLabel.Name = "availabilityLabel";
            this.availabilityLabel.Size = new System.Drawing.Size(494, 408);
            this.availabilityLabel.TabIndex = 20;
            this.availabilityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.availabilityLabel.Visible = false;
            // 
            // iconBox
            // 
            this.iconBox.ErrorImage = null;
            this.iconBox.Image = ((System.Drawing.Image)(resources.GetObject("iconBox.Image")));
            this.iconBox.InitialImage = null;
            this.iconBox.Location = new System.Drawing.Point(3, 3);
            this.iconBox.Name = "iconBox";
            this.iconBox.Size = new System.Drawing.Size(36, 35);
            this.iconBox.TabIndex = 17;
            this.iconBox.TabStop = false;
            this.iconBox.DoubleClick += new System.EventHandler(this.iconBox_DoubleClick);
            // 
            // chartTabs
            // 
            this.chartTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chartTabs.Location = new System.Drawing.Point(3, 43);
            this.chartTabs.Name = "chartTabs";
            this.chartTabs.SelectedIndex = 0;
            this.chartTabs.Size = new System.Drawing.Size(494, 408);
            this.chartTabs.TabIndex = 26;
            this.chartTabs.TabStop = false;
            this.chartTabs.Visible = false;
            // 
            // headerLabel
            // 
            this.headerLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.headerLabel.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.headerLabel.Location = new System.Drawing.Point(41, 3);
            this.headerLabel.Name = "headerLabel";
            this.headerLabel.Size = new System.Drawing.Size(251, 23);
            this.headerLabel.TabIndex = 27;
            // 
            // printChartsButton
            // 
            this.printChartsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.printChartsButton.Location = new System.Drawing.Point(420, 9);
            this.printChartsButton.Name = "printChartsButton";
            this.printChartsButton.Size = new System.Drawing.Size(77, 23);
            this.printChartsButton.TabIndex = 29;
            this.printChartsButton.Text = "Print Charts";
            this.printChartsButton.UseVisualStyleBackColor = true;
            this.printChartsButton.Click += new System.EventHandler(this.printChartsButton_Click);
            // 
            // showChart
            // 
            this.showChart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.showChart.AutoSize = true;
            this.showChart.Location = new System.Drawing.Point(298, 12);
            this.showChart.Name = "showChart";
            this.showChart.Size = new System.Drawing.Size(50, 17);
            this.showChart.TabIndex = 32;
            this.showChart.TabStop = true;
            this.showChart.Text = "Chart";
            this.showChart.UseVisualStyleBackColor = true;
            this.showChart.CheckedChanged += new System.EventHandler(this.showChart_CheckedChanged);
            // 
            // showTable
            // 
            this.showTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.showTable.AutoSize = true;
            this.showTable.Location = new System.Drawing.Point(354, 12);
            this.showTable.Name = "showTable";
            this.showTable.Size = new System.Drawing.Size(52, 17);
            this.showTable.TabIndex = 33;
            this.showTable.TabStop = true;
            this.showTable.Text = "Table";
            this.showTable.UseVisualStyleBackColor = true;
            this.showTable.CheckedChanged += new System.EventHandler(this.showTable_CheckedChanged);
            // 
            // statusLabel
            // 
            this.statusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.statusLabel.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusLabel.ForeColor = System.Drawing.Color.Black;
            this.statusLabel.Location = new System.Drawing.Point(47, 23);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(245, 16);
            this.statusLabel.TabIndex = 34;
            // 
            // GrowthChartsComponent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(211)))), ((int)(((byte)(206)))));
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.showChart);
            this.Controls.Add(this.showTable);
            this.Controls.Add(this.printChartsButton);
            this.Controls.Add(this.headerLabel);
            this.Controls.Add(this.chartTabs);
            this.Controls.Add(this.iconBox);
            this.Controls.Add(this.availabilityLabel);
            this.Name = "GrowthChartsComponent";
            this.Size = new System.Drawing.Size(500, 454);
            this.Load += new System.EventHandler(this.GrowthChartsComponent_Load);
            this.VisibleChanged += new System.EventHandler(this.GrowthChartsComponent_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.iconBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        /// <summary>
        /// Carries the two growth RPCs in RefreshAll, so it must be set before a patient is in
        /// context.
        /// </summary>
        BMXNetSession _bmx;
        public BMXNetSession Bmx
        {
            get { return _bmx; }
            set { _bmx = value; }
        }

        /// <summary>
        /// Null whenever Session is null.
        /// </summary>
        public GalvoZa.Model.Context Context
        {
            get
            {
                if (this.Session != null)
                    return this.Session.Context;
                else
                    return null;
            }
        }

        /// <summary>
        /// Only patient changes trigger a rebuild; other context changes are ignored.
        /// </summary>
        void Context_Changed(object sender, ContextChangedArgs e)
        {
            if (e.IsPatientChange)
            {
                SelectedIndex = 1;
                RefreshAll();
            }
        }
        /// <summary>
        /// True shows chart images and false shows ListView tables. RefreshAll reads it when
        /// building each page.
        /// </summary>
        public bool ShowChartsOrTables
        {
            get { return _showChartsOrTables; }
            set { _showChartsOrTables = value; }
        }
        /// <summary>
        /// Clears temporary PDF files, then hooks context and session events. Last, it checks the
        /// Chart radio button, whose CheckedChanged handler sets chart mode and runs the first
        /// RefreshAll.
        /// </summary>
        public void Startup()
        {
            PdfGenerator.ClearTempFiles();

            if (this.Context != null)
                this.Context.Changed += new EventHandler<ContextChangedArgs>(Context_Changed);

            Session.RefreshRequested += new EventHandler(Session_RefreshRequested);

            Session.ApplicationEvent += new EventHandler<ApplicationEventArgs>(Session_ApplicationEvent);

            SelectedIndex = 1;
            showChart.Checked = true;
        }

        private void Session_ApplicationEvent(object sender, ApplicationEventArgs e)
        {
            if (IsVitalsUpdatedEvent(e))
                RefreshAll();
        }
        /// <summary>
        /// Matches any event type that starts with "PCC" and ends with "MSR", the same shape as the
        /// subscription string, e.g. "PCC.123.MSR". The ien between is not checked.
        /// </summary>
        protected bool IsVitalsUpdatedEvent(ApplicationEventArgs anEvent)
        {
            return anEvent.EventType.StartsWith("PCC") && anEvent.EventType.EndsWith("MSR");
        }
        private void Session_RefreshRequested(object sender, EventArgs e)
        {
            RefreshAll();
        }

        /// <summary>
        /// Null when no subscription is held.
        /// </summary>
        public string CurrentVitalsSubscription
        {
            get { return _currentVitalsSubscription; }
            set { _currentVitalsSubscription = value; }
        }
        /// <summary>
        /// Hidden controls skip all work; VisibleChanged calls this again once shown.
        /// </summary>
        private void RefreshAll()
        {
            if (!this.Visible)
                return;

            UpdateCurrentVitalsSubscription();

            List<InteractiveChart> charts = new List<InteractiveChart>();
            // Remembered so the same tab can be reselected after the pages are rebuilt.
            int selectedTabPage = chartTabs.SelectedIndex;

            // Patients older than 21 get no tabs, so the no-data label also appears below.
            if ((this.Context != null) && this.Context.HasPatient && (this.Context.Patient.Age > 21))
            {
                statusLabel.Text = "Patient must be 21 years old or younger";

                DisposeChartTabs();
                chartTabs.TabPages.Clear();
            }
            else
            {
                statusLabel.Text = "";

                try
                {
                    if ((this.Context != null) && this.Context.HasPatient)
                    {
                        // Pipe piece 0 of the first RPC is read as sex, male if it starts with M
                        // in any case, and piece 1 as age in months. A bad age throws and ends in
                        // the status message below.
                        String[] growthChartPatientInfoData = RpmsString.PipePeices(Bmx.TransmitRPC("VEN WCM INIT GROWTH DATA", this.Context.Patient.Ien, "VEN RPC"));
                        String growthChartVisitsData = Bmx.TransmitRPC("VEN WCM GET GROWTH DATA", this.Context.Patient.Ien, "VEN RPC");

                        String patientName = this.Context.Patient.PatientName;
                        bool isMale = (growthChartPatientInfoData[0].ToUpper().StartsWith("M"));
                        float patientAgeInMonths = float.Parse(growthChartPatientInfoData[1]);

                        // Each pipe piece is one visit, later split on tildes by the chart
                        // classes. An empty response gives zero pieces, since PipePeices returns
                        // an empty array for an empty string, so no charts are built.
                        string[] growthChartVisitsDataPieces = RpmsString.PipePeices(growthChartVisitsData);

                        if (growthChartVisitsDataPieces.Length == 0)
                        {
                            charts = new List<InteractiveChart>();
                        }
                        else
                        {
                            charts = BuildCharts(patientName, isMale, patientAgeInMonths, growthChartVisitsDataPieces);
                        }
                    }

                    // TabPages.Clear only removes pages, so the old pages and their controls are
                    // disposed first.
                    DisposeChartTabs();
                    chartTabs.TabPages.Clear();

                    foreach (InteractiveChart chart in charts)
                    {
                        TabPage page = new TabPage();
                        // printChartsButton_Click collects the charts back from these page tags.
                        page.Tag = chart;
                        page.Text = chart.Title;

                        if (ShowChartsOrTables)
                        {
                            Panel panel = new Panel();
                            panel.AutoScroll = true;

                            PictureBox box = new PictureBox();
                            // The paint and mouse handlers reach the chart through this tag on the
                            // sender.
                            box.Tag = chart;
                            box.Image = chart.BackgroundImage;
                            // The box keeps the image's height inside an auto-scrolling panel, so
                            // a tall chart scrolls instead of being clipped.
                            box.Size = chart.BackgroundImage.Size;
                            box.Dock = DockStyle.Top;

                            panel.Controls.Add(box);
                            panel.Dock = DockStyle.Fill;
                            page.Controls.Add(panel);

                            box.MouseMove += new MouseEventHandler(pictureBox_MouseMove);
                            box.Paint += new PaintEventHandler(pictureBox_Paint);
                            box.Cursor = Cursors.Arrow;
                        }
                        else
                        {
                            ListView list = new ListView();
                            list.BeginUpdate();
                            list.FullRowSelect = true;
                            list.HideSelection = false;
                            list.View = View.Details;
                            list.Dock = DockStyle.Fill;

                            // One column per distinct point label, in first-seen order: labels
                            // Weight, Height, Weight give columns Age, Weight, Height.
                            List<string> columns = new List<string>();
                            list.Columns.Add("Age", 120);

                            // first build the headers
                            if (chart.Points.Count > 0)
                            {
                                foreach (ChartPoint point in chart.Points)
                                {
                                    if (columns.IndexOf(point.Label) == -1)
                                    {
                                        list.Columns.Add(point.Label, 160);
                                        columns.Add(point.Label);
                                    }
                                }
                            }

                            // Each point gets its own row, with the age first, its RawX under its
                            // label's column and blanks elsewhere. A visit with both weight and
                            // height therefore takes two rows.
                            foreach (ChartPoint point in chart.Points)
                            {
                                ListViewItem item = new ListViewItem(point.RawY.ToString());
                                foreach (string column in columns)
                                {
                                    if (column.Equals(point.Label))
                                    {
                                        item.SubItems.Add(point.RawX);
                                    }
                                    else
                                    {
                                        item.SubItems.Add("");
                                    }
                                }
                                item.Tag = point;
                                list.Items.Add(item);
                            }
                            list.EndUpdate();
                            page.Controls.Add(list);
                        }
                        chartTabs.TabPages.Add(page);
                    }
                }
                catch (Exception e)
                {
                    // Any failure in the RPCs, parsing or page building leaves no tabs and shows
                    // the exception message.
                    statusLabel.Text = "Unable to load growth data: " + e.Message;
                    DisposeChartTabs();
                    chartTabs.TabPages.Clear();
                }
            }
            
            // With 3 new pages and a previous index of 5, this selects 2. With no pages, Count - 1
            // is -1 and Max gives 0.
            chartTabs.SelectedIndex = Math.Max(0, Math.Min(selectedTabPage, chartTabs.TabPages.Count - 1));
            {
                // The print button and view toggles are usable only when pages exist.
                bool haveCharts = (chartTabs.TabPages.Count > 0);

                chartTabs.Visible = haveCharts;
                availabilityLabel.Text = haveCharts ? "" : "No data available to generate growth charts";
                availabilityLabel.Visible = !haveCharts;
                printChartsButton.Enabled = haveCharts;
                showChart.Enabled = haveCharts;
                showTable.Enabled = haveCharts;
            }
        }

        /// <summary>
        /// Disposes the old pages, and the controls on them, before the tabs are rebuilt.
        /// </summary>
        private void DisposeChartTabs()
        {
            for (int i = chartTabs.TabPages.Count - 1; i >= 0; i--)
                chartTabs.TabPages[i].Dispose();
        }

        /// <summary>
        /// Keeps at most one subscription. Patient ien 123 gives "PCC.123.MSR", and switching
        /// patients unsubscribes the old one first. With no Context or no patient, it is cleared.
        /// </summary>
        private void UpdateCurrentVitalsSubscription()
        {
            if ((Context != null) && Context.HasPatient)
            {
                string vitalsSubscriptionString = "PCC." + Context.Patient.Ien + ".MSR";
                if (vitalsSubscriptionString != this.CurrentVitalsSubscription)
                {
                    ClearCurrentVitalsSubscription();
                    this.Session.Subscribe(vitalsSubscriptionString);
                    this.CurrentVitalsSubscription = vitalsSubscriptionString;
                }
            }
            else
            {
                ClearCurrentVitalsSubscription();
            }
        }

        /// <summary>
        /// Unsubscribes through Session, so Session must be non-null while a subscription is held.
        /// </summary>
        protected void ClearCurrentVitalsSubscription()
        {
            if (this.CurrentVitalsSubscription != null)
            {
                this.Session.Unsubscribe(this.CurrentVitalsSubscription);
                this.CurrentVitalsSubscription = null;
            }
        }

        /// <summary>
        /// Age picks the set. At 35 months or less the patient gets the toddler-infant
        /// height-weight chart, plus head circumference at 18 months or less; older patients get
        /// the child height-weight and BMI charts. So 12 months gives two charts, 24 months one and
        /// 48 months two. Each chart then gets patient data and loads its image before parsing
        /// every visit.
        /// </summary>
        private List<InteractiveChart> BuildCharts(String patientName, bool isMale, float patientAgeInMonths, string[] visitData)
        {
            List<InteractiveChart> charts = new List<InteractiveChart>();

            int toddlerCeiling = 35;
            int infantCeiling = 18;
            if (patientAgeInMonths <= toddlerCeiling)
            {
                charts.Add(isMale ? ToddlerInfantHeightWeightChart.NewMale() : ToddlerInfantHeightWeightChart.NewFemale());

                if (patientAgeInMonths <= infantCeiling)
                    charts.Add(isMale ? InfantHeadCircumferenceChart.NewMale() : InfantHeadCircumferenceChart.NewFemale());
            }
            else
            {
                charts.Add(isMale ? ChildHeightWeightChart.NewMale() : ChildHeightWeightChart.NewFemale());
                charts.Add(isMale ? ChildBodyMassIndexChart.NewMale() : ChildBodyMassIndexChart.NewFemale());
            }

            foreach (InteractiveChart chart in charts)
            {
                chart.PatientName = patientName;
                chart.PatientAgeInMonths = patientAgeInMonths;
                chart.IsPatientMale = isMale;
                chart.LoadBackgroundImage();
                chart.GeneratePoints(visitData, "");
            }
            return charts;
        }

        /// <summary>
        /// The tagged chart draws itself onto the box's graphics.
        /// </summary>
        private void pictureBox_Paint(object sender, PaintEventArgs e)
        {
            ((sender as PictureBox).Tag as InteractiveChart).Paint(e.Graphics);
        }

        private void statusPanel_Paint(object sender, PaintEventArgs e)
        {
            if (StatusText.Length == 0)
            {
                e.Graphics.Clear(Color.White);
                return;
            }

            e.Graphics.Clear(Color.White);
            Font f = new Font("tahoma", 10F, FontStyle.Bold);
            e.Graphics.DrawString(StatusText, f, Brushes.Black, new System.Drawing.PointF(5, 5));
        }

        /// <summary>
        /// Set by pictureBox_MouseMove to the hovered point's text; empty when nothing is hit.
        /// </summary>
        string _statusText = "";
        public string StatusText
        {
            get { return _statusText; }
            set { _statusText = value; }
        }

        /// <summary>
        /// Repaints the box only when the hit point differs from the chart's active point, so
        /// movement within one point or over empty space causes no redraw.
        /// </summary>
        private void pictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            StatusText = "";
            ChartPoint point = ((sender as PictureBox).Tag as InteractiveChart).HitTest(e.Location);
            if (point != null)
            {
                StatusText = point.Label + " " + point.RawX + ",  " + point.RawY;
            }
            if (((sender as PictureBox).Tag as InteractiveChart).ActivePoint != point)
            {
                ((sender as PictureBox).Tag as InteractiveChart).ActivePoint = point;
                (sender as PictureBox).Invalidate();
            }
        }

        private void GrowthChartsComponent_Load(object sender, EventArgs e)
        {
            Startup();
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }

        /// <summary>
        /// Charts are gathered from the page tags in tab order. The button is enabled only when
        /// pages exist, which needs a patient in context.
        /// </summary>
        private void printChartsButton_Click(object sender, EventArgs e)
        {
            PediatricGrowthChartPdfGenerator pdf = new PediatricGrowthChartPdfGenerator();

            List<InteractiveChart> charts = new List<InteractiveChart>();
            foreach (TabPage page in chartTabs.TabPages)
                charts.Add((InteractiveChart)page.Tag);
            pdf.Charts = charts;
            pdf.Patient = Context.Patient;
            pdf.User = Session.User;
            pdf.PrintHrn = PrintHRN;

            OpenPdfGenerator(pdf);
        }
        /// <summary>
        /// A false return from Print or any exception shows the same message box. On success the
        /// output file is opened with the shell Open verb, or through xdg-open on Unix. Disposing
        /// the Process object does not end the viewer. The cursor is restored in finally either
        /// way.
        /// </summary>
        public void OpenPdfGenerator(PdfGenerator aPdf)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                if (aPdf.Print())
                {
                    System.Diagnostics.Process pdfReader = new System.Diagnostics.Process();
                    System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo(aPdf.Outfile);
                    start.Verb = "Open";
                    // Mono's shell "Open" does not hand a document to the desktop's opener.
                    if (Environment.OSVersion.Platform == PlatformID.Unix)
                        start = new System.Diagnostics.ProcessStartInfo("xdg-open", "\"" + aPdf.Outfile + "\"");
                    pdfReader.StartInfo = start;
                    pdfReader.Start();
                    pdfReader.Dispose();
                }
                else
                {
                    MessageBox.Show("Unable to generate or open PDF.", "PDF Acrobat Error");
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to generate or open PDF.", "PDF Acrobat Error");
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Switches to table mode and rebuilds every page.
        /// </summary>
        private void showTable_CheckedChanged(object sender, EventArgs e)
        {
            ShowChartsOrTables = false;
            RefreshAll();
        }

        /// <summary>
        /// Switches to chart mode and rebuilds every page.
        /// </summary>
        private void showChart_CheckedChanged(object sender, EventArgs e)
        {
            ShowChartsOrTables = true;
            RefreshAll();
        }

        /// <summary>
        /// Runs on both show and hide; RefreshAll returns at once when hidden.
        /// </summary>
        private void GrowthChartsComponent_VisibleChanged(object sender, EventArgs e)
        {
            RefreshAll();
        }

        private void iconBox_DoubleClick(object sender, EventArgs e)
        {
            AboutDialog dialog = new AboutDialog();
            dialog.RootAssembly = Assembly.GetExecutingAssembly();
            dialog.IncludeRoot = true;
            dialog.Show(this.Parent);
        }
        String _currentVitalsSubscription;
        int _selectedIndex;
        bool _showChartsOrTables;
    }
}
