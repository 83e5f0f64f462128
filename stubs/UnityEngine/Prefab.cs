/*
 * Stand-in for the engine's prefab and scene files, in plain XML:
 * <GameObject name= active= pos="x,y,z" scale="x,y,z" rot="z"> holds component elements named by
 * their type, whose attributes set the fields of that name, and child <GameObject>s. A scene file
 * holds several root GameObjects under <Scene>.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
    internal static class Prefab
    {
        internal class Source { public XElement element; }

        static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();

        internal static GameObject Template(string file)
        {
            if (!templates.TryGetValue(file, out GameObject t))
            {
                XElement root = XDocument.Load(file).Root;
                templates[file] = t = new GameObject((string)root.Attribute("name"), true) { source = new Source { element = root } };
            }
            return t;
        }

        // A copy is built again from the file the original came from.
        internal static Object Copy(Object original)
        {
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            // Unity throws ArgumentException with this message, while this stub throws
            // NullReferenceException.
            if (go == null) throw new NullReferenceException("The Object you want to instantiate is null.");
            if (go.source == null) throw new NotSupportedException("Instantiate: only objects read from a prefab or scene file can be copied");
            GameObject copy = Build(new[] { go.source.element })[0];
            // Unity names a copy with "(Clone)" appended, while here it keeps the original's name.
            copy.name = go.name;
            return original is Component ? copy.GetComponent(original.GetType()) : copy;
        }

        internal static void LoadScene(string file) => Build(XDocument.Load(file).Root.Elements("GameObject"));

        static List<GameObject> Build(IEnumerable<XElement> roots)
        {
            var names = new Dictionary<string, GameObject>();
            var fields = new List<(Component, XElement)>();
            List<GameObject> built = roots.Select(r => Create(r, null, names, fields)).ToList();
            foreach (var (comp, el) in fields)
                foreach (XAttribute a in el.Attributes()) Set(comp, a.Name.LocalName, a.Value, names);
            foreach (GameObject go in built) Engine.WakeTree(go);
            return built;
        }

        static GameObject Create(XElement el, Transform parent, Dictionary<string, GameObject> names, List<(Component, XElement)> fields)
        {
            var go = new GameObject((string)el.Attribute("name") ?? "GameObject") { source = new Source { element = el } };
            if (parent != null) go.transform.Attach(parent);
            go.activeSelf_ = (string)el.Attribute("active") != "false";
            if (el.Attribute("pos") != null) go.transform.localPosition = (Vector3)Parse(typeof(Vector3), (string)el.Attribute("pos"), names);
            if (el.Attribute("scale") != null) go.transform.localScale = (Vector3)Parse(typeof(Vector3), (string)el.Attribute("scale"), names);
            if (el.Attribute("rot") != null) go.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Float((string)el.Attribute("rot"))));
            names.TryAdd(go.name, go);
            foreach (XElement child in el.Elements())
            {
                if (child.Name == "GameObject") Create(child, go.transform, names, fields);
                else fields.Add((go.AddRaw(FindType(child.Name.LocalName)), child));
            }
            return go;
        }

        static Type FindType(string name)
        {
            Type t = Engine.assemblies.SelectMany(a => a.GetTypes()).FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
            return t ?? throw new ArgumentException("no component type " + name);
        }

        static void Set(Component comp, string name, string value, Dictionary<string, GameObject> names)
        {
            for (Type t = comp.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(comp, Parse(f.FieldType, value, names));
                    return;
                }
            }
            throw new ArgumentException(comp.GetType().Name + " has no field " + name);
        }

        static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        static object Parse(Type type, string value, Dictionary<string, GameObject> names)
        {
            string[] parts = value.Split(',').Select(p => p.Trim()).Where(p => p.Length > 0).ToArray();
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type.IsPrimitive) return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            if (type == typeof(Vector3)) return new Vector3(Float(parts[0]), Float(parts[1]), parts.Length > 2 ? Float(parts[2]) : 0);
            if (type == typeof(Vector2)) return new Vector2(Float(parts[0]), Float(parts[1]));
            if (type == typeof(Color)) return new Color(Float(parts[0]), Float(parts[1]), Float(parts[2]), parts.Length > 3 ? Float(parts[3]) : 1);
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                Array array = Array.CreateInstance(item, parts.Length);
                for (int i = 0; i < parts.Length; i++) array.SetValue(Parse(item, parts[i], names), i);
                return type.IsArray ? array : Activator.CreateInstance(type, array);
            }
            Object target = value.StartsWith("Resources/") ? Resources.Load(value.Substring(10))
                : names.TryGetValue(value, out GameObject go) ? go : throw new ArgumentException("no object named " + value);
            if (type.IsInstanceOfType(target)) return target;
            return (target as GameObject)?.GetComponent(type) ?? throw new ArgumentException(value + " has no " + type.Name);
        }
    }
}
