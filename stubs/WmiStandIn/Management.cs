// Stand-in for WMI (the framework's System.Management, which does not work under Mono): the types and members the
// project's code calls, with the same names. They answer from the machine file described in MachineData.cs (named by
// the environment variable WMI_STANDIN_MACHINE_FILE).

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace System.Management
{
    /// <summary>
    /// A set of properties: a class instance, method parameters or error information.
    /// </summary>
    public class ManagementBaseObject : IDisposable
    {
        internal PropertyDataCollection? _properties;

        internal ManagementBaseObject(PropertyDataCollection? properties)
        {
            _properties = properties;
        }

        /// <summary>
        /// Gets or sets a property's value; a value set is converted to the property's CIM type.
        /// </summary>
        public object this[string propertyName]
        {
            get => GetPropertyValue(propertyName);
            set => SetPropertyValue(propertyName, value);
        }

        public PropertyDataCollection Properties => Bound();

        /// <summary>
        /// The property's value, boxed in the C# type of its CIM type; throws ManagementException when there is no such property.
        /// </summary>
        public object GetPropertyValue(string propertyName)
        {
            return Bound()[propertyName].Value;
        }

        public void SetPropertyValue(string propertyName, object value)
        {
            var property = Bound().Find(propertyName);
            if (property != null)
                property.Value = MachineData.ConvertTo(value, property.CimType);
            else
                Bound().Set(new PropertyData(propertyName, value, MachineData.CimTypeOf(value)));
        }

        internal virtual PropertyDataCollection Bound()
        {
            return _properties ??= new PropertyDataCollection();
        }

        public override string ToString()
        {
            return _properties?.Find("Description")?.Value as string ?? base.ToString();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// An instance of a class in the machine file.
    /// </summary>
    public class ManagementObject : ManagementBaseObject
    {
        private ManagementPath _path = new ManagementPath();

        internal string Namespace = MachineData.DefaultNamespace;
        internal string ClassName = string.Empty;
        internal int Index = -1;

        public ManagementObject() : base(null)
        {
        }

        internal ManagementObject(string ns, string className, int index, PropertyDataCollection properties) : base(properties)
        {
            Namespace = ns;
            ClassName = className;
            Index = index;
            _path = new ManagementPath(MachineData.PathOf(ns, className, properties));
        }

        /// <summary>
        /// The object path; setting it binds the object to the instance it names when a property is first read.
        /// </summary>
        public ManagementPath Path
        {
            get => _path;
            set
            {
                _path = value ?? new ManagementPath();
                _properties = null;
                Index = -1;
            }
        }

        /// <summary>
        /// Reads the instance's properties again from the machine file.
        /// </summary>
        public void Get()
        {
            var root = MachineData.Load();
            if (Index < 0)
                (Namespace, ClassName, Index) = MachineData.Identify(root, _path.NamespacePath, _path);
            _properties = MachineData.ReadInstance(MachineData.GetClass(root, Namespace, ClassName)[Index] as JObject);
        }

        /// <summary>
        /// Writes the properties back over the instance in the machine file.
        /// </summary>
        public ManagementPath Put()
        {
            var properties = Bound();
            var root = MachineData.Load();
            var instances = MachineData.GetClass(root, Namespace, ClassName, create: true);
            var instance = MachineData.WriteInstance(properties);
            if (Index >= 0 && Index < instances.Count)
            {
                instances[Index] = instance;
            }
            else
            {
                instances.Add(instance);
                Index = instances.Count - 1;
            }

            MachineData.Save(root);
            return _path = new ManagementPath(MachineData.PathOf(Namespace, ClassName, properties));
        }

        /// <summary>
        /// Writes the properties back; here the write is done before the call returns.
        /// </summary>
        public void Put(ManagementOperationObserver watcher)
        {
            Put();
        }

        /// <summary>
        /// The in-parameters that the machine file declares for the method, all null.
        /// </summary>
        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            Bound();
            var declaration = MachineData.GetMethod(MachineData.Load(), Namespace, ClassName, methodName);
            var parameters = new PropertyDataCollection();
            foreach (var parameter in (declaration["in"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                parameters.Set(new PropertyData(parameter.Name, null, (string)parameter.Value));
            return new ManagementBaseObject(parameters);
        }

        /// <summary>
        /// Runs a method declared in the machine file: appends the instance it declares under "addsInstance" and
        /// returns its "out" values.
        /// </summary>
        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            Bound();
            var root = MachineData.Load();
            var declaration = MachineData.GetMethod(root, Namespace, ClassName, methodName);
            var outParameters = MachineData.ReadInstance(declaration["out"] as JObject ?? new JObject { ["ReturnValue"] = new JObject { ["uint32"] = 0 } });

            if (declaration["addsInstance"] is JObject adds)
            {
                var instances = MachineData.GetClass(root, Namespace, ClassName, create: true);
                var properties = new PropertyDataCollection();
                foreach (var rule in adds.Properties())
                    properties.Set(MachineData.NewValue(rule, instances));
                foreach (PropertyData parameter in inParameters?.Properties ?? new PropertyDataCollection())
                    properties.Set(parameter);
                instances.Add(MachineData.WriteInstance(properties));
                MachineData.Save(root);
            }

            return new ManagementBaseObject(outParameters);
        }

        internal override PropertyDataCollection Bound()
        {
            if (_properties == null)
                Get();
            return _properties!;
        }

        /// <summary>
        /// The object path, e.g. \\.\root\cimv2:Win32_DiskPartition.DeviceID="Disk #0, Partition #0".
        /// </summary>
        public override string ToString()
        {
            return _path.Path;
        }
    }

    /// <summary>
    /// A class in the machine file.
    /// </summary>
    public class ManagementClass : ManagementObject
    {
        public ManagementClass(string path) : this(null, new ManagementPath(path), null)
        {
        }

        public ManagementClass(ManagementScope? scope, ManagementPath path, ObjectGetOptions? options)
        {
            Path = path;
            Namespace = MachineData.NormalizeNamespace(scope?.Path.Path ?? path.NamespacePath);
            ClassName = path.ClassName;
            _properties = new PropertyDataCollection();
        }

        public ManagementObjectCollection GetInstances()
        {
            var instances = MachineData.GetClass(MachineData.Load(), Namespace, ClassName);
            return new ManagementObjectCollection(instances
                .Select((instance, index) => (ManagementBaseObject)new ManagementObject(Namespace, ClassName, index, MachineData.ReadInstance(instance as JObject)))
                .ToList());
        }
    }

    /// <summary>
    /// Runs a WQL query (see MachineData.cs) against the machine file.
    /// </summary>
    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string _scope;
        private readonly string _query;

        public ManagementObjectSearcher(string queryString) : this(MachineData.DefaultNamespace, queryString)
        {
        }

        public ManagementObjectSearcher(string scope, string queryString)
        {
            _scope = MachineData.NormalizeNamespace(scope);
            _query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            return new ManagementObjectCollection(MachineData.Query(_scope, _query));
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The objects a query or GetInstances returned.
    /// </summary>
    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementBaseObject> _objects;

        internal ManagementObjectCollection(List<ManagementBaseObject> objects)
        {
            _objects = objects;
        }

        public int Count => _objects.Count;

        public IEnumerator GetEnumerator()
        {
            return _objects.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// One property: name, value and CIM type.
    /// </summary>
    public class PropertyData
    {
        internal PropertyData(string name, object? value, string cimType)
        {
            Name = name;
            Value = value;
            CimType = cimType;
        }

        public string Name { get; }

        public object? Value { get; set; }

        internal string CimType { get; }
    }

    /// <summary>
    /// The properties of an object, in file order; names compare case-insensitively.
    /// </summary>
    public class PropertyDataCollection : IEnumerable
    {
        private readonly List<PropertyData> _items = new List<PropertyData>();

        public int Count => _items.Count;

        public PropertyData this[string propertyName] => Find(propertyName) ?? throw new ManagementException("Not found " + propertyName);

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        internal PropertyData? Find(string propertyName)
        {
            return _items.FirstOrDefault(p => string.Equals(p.Name, propertyName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Replaces the property of the same name, or adds it at the end.
        /// </summary>
        internal void Set(PropertyData property)
        {
            var index = _items.FindIndex(p => string.Equals(p.Name, property.Name, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
                _items.Add(property);
            else
                _items[index] = property;
        }
    }

    /// <summary>
    /// An object path: [\\server\namespace:]Class[.Key=value[,Key=value]] or Class=@.
    /// </summary>
    public class ManagementPath
    {
        private string _path = string.Empty;

        public ManagementPath() : this(string.Empty)
        {
        }

        public ManagementPath(string path)
        {
            Path = path;
        }

        public string Path
        {
            get => _path;
            set
            {
                _path = value ?? string.Empty;
                Parse();
            }
        }

        public string NamespacePath { get; private set; } = string.Empty;

        public string ClassName { get; private set; } = string.Empty;

        internal List<KeyValuePair<string, string>> Keys { get; } = new List<KeyValuePair<string, string>>();

        public override string ToString()
        {
            return _path;
        }

        private void Parse()
        {
            var text = _path.Trim();
            var equals = text.IndexOf('=');
            var colon = text.IndexOf(':');
            var hasNamespace = colon >= 0 && (equals < 0 || colon < equals);
            NamespacePath = hasNamespace ? text.Substring(0, colon) : string.Empty;
            if (hasNamespace)
                text = text.Substring(colon + 1);

            var keysAt = text.IndexOfAny(new[] { '.', '=' });
            ClassName = keysAt < 0 ? text : text.Substring(0, keysAt);
            Keys.Clear();
            if (keysAt < 0 || text[keysAt] == '=')
                return;

            for (var i = keysAt + 1; i < text.Length;)
            {
                var assign = text.IndexOf('=', i);
                if (assign < 0)
                    break;
                var name = text.Substring(i, assign - i).Trim(' ', ',');
                var value = new Text.StringBuilder();
                i = assign + 1;
                if (i < text.Length && (text[i] == '"' || text[i] == '\''))
                {
                    var quote = text[i];
                    for (i++; i < text.Length && text[i] != quote; i++)
                    {
                        if (quote == '"' && text[i] == '\\' && i + 1 < text.Length)
                            i++;
                        value.Append(text[i]);
                    }

                    i++;
                }
                else
                {
                    var end = text.IndexOf(',', i);
                    end = end < 0 ? text.Length : end;
                    value.Append(text.Substring(i, end - i).Trim());
                    i = end;
                }

                Keys.Add(new KeyValuePair<string, string>(name, value.ToString()));
            }
        }
    }

    /// <summary>
    /// The namespace a class is looked up in, e.g. \\localhost\root\default.
    /// </summary>
    public class ManagementScope
    {
        public ManagementScope(string path)
        {
            Path = new ManagementPath(path);
        }

        public ManagementPath Path { get; set; }
    }

    /// <summary>
    /// Options of a class binding; none apply here.
    /// </summary>
    public class ObjectGetOptions
    {
    }

    /// <summary>
    /// Options of a method call; none apply here.
    /// </summary>
    public class InvokeMethodOptions
    {
    }

    /// <summary>
    /// Watcher of an asynchronous operation; operations here finish before the call returns.
    /// </summary>
    public class ManagementOperationObserver
    {
    }

    /// <summary>
    /// A WMI error: no machine file, invalid namespace, class, method or query, or an object that is not found.
    /// </summary>
    public class ManagementException : SystemException
    {
        public ManagementException()
        {
        }

        public ManagementException(string message) : base(message)
        {
        }

        /// <summary>
        /// The error as an object whose Description is the message.
        /// </summary>
        public ManagementBaseObject ErrorInformation
        {
            get
            {
                var properties = new PropertyDataCollection();
                properties.Set(new PropertyData("Description", Message, "string"));
                return new ManagementBaseObject(properties);
            }
        }
    }
}
