// Stand-in for Windows' WMI (System.Management): reports this machine's serial ports as
// Win32_PnPEntity would. Each link or device named COM<n> in the working folder is an entity named
// "Serial Port (COM<n>)". Only the members that the program calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace System.Management
{
    public class ManagementBaseObject
    {
        private readonly Dictionary<string, object> _values;

        internal ManagementBaseObject(Dictionary<string, object> values)
        {
            _values = values;
        }

        public object this[string propertyName] => _values[propertyName];

        public Dictionary<string, PropertyData> Properties =>
            _values.ToDictionary(pair => pair.Key, pair => new PropertyData(pair.Value));

        internal static ManagementBaseObject SerialPortEntity(string portName) =>
            new ManagementBaseObject(new Dictionary<string, object> { ["Name"] = $"Serial Port ({portName})" });

        internal static IEnumerable<string> SerialPortNames() =>
            Directory.GetFileSystemEntries(Environment.CurrentDirectory)
                .Select(Path.GetFileName)
                .Where(name => Regex.IsMatch(name, @"^COM\d+$"))
                .OrderBy(name => name);
    }

    public class PropertyData
    {
        internal PropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string _query;

        public ManagementObjectSearcher(string queryString)
        {
            _query = queryString;
        }

        public IEnumerable<ManagementBaseObject> Get()
        {
            // Only the class name in the query text is checked. Any WHERE clause or property list
            // is ignored, unlike WMI, which evaluates the whole WQL query.
            if (!_query.Contains("Win32_PnPEntity"))
            {
                return Enumerable.Empty<ManagementBaseObject>();
            }
            return ManagementBaseObject.SerialPortNames().Select(ManagementBaseObject.SerialPortEntity).ToList();
        }

        public void Dispose()
        {
        }
    }

    public class WqlEventQuery
    {
        public WqlEventQuery(string eventClassName, TimeSpan withinInterval, string condition)
        {
            EventClassName = eventClassName;
            WithinInterval = withinInterval;
            Condition = condition;
        }

        public string EventClassName { get; }
        public TimeSpan WithinInterval { get; }
        public string Condition { get; }
    }

    public class EventArrivedEventArgs : EventArgs
    {
        internal EventArrivedEventArgs(ManagementBaseObject newEvent)
        {
            NewEvent = newEvent;
        }

        public ManagementBaseObject NewEvent { get; }
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    /// <summary>
    /// Raises EventArrived, with the entity as TargetInstance, when a serial port appears or, but for
    /// __InstanceCreationEvent, goes; checked every WithinInterval.
    /// </summary>
    public class ManagementEventWatcher : IDisposable
    {
        private readonly WqlEventQuery _query;
        private Timer _timer;
        private HashSet<string> _known;

        public ManagementEventWatcher(WqlEventQuery query)
        {
            _query = query;
        }

        public event EventArrivedEventHandler EventArrived;

        public void Start()
        {
            _known = new HashSet<string>(ManagementBaseObject.SerialPortNames());
            _timer = new Timer(_ => Check(), null, _query.WithinInterval, _query.WithinInterval);
        }

        private void Check()
        {
            var now = new HashSet<string>(ManagementBaseObject.SerialPortNames());
            // The query's Condition is never read, so every port change is reported. WMI would
            // only raise the events that match the condition.
            var gone = _query.EventClassName == "__InstanceCreationEvent" ? Enumerable.Empty<string>() : _known.Except(now);
            var changed = now.Except(_known).Concat(gone).ToList();
            _known = now;
            foreach (var port in changed)
            {
                var entity = new ManagementBaseObject(new Dictionary<string, object>
                {
                    ["TargetInstance"] = ManagementBaseObject.SerialPortEntity(port)
                });
                EventArrived?.Invoke(this, new EventArrivedEventArgs(entity));
            }
        }

        public void Dispose()
        {
            _timer?.Dispose();
        }
    }
}
