// Stand-in for the host application's framework (GalvoZa.Model): the session, context, patient and
// user that a host hands to its controls, with only the members that the control calls and the host's
// part that raises their events.
using System;
using System.Collections.Generic;

namespace GalvoZa.Model
{
    public interface ModelConsumer
    {
        Session Session { get; set; }
    }

    public class Patient
    {
        public string Ien { get; set; }
        public string PatientName { get; set; }
        public string HRN { get; set; }
        /// <summary>Age in whole years.</summary>
        public int Age { get; set; }

        public override string ToString()
        {
            return PatientName;
        }
    }

    public class User
    {
        public string Name { get; set; }
    }

    public class ContextChangedArgs : EventArgs
    {
        public ContextChangedArgs(bool isPatientChange)
        {
            IsPatientChange = isPatientChange;
        }

        public bool IsPatientChange { get; private set; }
    }

    public class ApplicationEventArgs : EventArgs
    {
        public ApplicationEventArgs(string eventType)
        {
            EventType = eventType;
        }

        public string EventType { get; private set; }
    }

    public class Context
    {
        public event EventHandler<ContextChangedArgs> Changed;

        Patient _patient;
        /// <summary>Setting the current patient raises Changed as a patient change.</summary>
        public Patient Patient
        {
            get { return _patient; }
            set
            {
                _patient = value;
                if (Changed != null)
                    Changed(this, new ContextChangedArgs(true));
            }
        }

        public bool HasPatient
        {
            get { return _patient != null; }
        }
    }

    public class Session
    {
        readonly Context _context = new Context();
        readonly HashSet<string> _subscriptions = new HashSet<string>();

        public event EventHandler RefreshRequested;
        public event EventHandler<ApplicationEventArgs> ApplicationEvent;

        public Context Context
        {
            get { return _context; }
        }

        public User User { get; set; }

        public void Subscribe(string eventType)
        {
            _subscriptions.Add(eventType);
        }

        public void Unsubscribe(string eventType)
        {
            _subscriptions.Remove(eventType);
        }

        /// <summary>The host asks its controls to reload.</summary>
        public void RequestRefresh()
        {
            if (RefreshRequested != null)
                RefreshRequested(this, EventArgs.Empty);
        }

        /// <summary>An event from the server; it reaches ApplicationEvent only when subscribed.</summary>
        public void RaiseApplicationEvent(string eventType)
        {
            if (_subscriptions.Contains(eventType) && ApplicationEvent != null)
                ApplicationEvent(this, new ApplicationEventArgs(eventType));
        }
    }
}
