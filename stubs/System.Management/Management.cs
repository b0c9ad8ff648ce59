// Stand-in for WMI (System.Management): Mono's build of it throws NotImplementedException.
// It answers "SELECT ... FROM <Class>" queries from a small data file describing this machine:
// wmi.xml beside the program, or the file that the WMI_DATA environment variable names; method calls are
// recorded in wmi-calls.log beside it.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace System.Management {
    public class ManagementObjectSearcher : IDisposable {
        readonly string scope;
        readonly string query;

        public ManagementObjectSearcher(string queryString) : this(@"root\cimv2", queryString) { }

        public ManagementObjectSearcher(string scope, string queryString) {
            this.scope = scope;
            query = queryString;
        }

        internal static string DataFile => Environment.GetEnvironmentVariable("WMI_DATA") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wmi.xml");

        public ManagementObjectCollection Get() {
            Match match = Regex.Match(query, @"^\s*SELECT\s+.+?\s+FROM\s+(\w+)", RegexOptions.IgnoreCase);
            if (!match.Success)
                throw new ManagementException("Invalid query");
            string className = match.Groups[1].Value;
            IEnumerable<ManagementObject> found = XDocument.Load(DataFile).Root.Elements()
                .Where(e => string.Equals(e.Name.LocalName, className, StringComparison.OrdinalIgnoreCase)
                    && string.Equals((string)e.Attribute("namespace") ?? @"root\cimv2", scope, StringComparison.OrdinalIgnoreCase))
                .Select(e => new ManagementObject(e));
            return new ManagementObjectCollection(found.ToList());
        }

        public void Dispose() { }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable {
        readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects) {
            this.objects = objects;
        }

        public int Count => objects.Count;

        public IEnumerator GetEnumerator() => objects.GetEnumerator();

        public void Dispose() { }
    }

    public class ManagementObject {
        readonly string className;

        internal ManagementObject(XElement instance) {
            className = instance.Name.LocalName;
            Properties = new PropertyDataCollection(instance.Elements().ToDictionary(p => p.Name.LocalName, Parse, StringComparer.OrdinalIgnoreCase));
        }

        public PropertyDataCollection Properties { get; }

        public object this[string propertyName] => Properties[propertyName].Value;

        /// <summary>Records the call, one line "Class.Method(arguments)", in wmi-calls.log beside the data file.</summary>
        public object InvokeMethod(string methodName, object[] args) {
            string log = Path.Combine(Path.GetDirectoryName(ManagementObjectSearcher.DataFile), "wmi-calls.log");
            File.AppendAllText(log, string.Format("{0}.{1}({2}){3}", className, methodName, string.Join(", ", args), Environment.NewLine));
            // Always returns null in this stub, unlike System.Management, where InvokeMethod runs
            // the WMI method and returns its return value.
            return null;
        }

        // A property's type is named by its "type" attribute (String when none); an array type
        // takes a comma-separated list.
        static PropertyData Parse(XElement property) {
            Type type = Type.GetType("System." + ((string)property.Attribute("type") ?? "String"), true);
            if (!type.IsArray)
                return new PropertyData(Convert.ChangeType(property.Value, type));
            string[] items = property.Value.Split(',');
            Array array = Array.CreateInstance(type.GetElementType(), items.Length);
            for (int i = 0; i < items.Length; i++)
                array.SetValue(Convert.ChangeType(items[i].Trim(), type.GetElementType()), i);
            return new PropertyData(array);
        }
    }

    public class PropertyDataCollection {
        readonly Dictionary<string, PropertyData> properties;

        internal PropertyDataCollection(Dictionary<string, PropertyData> properties) {
            this.properties = properties;
        }

        public PropertyData this[string propertyName] {
            get {
                if (!properties.TryGetValue(propertyName, out PropertyData data))
                    throw new ManagementException("Not found");
                return data;
            }
        }
    }

    public class PropertyData {
        internal PropertyData(object value) {
            Value = value;
        }

        public object Value { get; }
    }

    public class ManagementException : SystemException {
        public ManagementException(string message) : base(message) { }
    }
}

namespace System.Management {
    public class ConnectionOptions {
        public bool EnablePrivileges { get; set; }
    }

    public class ManagementScope {
        /// <summary>
        /// The path is ignored in this stub, unlike System.Management, where ManagementScope keeps
        /// it as its Path.
        /// </summary>
        public ManagementScope(string path) {
        }

        public ConnectionOptions Options { get; } = new ConnectionOptions();
    }

    public class WqlEventQuery {
        /// <summary>
        /// The argument is ignored in this stub, so EventClassName, WithinInterval and Condition
        /// stay unset; the real WqlEventQuery takes a class name or parses the query text into
        /// these properties.
        /// </summary>
        public WqlEventQuery(string queryOrEventClassName) {
        }

        public string EventClassName { get; set; }
        public TimeSpan WithinInterval { get; set; }
        public string Condition { get; set; }
    }

    /// <summary>This machine sends it no events.</summary>
    public class ManagementEventWatcher {
        public ManagementEventWatcher(ManagementScope scope, WqlEventQuery query) {
        }
    }
}
