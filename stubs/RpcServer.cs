// Stand-in for the RPC server behind BMXNetSession: it answers the growth chart calls for a patient
// ien from a data file of patients and visits (growth-data.txt beside this file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GalvoZa.Model;

namespace GalvoZa.BMXNet
{
    public class RpcServer
    {
        class Record
        {
            public Patient Patient;
            public string Sex;
            public float AgeInMonths;
            public List<string[]> Visits = new List<string[]>();
        }

        readonly List<Record> _records = new List<Record>();

        /// <summary>
        /// Lines "patient|ien|name|HRN|sex|age in months", each followed by its lines
        /// "visit|date|age in months|weight in pounds|height in inches|head circumference in inches".
        /// </summary>
        public RpcServer(string dataFile)
        {
            foreach (string line in File.ReadAllLines(dataFile))
            {
                string[] fields = line.Trim().Split('|');
                if (fields[0] == "patient")
                {
                    Record record = new Record();
                    record.Sex = fields[4];
                    record.AgeInMonths = float.Parse(fields[5], CultureInfo.InvariantCulture);
                    record.Patient = new Patient { Ien = fields[1], PatientName = fields[2], HRN = fields[3], Age = (int)(record.AgeInMonths / 12) };
                    _records.Add(record);
                }
                else if (fields[0] == "visit")
                {
                    _records[_records.Count - 1].Visits.Add(fields);
                }
            }
        }

        public IEnumerable<Patient> Patients
        {
            get { return _records.Select(r => r.Patient); }
        }

        /// <summary>
        /// "VEN WCM INIT GROWTH DATA" gives "sex|age in months"; "VEN WCM GET GROWTH DATA" gives the
        /// visits joined by '|', each "date~age~pounds~~inches~~X", where X is the head circumference up
        /// to 35 months and the BMI past it. An unknown ien gets an empty reply.
        /// </summary>
        public string Answer(string rpc, string ien)
        {
            Record record = _records.FirstOrDefault(r => r.Patient.Ien == ien);
            if (rpc != "VEN WCM INIT GROWTH DATA" && rpc != "VEN WCM GET GROWTH DATA")
                throw new InvalidOperationException("Remote procedure not found: " + rpc);
            if (record == null)
                return "";
            if (rpc == "VEN WCM INIT GROWTH DATA")
                return record.Sex + "|" + record.AgeInMonths.ToString(CultureInfo.InvariantCulture);

            bool child = record.AgeInMonths > 35;
            return string.Join("|", record.Visits.Select(v =>
                string.Join("~", v[1], v[2], v[3], "", v[4], "", child ? Bmi(v[3], v[4]) : v[5])));
        }

        static string Bmi(string pounds, string inches)
        {
            double lbs, ins;
            if (!double.TryParse(pounds, NumberStyles.Float, CultureInfo.InvariantCulture, out lbs)
                || !double.TryParse(inches, NumberStyles.Float, CultureInfo.InvariantCulture, out ins) || ins <= 0)
                return "";
            return (703 * lbs / (ins * ins)).ToString("0.0", CultureInfo.InvariantCulture);
        }
    }
}
