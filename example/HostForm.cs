using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GalvoZa.BMXNet;
using GalvoZa.Model;
using GalvoZa.Xo.Components.PediatricGrowthChart.Forms;

namespace GrowthChartsExample
{
    /// <summary>
    /// Does the host application's part: it makes the session, with its context and user, and the
    /// RPC connection to the stand-in server, hands them to the control, and lets the user pick the
    /// current patient, ask for a refresh, and send the vitals event a host sends when vitals are entered.
    /// </summary>
    public class HostForm : Form
    {
        public readonly Session Session = new Session();
        public readonly GrowthChartsComponent Charts = new GrowthChartsComponent();
        public readonly ComboBox PatientBox = new ComboBox();

        public HostForm()
        {
            RpcServer server = new RpcServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "growth-data.txt"));
            Session.User = new User { Name = "NURSE,ANNE" };

            Charts.Session = Session;
            Charts.Bmx = new BMXNetSession(server);
            Charts.PrintHRN = true;
            Charts.Dock = DockStyle.Fill;

            PatientBox.DropDownStyle = ComboBoxStyle.DropDownList;
            PatientBox.Width = 200;
            PatientBox.Items.AddRange(server.Patients.ToArray());
            PatientBox.SelectedIndexChanged += (s, e) => Session.Context.Patient = (Patient)PatientBox.SelectedItem;
            PatientBox.SelectedIndex = 0;

            Button refresh = new Button { Text = "Refresh", Left = 210 };
            refresh.Click += (s, e) => Session.RequestRefresh();
            Button vitals = new Button { Text = "Vitals entered", Left = 290, Width = 100 };
            vitals.Click += (s, e) => Session.RaiseApplicationEvent("PCC." + Session.Context.Patient.Ien + ".MSR");

            Panel bar = new Panel { Dock = DockStyle.Top, Height = 28 };
            bar.Controls.AddRange(new Control[] { PatientBox, refresh, vitals });
            Controls.Add(Charts);
            Controls.Add(bar);
            Text = "Growth charts";
            Size = new System.Drawing.Size(680, 720);
        }

        [STAThread]
        static void Main()
        {
            Application.Run(new HostForm());
        }
    }
}
