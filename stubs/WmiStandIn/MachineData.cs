// Stand-in for WMI (the framework's System.Management, which does not work under Mono): the machine file that
// answers every query, and the WQL it understands. The public types are in Management.cs.
//
// THE MACHINE FILE
// The environment variable WMI_STANDIN_MACHINE_FILE names a JSON file of class instances. It is read again on every
// query; Put and InvokeMethod write back into it. No data is built in: without the variable or the file every query
// throws ManagementException. Example:
//
// {
//   "namespaces": {
//     "root\\cimv2": {
//       "Win32_Battery": [ { "DeviceID": "1", "Name": "Internal", "Chemistry": { "uint16": 6 } } ],
//       "Win32_DiskDrive": [ { "DeviceID": "\\\\.\\PHYSICALDRIVE0", "Size": { "uint64": 512110190592 } } ],
//       "Win32_DiskPartition": [ { "DeviceID": "Disk #0, Partition #0" } ],
//       "Win32_DiskDriveToDiskPartition": [
//         { "Antecedent": { "ref": "Win32_DiskDrive.DeviceID='\\\\.\\PHYSICALDRIVE0'" },
//           "Dependent": { "ref": "Win32_DiskPartition.DeviceID='Disk #0, Partition #0'" } } ]
//     },
//     "root\\WMI": { "MSStorageDriver_ATAPISmartData": [] },
//     "root\\default": { "SystemRestore": [] }
//   },
//   "methods": {
//     "root\\default:SystemRestore.CreateRestorePoint": {
//       "in": { "Description": "string", "RestorePointType": "uint32", "EventType": "uint32" },
//       "out": { "ReturnValue": { "uint32": 0 } },
//       "addsInstance": { "SequenceNumber": "next", "CreationTime": "now" }
//     }
//   }
// }
//
// - "namespaces" maps namespace -> class -> array of instances. Namespace and class names compare case-insensitively
//   ("root\\DEFAULT" and "\\\\localhost\\root\\default" both name root\default; no namespace means root\cimv2).
//   A namespace or class missing from the file throws ManagementException ("Invalid namespace"/"Invalid class") as
//   WMI does; a class without instances is an empty array.
// - An instance maps property name (compared case-insensitively) -> value. Values keep their CIM types: a JSON string
//   is a CIM string, true/false a boolean, null is null, an integer sint32, a fraction real64, an array string[].
//   Any other type is written { "<cimtype>": value }, cimtype one of sint8 uint8 sint16 uint16 sint32 uint32 sint64
//   uint64 real32 real64 boolean string char16 datetime (a DMTF string such as "20240131120000.000000+060", read as
//   a string, as WMI does) ref (an object path, read as a string), or one of these followed by [] for an array,
//   e.g. { "uint8[]": [1, 2] } for a byte[]. The C# types are those of System.Management (uint16 -> ushort, ...).
// - An instance's object path (ToString()) takes its FIRST property as the key, e.g.
//   \\.\root\cimv2:Win32_DiskDrive.DeviceID="\\\\.\\PHYSICALDRIVE0": put the key property first.
// - An object path or ref is "[namespace:]Class.Property=value[,Property=value]": a value in double quotes has \\ and
//   \" escaped (as WMI writes paths), one in single quotes is taken as it stands. It names the instance whose
//   properties have these values (compared case-insensitively); the property need not be the key.
// - Associations are the instances of the association class: their ref properties name the ends.
//   "ASSOCIATORS OF {path} WHERE AssocClass = X [ResultClass = Y]" returns the other ends of every X instance that
//   has a ref to the instance named by path.
// - "SELECT ... FROM Class [WHERE ...]" returns the class's instances that match the WHERE clause (= <> != < > <= >=,
//   LIKE with % _ [], IS [NOT] NULL, AND, OR, NOT, parentheses; strings in quotes with \ escapes). The property
//   list is not applied: every property is returned. ManagementClass.GetInstances() returns all instances.
// - Put() writes the object's properties back over its instance (or appends it when it has none).
// - A method is declared under "methods" as "namespace:Class.Method"; an undeclared one throws ManagementException
//   ("Invalid method"). "in" gives the CIM types of the in-parameters (GetMethodParameters), "out" the values
//   InvokeMethod returns (default ReturnValue uint32 0). With "addsInstance", InvokeMethod appends a new instance of
//   the class: first the properties listed there, each "next" (largest value of that property so far + 1), "now"
//   (the current time as DMTF datetime) or a value written as above, then the in-parameters.

using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace System.Management
{
    /// <summary>
    /// Reads and writes the machine file named by <see cref="FileVariable"/>.
    /// </summary>
    internal static class MachineData
    {
        /// <summary>
        /// The environment variable that names the machine file.
        /// </summary>
        internal const string FileVariable = "WMI_STANDIN_MACHINE_FILE";

        internal const string DefaultNamespace = @"root\cimv2";

        private static readonly Dictionary<string, Type> _clrTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
        {
            { "sint8", typeof(sbyte) }, { "uint8", typeof(byte) }, { "sint16", typeof(short) }, { "uint16", typeof(ushort) },
            { "sint32", typeof(int) }, { "uint32", typeof(uint) }, { "sint64", typeof(long) }, { "uint64", typeof(ulong) },
            { "real32", typeof(float) }, { "real64", typeof(double) }, { "boolean", typeof(bool) }, { "string", typeof(string) },
            { "char16", typeof(char) }, { "datetime", typeof(string) }, { "ref", typeof(string) }, { "reference", typeof(string) }
        };

        internal static JObject Load()
        {
            var path = Environment.GetEnvironmentVariable(FileVariable);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                throw new ManagementException($"No WMI machine file: {FileVariable} is '{path}'.");

            return JObject.Parse(File.ReadAllText(path));
        }

        internal static void Save(JObject root)
        {
            File.WriteAllText(Environment.GetEnvironmentVariable(FileVariable), root.ToString());
        }

        /// <summary>
        /// "\\server\root\default", "root/DEFAULT" -> "root\DEFAULT"; empty -> root\cimv2.
        /// </summary>
        internal static string NormalizeNamespace(string? path)
        {
            path = (path ?? string.Empty).Replace('/', '\\');
            if (path.StartsWith(@"\\"))
            {
                var end = path.IndexOf('\\', 2);
                path = end < 0 ? string.Empty : path.Substring(end + 1);
            }

            return path.Length == 0 ? DefaultNamespace : path;
        }

        internal static JArray GetClass(JObject root, string ns, string className, bool create = false)
        {
            var nsObject = Find(root["namespaces"] as JObject, NormalizeNamespace(ns)) as JObject
                ?? throw new ManagementException("Invalid namespace " + ns);
            if (Find(nsObject, className) is JArray instances)
                return instances;
            if (!create)
                throw new ManagementException("Invalid class " + className);

            nsObject[className] = instances = new JArray();
            return instances;
        }

        /// <summary>
        /// The declaration of "namespace:Class.Method" under "methods".
        /// </summary>
        internal static JObject GetMethod(JObject root, string ns, string className, string methodName)
        {
            foreach (var method in (root["methods"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                var colon = method.Name.LastIndexOf(':');
                var name = method.Name.Substring(colon + 1);
                if (string.Equals(NormalizeNamespace(colon < 0 ? null : method.Name.Substring(0, colon)), NormalizeNamespace(ns), StringComparison.OrdinalIgnoreCase)
                    && string.Equals(name, className + "." + methodName, StringComparison.OrdinalIgnoreCase)
                    && method.Value is JObject declaration)
                    return declaration;
            }

            throw new ManagementException($"Invalid method {className}.{methodName}");
        }

        private static JToken? Find(JObject? parent, string name)
        {
            return parent?.Properties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))?.Value;
        }

        #region Values

        internal static PropertyDataCollection ReadInstance(JObject? instance)
        {
            var properties = new PropertyDataCollection();
            foreach (var property in instance?.Properties() ?? Enumerable.Empty<JProperty>())
                properties.Set(ReadValue(property.Name, property.Value));
            return properties;
        }

        internal static PropertyData ReadValue(string name, JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Null:
                    return new PropertyData(name, null, "string");
                case JTokenType.Boolean:
                    return new PropertyData(name, (bool)token, "boolean");
                case JTokenType.Integer:
                    return new PropertyData(name, (int)token, "sint32");
                case JTokenType.Float:
                    return new PropertyData(name, (double)token, "real64");
                case JTokenType.Array:
                    return new PropertyData(name, ToClr("string[]", token), "string[]");
                case JTokenType.Object when token is JObject typed && typed.Count == 1:
                    var cimType = typed.Properties().First().Name;
                    return new PropertyData(name, ToClr(cimType, typed.Properties().First().Value), cimType);
                default:
                    return new PropertyData(name, (string)token, "string");
            }
        }

        private static object? ToClr(string cimType, JToken token)
        {
            if (token.Type == JTokenType.Null)
                return null;
            if (!cimType.EndsWith("[]"))
                return token.ToObject(ClrType(cimType));

            var elementType = ClrType(cimType.Substring(0, cimType.Length - 2));
            var items = (JArray)token;
            var array = Array.CreateInstance(elementType, items.Count);
            for (var i = 0; i < items.Count; i++)
                array.SetValue(items[i].ToObject(elementType), i);
            return array;
        }

        private static Type ClrType(string cimType)
        {
            return _clrTypes.TryGetValue(cimType, out var type) ? type : throw new FormatException("Unknown CIM type " + cimType);
        }

        internal static JObject WriteInstance(PropertyDataCollection properties)
        {
            var instance = new JObject();
            foreach (PropertyData property in properties)
                instance[property.Name] = WriteValue(property);
            return instance;
        }

        private static JToken WriteValue(PropertyData property)
        {
            var value = property.Value;
            if (value is string && property.CimType == "string" || value is bool && property.CimType == "boolean")
                return new JValue(value);
            if (value is Array array)
                return new JObject { [property.CimType] = new JArray(array.Cast<object>().Select(item => new JValue(item))) };
            return new JObject { [property.CimType] = value == null ? JValue.CreateNull() : new JValue(value) };
        }

        /// <summary>
        /// The CIM type of a value set on a property the object does not have yet.
        /// </summary>
        internal static string CimTypeOf(object? value)
        {
            var type = value?.GetType() ?? typeof(string);
            var suffix = type.IsArray ? "[]" : string.Empty;
            if (type.IsArray)
                type = type.GetElementType();
            if (type.IsEnum)
                type = Enum.GetUnderlyingType(type);
            return _clrTypes.First(p => p.Value == type).Key + suffix;
        }

        /// <summary>
        /// Converts a value set on a property into the C# type of the property's CIM type.
        /// </summary>
        internal static object? ConvertTo(object? value, string cimType)
        {
            if (value == null)
                return null;
            if (value is Array array && cimType.EndsWith("[]"))
            {
                var elementType = ClrType(cimType.Substring(0, cimType.Length - 2));
                var converted = Array.CreateInstance(elementType, array.Length);
                for (var i = 0; i < array.Length; i++)
                    converted.SetValue(Convert.ChangeType(array.GetValue(i), elementType, CultureInfo.InvariantCulture), i);
                return converted;
            }

            var target = ClrType(cimType);
            return value.GetType() == target ? value : Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Value of an "addsInstance" property: "next", "now" or a value.
        /// </summary>
        internal static PropertyData NewValue(JProperty rule, JArray instances)
        {
            if (rule.Value.Type == JTokenType.String && (string)rule.Value == "now")
            {
                var now = DateTime.Now;
                var offset = (int)TimeZoneInfo.Local.GetUtcOffset(now).TotalMinutes;
                return new PropertyData(rule.Name, now.ToString("yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture) + (offset < 0 ? "-" : "+") + Math.Abs(offset).ToString("000"), "datetime");
            }

            if (rule.Value.Type != JTokenType.String || (string)rule.Value != "next")
                return ReadValue(rule.Name, rule.Value);

            var existing = instances.OfType<JObject>().Select(i => ReadInstance(i).Find(rule.Name)).Where(p => p?.Value != null).ToList();
            var cimType = existing.FirstOrDefault()?.CimType ?? "uint32";
            var next = existing.Count == 0 ? 1 : existing.Max(p => Convert.ToDecimal(p!.Value, CultureInfo.InvariantCulture)) + 1;
            return new PropertyData(rule.Name, ConvertTo(next, cimType), cimType);
        }

        /// <summary>
        /// Text of a value in an object path and in WQL comparisons.
        /// </summary>
        internal static string Text(object? value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
        }

        #endregion

        #region Paths

        /// <summary>
        /// Index of the instance whose properties have the key values.
        /// </summary>
        internal static int Resolve(JArray instances, IList<KeyValuePair<string, string>> keys)
        {
            for (var i = 0; i < instances.Count; i++)
            {
                var properties = ReadInstance(instances[i] as JObject);
                if (keys.Count > 0 && keys.All(k => properties.Find(k.Key) is PropertyData p && string.Equals(Text(p.Value), k.Value, StringComparison.OrdinalIgnoreCase)))
                    return i;
            }

            // A singleton path ("Class=@") names the only instance.
            if (keys.Count == 0 && instances.Count == 1)
                return 0;

            throw new ManagementException("Not found");
        }

        /// <summary>
        /// The object path of an instance, keyed by its first property.
        /// </summary>
        internal static string PathOf(string ns, string className, PropertyDataCollection properties)
        {
            var key = properties.Cast<PropertyData>().FirstOrDefault();
            if (key == null)
                return $@"\\.\{ns}:{className}";

            var value = key.Value is string text ? "\"" + text.Replace(@"\", @"\\").Replace("\"", "\\\"") + "\"" : Text(key.Value);
            return $@"\\.\{ns}:{className}.{key.Name}={value}";
        }

        #endregion

        #region Queries

        private static readonly Regex _select = new Regex(@"^\s*SELECT\s+.+?\s+FROM\s+(\w+)(?:\s+WHERE\s+(.*?))?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private static readonly Regex _associators = new Regex(@"^\s*ASSOCIATORS\s+OF\s+\{(.*)\}(?:\s+WHERE\s+(.*?))?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Answers a WQL query in the namespace <paramref name="ns"/>.
        /// </summary>
        internal static List<ManagementBaseObject> Query(string ns, string query)
        {
            var root = Load();
            var results = new List<ManagementBaseObject>();

            var select = _select.Match(query);
            if (select.Success)
            {
                var className = select.Groups[1].Value;
                var instances = GetClass(root, ns, className);
                var where = WqlWhere.Parse(select.Groups[2].Value);
                for (var i = 0; i < instances.Count; i++)
                {
                    var properties = ReadInstance(instances[i] as JObject);
                    if (where(properties))
                        results.Add(new ManagementObject(ns, className, i, properties));
                }

                return results;
            }

            var associators = _associators.Match(query);
            if (!associators.Success)
                throw new ManagementException("Invalid query " + query);

            var clauses = Regex.Matches(associators.Groups[2].Value, @"(\w+)\s*=\s*(\S+)").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value, StringComparer.OrdinalIgnoreCase);
            clauses.TryGetValue("AssocClass", out var assocClass);
            clauses.TryGetValue("ResultClass", out var resultClass);

            var source = new ManagementPath(associators.Groups[1].Value);
            var sourceNs = source.NamespacePath.Length > 0 ? source.NamespacePath : ns;
            var sourceId = Identify(root, sourceNs, source);

            foreach (var assocName in assocClass != null ? new[] { assocClass } : Array.Empty<string>())
            {
                foreach (var association in GetClass(root, ns, assocName).OfType<JObject>())
                {
                    var ends = new List<(string ns, string className, int index)>();
                    foreach (PropertyData reference in ReadInstance(association))
                    {
                        if (!reference.CimType.StartsWith("ref", StringComparison.OrdinalIgnoreCase) || reference.Value == null)
                            continue;
                        var path = new ManagementPath((string)reference.Value);
                        try
                        {
                            ends.Add(Identify(root, path.NamespacePath.Length > 0 ? path.NamespacePath : ns, path));
                        }
                        catch (ManagementException)
                        {
                            // A ref to an instance the file does not hold leads nowhere.
                        }
                    }

                    if (!ends.Any(e => Same(e, sourceId)))
                        continue;

                    foreach (var end in ends.Where(e => !Same(e, sourceId)))
                    {
                        if (resultClass != null && !string.Equals(end.className, resultClass, StringComparison.OrdinalIgnoreCase))
                            continue;
                        if (results.OfType<ManagementObject>().Any(r => Same((r.Namespace, r.ClassName, r.Index), end)))
                            continue;
                        var properties = ReadInstance(GetClass(root, end.ns, end.className)[end.index] as JObject);
                        results.Add(new ManagementObject(end.ns, end.className, end.index, properties));
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Namespace, class and index of the instance an object path names.
        /// </summary>
        internal static (string ns, string className, int index) Identify(JObject root, string ns, ManagementPath path)
        {
            if (path.ClassName.Length == 0)
                throw new ManagementException("Invalid object path " + path.Path);

            return (NormalizeNamespace(ns), path.ClassName, Resolve(GetClass(root, ns, path.ClassName), path.Keys));
        }

        private static bool Same((string ns, string className, int index) a, (string ns, string className, int index) b)
        {
            return a.index == b.index
                && string.Equals(a.className, b.className, StringComparison.OrdinalIgnoreCase)
                && string.Equals(NormalizeNamespace(a.ns), NormalizeNamespace(b.ns), StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }

    /// <summary>
    /// The WHERE clause of a WQL SELECT, as a test on an instance's properties.
    /// </summary>
    internal sealed class WqlWhere
    {
        private readonly List<(bool quoted, string text)> _tokens = new List<(bool quoted, string text)>();
        private int _position;

        private WqlWhere(string text)
        {
            for (var i = 0; i < text.Length;)
            {
                var c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '\'' || c == '"')
                {
                    var literal = new StringBuilder();
                    for (i++; i < text.Length && text[i] != c; i++)
                    {
                        if (text[i] == '\\' && i + 1 < text.Length)
                            i++;
                        literal.Append(text[i]);
                    }

                    _tokens.Add((true, literal.ToString()));
                    i++;
                }
                else
                {
                    var end = i + 1;
                    if ("=<>!".IndexOf(c) >= 0)
                        while (end < text.Length && "=<>".IndexOf(text[end]) >= 0) end++;
                    else if (c != '(' && c != ')')
                        while (end < text.Length && !char.IsWhiteSpace(text[end]) && "()=<>!'\"".IndexOf(text[end]) < 0) end++;
                    _tokens.Add((false, text.Substring(i, end - i)));
                    i = end;
                }
            }
        }

        internal static Func<PropertyDataCollection, bool> Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return _ => true;

            var parser = new WqlWhere(text);
            var test = parser.Or();
            if (parser._position < parser._tokens.Count)
                throw new ManagementException("Invalid query near " + parser._tokens[parser._position].text);
            return test;
        }

        private Func<PropertyDataCollection, bool> Or()
        {
            var test = And();
            while (Is("OR"))
            {
                var left = test;
                var right = And();
                test = o => left(o) || right(o);
            }

            return test;
        }

        private Func<PropertyDataCollection, bool> And()
        {
            var test = Not();
            while (Is("AND"))
            {
                var left = test;
                var right = Not();
                test = o => left(o) && right(o);
            }

            return test;
        }

        private Func<PropertyDataCollection, bool> Not()
        {
            if (Is("NOT"))
            {
                var inner = Not();
                return o => !inner(o);
            }

            if (Is("("))
            {
                var inner = Or();
                Expect(")");
                return inner;
            }

            var name = Next().text;
            if (Is("IS"))
            {
                var isNot = Is("NOT");
                Expect("NULL");
                return o => (o.Find(name)?.Value == null) != isNot;
            }

            var notLike = Is("NOT");
            if (notLike || Is("LIKE"))
            {
                if (notLike)
                    Expect("LIKE");
                var pattern = Like(Next().text);
                return o => o.Find(name)?.Value is object value && pattern.IsMatch(MachineData.Text(value)) != notLike;
            }

            var op = Next().text;
            var literal = Next();
            return o => Compare(o.Find(name)?.Value, op, literal);
        }

        private static bool Compare(object? value, string op, (bool quoted, string text) literal)
        {
            if (!literal.quoted && literal.text.Equals("NULL", StringComparison.OrdinalIgnoreCase))
                return (value == null) == (op == "=");
            if (value == null)
                return false;

            int order;
            if (literal.quoted || value is string)
                order = string.Compare(MachineData.Text(value), literal.text, StringComparison.OrdinalIgnoreCase);
            else if (value is bool flag)
                order = flag.CompareTo(bool.Parse(literal.text));
            else
                order = Convert.ToDecimal(value, CultureInfo.InvariantCulture).CompareTo(decimal.Parse(literal.text, CultureInfo.InvariantCulture));

            switch (op)
            {
                case "=": return order == 0;
                case "<>":
                case "!=": return order != 0;
                case "<": return order < 0;
                case ">": return order > 0;
                case "<=": return order <= 0;
                case ">=": return order >= 0;
                default: throw new ManagementException("Invalid operator " + op);
            }
        }

        /// <summary>
        /// WQL LIKE: % any text, _ one character, [abc] [a-c] [^a] one of a set.
        /// </summary>
        private static Regex Like(string pattern)
        {
            var regex = new StringBuilder("^");
            for (var i = 0; i < pattern.Length; i++)
            {
                var c = pattern[i];
                var close = c == '[' ? pattern.IndexOf(']', i + 1) : -1;
                if (c == '%')
                    regex.Append(".*");
                else if (c == '_')
                    regex.Append('.');
                else if (close > i)
                {
                    regex.Append('[').Append(pattern.Substring(i + 1, close - i - 1).Replace(@"\", @"\\")).Append(']');
                    i = close;
                }
                else
                    regex.Append(Regex.Escape(c.ToString()));
            }

            return new Regex(regex.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        private bool Is(string keyword)
        {
            if (_position >= _tokens.Count || _tokens[_position].quoted || !_tokens[_position].text.Equals(keyword, StringComparison.OrdinalIgnoreCase))
                return false;
            _position++;
            return true;
        }

        private void Expect(string keyword)
        {
            if (!Is(keyword))
                throw new ManagementException("Invalid query: " + keyword + " expected");
        }

        private (bool quoted, string text) Next()
        {
            if (_position >= _tokens.Count)
                throw new ManagementException("Invalid query: unexpected end");
            return _tokens[_position++];
        }
    }
}
