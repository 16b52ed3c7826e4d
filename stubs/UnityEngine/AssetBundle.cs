// Stand-in for UnityEngine.AssetBundle, and the reader of the plain-text asset tables it and the game's loaders read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private Stubs.AssetTable table;

        public static AssetBundle LoadFromFile(string path)
        {
            // A missing or unreadable file throws here, while Unity's AssetBundle.LoadFromFile
            // returns null instead.
            return new AssetBundle { table = new Stubs.AssetTable(path), name = Path.GetFileName(path) };
        }

        public T LoadAsset<T>(string name) where T : Object => table.Load<T>(name);

        public bool Contains(string name) => table.Has(name);
    }
}

namespace Stubs
{
    // A table lists assets as "<Type> <key>"; indented lines under a GameObject build it (the format is
    // described at the top of stubs/assets.txt).
    internal sealed class AssetTable
    {
        private sealed class Entry
        {
            public string type;
            public string key;
            public int line;
            public readonly List<(int line, string text)> body = new List<(int, string)>();
            public Object built;
        }

        private static AssetTable game;

        // The game's own assets: assets.txt beside this assembly.
        internal static AssetTable Game => game ?? (game = new AssetTable(Path.Combine(Path.GetDirectoryName(typeof(AssetTable).Assembly.Location), "assets.txt")));

        private readonly string file;
        private readonly List<Entry> entries = new List<Entry>();

        internal AssetTable(string path)
        {
            file = path;
            string[] lines = File.ReadAllLines(path);
            Entry current = null;
            for (int i = 0; i < lines.Length; i++)
            {
                string text = lines[i].Trim();
                if (text.Length == 0 || text[0] == '#') continue;
                if (char.IsWhiteSpace(lines[i][0]))
                {
                    if (current == null) throw Error(i + 1, "an indented line before any asset");
                    current.body.Add((i + 1, text));
                    continue;
                }
                int space = text.IndexOf(' ');
                if (space < 0) throw Error(i + 1, "expected '<Type> <key>'");
                current = new Entry { type = text.Substring(0, space), key = text.Substring(space + 1).Trim(), line = i + 1 };
                entries.Add(current);
            }
        }

        internal bool Has(string key) => entries.Exists(e => e.key == key);

        // The asset of that key whose type is a T, built once; null when there is none.
        internal T Load<T>(string key) where T : Object
        {
            foreach (Entry e in entries)
            {
                if (e.key != key) continue;
                Type type = Resolve(e.type, e.line);
                if (!typeof(T).IsAssignableFrom(type)) continue;
                if (ReferenceEquals(e.built, null)) e.built = Build(e, type);
                return (T)e.built;
            }
            return null;
        }

        private Object Build(Entry e, Type type)
        {
            string name = e.key.Substring(e.key.LastIndexOf('/') + 1);
            if (name.LastIndexOf('.') > 0) name = name.Substring(0, name.LastIndexOf('.'));
            if (type == typeof(GameObject)) return BuildPrefab(e, name);
            if (e.body.Count > 0) throw Error(e.body[0].line, "only a GameObject has children or components");
            Object blank = typeof(ScriptableObject).IsAssignableFrom(type)
                ? ScriptableObject.CreateInstance(type)
                : (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        private GameObject BuildPrefab(Entry e, string name)
        {
            GameObject root = new GameObject(name);
            root.transform.SetParent(Host.PrefabRoot, false);
            foreach ((int line, string text) in e.body)
            {
                string rest = text;
                string word = Word(ref rest);
                switch (word)
                {
                    case "child":
                        Child(root.transform, rest);
                        break;
                    case "inactive":
                        Child(root.transform, rest).gameObject.SetActive(false);
                        break;
                    case "add":
                        Type type = Resolve(Word(ref rest), line);
                        if (!typeof(Component).IsAssignableFrom(type)) throw Error(line, type.FullName + " is not a component");
                        Child(root.transform, rest).gameObject.AddComponent(type);
                        break;
                    case "locate":
                        string childName = Word(ref rest);
                        RoR2.ChildLocator locator = root.GetComponent<RoR2.ChildLocator>() ?? root.AddComponent<RoR2.ChildLocator>();
                        RoR2.ChildLocator.NameTransformPair[] pairs = locator.transformPairs;
                        Array.Resize(ref pairs, pairs.Length + 1);
                        pairs[pairs.Length - 1] = new RoR2.ChildLocator.NameTransformPair { name = childName, transform = Child(root.transform, rest) };
                        locator.transformPairs = pairs;
                        break;
                    case "at":
                        Vector3 position = Vector(Word(ref rest), line), scale = Vector(Word(ref rest), line);
                        Transform placed = Child(root.transform, rest);
                        placed.localPosition = position;
                        placed.localScale = scale;
                        break;
                    case "set":
                        Set(root, Word(ref rest), rest, line);
                        break;
                    default:
                        throw Error(line, "unknown line '" + word + "'; expected child, inactive, add, locate, at or set");
                }
            }
            return root;
        }

        private static string Word(ref string rest)
        {
            int space = rest.IndexOf(' ');
            string word = space < 0 ? rest : rest.Substring(0, space);
            rest = space < 0 ? "" : rest.Substring(space + 1).Trim();
            return word;
        }

        // "set <Type>.<field> @<path>": the field of the first such component in the asset refers to the
        // object at path, as the field's type; "set <Type>.<field> <number>" gives a number field that number.
        private void Set(GameObject root, string target, string value, int line)
        {
            int dot = target.LastIndexOf('.');
            Type type = Resolve(target.Substring(0, Math.Max(dot, 0)), line);
            Component component = Array.Find(root.GetComponentsInChildren<Component>(true), c => type.IsInstanceOfType(c)) ?? throw Error(line, "no " + type.Name + " to set");
            FieldInfo field = type.GetField(target.Substring(dot + 1)) ?? throw Error(line, "no field " + target);
            if (!value.StartsWith("@"))
            {
                field.SetValue(component, Convert.ChangeType(float.Parse(value, CultureInfo.InvariantCulture), field.FieldType));
                return;
            }
            Transform t = Child(root.transform, value.Substring(1));
            field.SetValue(component, field.FieldType == typeof(GameObject) ? t.gameObject : field.FieldType == typeof(Transform) ? t : (object)t.GetComponent(field.FieldType));
        }

        private Vector3 Vector(string text, int line)
        {
            string[] parts = text.Split(',');
            if (parts.Length != 3) throw Error(line, "expected x,y,z but found '" + text + "'");
            float[] v = Array.ConvertAll(parts, p => float.Parse(p, CultureInfo.InvariantCulture));
            return new Vector3(v[0], v[1], v[2]);
        }

        // The child at a '/'-separated path under root, made where missing.
        private static Transform Child(Transform root, string path)
        {
            Transform t = root;
            if (path.Length == 0) return t;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.Find(part);
                if (next == null)
                {
                    next = new GameObject(part).transform;
                    next.SetParent(t, false);
                }
                t = next;
            }
            return t;
        }

        // A full type name from any loaded assembly; "UnityEngine." may be left off.
        private Type Resolve(string typeName, int line)
        {
            foreach (string candidate in new[] { typeName, "UnityEngine." + typeName })
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = a.GetType(candidate);
                    if (t != null) return t;
                }
            }
            throw Error(line, "unknown type '" + typeName + "'");
        }

        private Exception Error(int line, string message) => new FormatException(file + ":" + line + ": " + message);
    }
}
