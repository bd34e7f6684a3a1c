// Stand-in for the Unity engine's deserialization of prefabs and ScriptableObject assets, read from JSON files.
//
// Prefab JSON (data/prefabs/**/<Name>.json) is one GameObject tree; every key may be left out:
//   { "name": "MailView", "active": true, "layer": 5 (or a layer name), "tag": "Untagged",
//     "position": [x, y, z], "scale": [x, y, z], "euler": [x, y, z],          (local to the parent)
//     "components": [ { "type": "MailView", "<field>": <value>, ... }, ... ],
//     "children": [ <the same form>, ... ] }
// "type" is a game class or an engine one ("Text", "CircleCollider2D", "Animator", ...); naming "RectTransform" or
// any UnityEngine.UI type makes the object's transform a RectTransform. The other keys set the component's fields or
// settable properties ("enabled"). Values: numbers, booleans, strings, enums by name, arrays for lists and arrays and
// for structs in field order ([1, 2] is a Vector2), objects for classes and structs by field name. For a field of a
// UnityEngine.Object type the value is a reference: "/" the prefab's root, "/Panel/Title" the object at that path
// (its component of the field's type), or the name of another prefab under data/prefabs; for art and sound types a
// name gives a blank asset of that name. An Animator lists its states, the first playing until Play names another:
//   "states": [ { "name": "Attack1", "length": 0.8, "loop": false,
//                 "events": [ { "time": 0.3, "functionName": "ExecuteAttack", "intParameter": 1 } ] } ]
// A game component's serialized fields (public or [SerializeField], not [HideInInspector]) of a UnityEngine.Object
// type that the file leaves unset get a blank placeholder of their declared type.
// A ScriptableObject asset is one JSON object mapped the same way onto the asset type's fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Prefabs
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private static readonly Assembly engine = typeof(Object).Assembly;
        private static readonly JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        private static string PrefabFolder => Path.Combine(Application.streamingAssetsPath, "prefabs");

        /// <summary>The prefab in the file, loaded once: an asset, never woken.</summary>
        internal static GameObject Load(string file)
        {
            file = Path.GetFullPath(file);
            if (loaded.TryGetValue(file, out GameObject known)) return known;
            JsonElement json = JsonDocument.Parse(File.ReadAllText(file), options).RootElement;
            List<(Component, JsonElement)> pending = new List<(Component, JsonElement)>();
            GameObject root = Build(json, Path.GetFileNameWithoutExtension(file), pending);
            loaded[file] = root;
            foreach ((Component c, JsonElement e) in pending) SetMembers(c, e, root);
            foreach ((Component c, JsonElement e) in pending) FillBlanks(c);
            return root;
        }

        internal static Object LoadScriptable(Type type, string file)
        {
            Object asset = (Object)Activator.CreateInstance(type, true);
            SetMembers(asset, JsonDocument.Parse(File.ReadAllText(file), options).RootElement, null);
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        private static GameObject Build(JsonElement json, string defaultName, List<(Component, JsonElement)> pending)
        {
            List<(Type, JsonElement)> parts = new List<(Type, JsonElement)>();
            bool rect = false;
            if (json.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement c in components.EnumerateArray())
                {
                    Type type = ComponentType(c.GetProperty("type").GetString());
                    rect |= typeof(RectTransform).IsAssignableFrom(type) || type.Namespace == "UnityEngine.UI";
                    parts.Add((type, c));
                }
            }
            GameObject go = new GameObject(Text(json, "name") ?? defaultName, false, rect ? typeof(RectTransform) : typeof(Transform));
            if (json.TryGetProperty("active", out JsonElement active)) go.activeSelfValue = active.GetBoolean();
            if (json.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(layer.GetString()) : layer.GetInt32();
            go.tag = Text(json, "tag") ?? go.tag;
            if (json.TryGetProperty("position", out JsonElement position)) go.transform.localPosition = (Vector3)Convert(position, typeof(Vector3), go);
            if (json.TryGetProperty("scale", out JsonElement scale)) go.transform.localScale = (Vector3)Convert(scale, typeof(Vector3), go);
            if (json.TryGetProperty("euler", out JsonElement euler)) go.transform.localEulerAngles = (Vector3)Convert(euler, typeof(Vector3), go);
            foreach ((Type type, JsonElement e) in parts)
            {
                pending.Add((typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AttachComponent(type), e));
            }
            if (json.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                {
                    Build(child, "GameObject", pending).transform.SetParent(go.transform, false);
                }
            }
            return go;
        }

        private static string Text(JsonElement json, string key)
        {
            return json.TryGetProperty(key, out JsonElement value) ? value.GetString() : null;
        }

        /// <summary>A component type by name: a game class, or an engine one.</summary>
        private static Type ComponentType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            foreach (string space in new[] { "", "UnityEngine.", "UnityEngine.UI.", "UnityStandardAssets.ImageEffects." })
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type type = assembly.GetType(space + name);
                    if (type != null && typeof(Component).IsAssignableFrom(type)) return types[name] = type;
                }
            }
            throw new InvalidDataException("No component type named " + name);
        }

        /// <summary>Sets the fields (or settable properties) named by the JSON object's keys.</summary>
        private static void SetMembers(object target, JsonElement json, GameObject root)
        {
            foreach (JsonProperty p in json.EnumerateObject())
            {
                if (p.Name == "type" && target is Component) continue;
                FieldInfo field = null;
                PropertyInfo property = null;
                for (Type t = target.GetType(); t != null && field == null && property == null; t = t.BaseType)
                {
                    field = t.GetField(p.Name, Members | BindingFlags.DeclaredOnly);
                    property = field == null ? t.GetProperty(p.Name, Members | BindingFlags.DeclaredOnly) : null;
                }
                if (field != null) field.SetValue(target, Convert(p.Value, field.FieldType, root));
                else if (property != null && property.CanWrite) property.SetValue(target, Convert(p.Value, property.PropertyType, root));
                else Debug.LogWarning(target.GetType().Name + " has no field " + p.Name);
            }
        }

        private static object Convert(JsonElement v, Type t, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (typeof(Object).IsAssignableFrom(t)) return Reference(v.GetString(), t, root);
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), t);
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type item = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                foreach (JsonElement e in v.EnumerateArray()) list.Add(Convert(e, item, root));
                if (!t.IsArray) return list;
                Array array = Array.CreateInstance(item, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            object value = Activator.CreateInstance(t, true);
            if (v.ValueKind == JsonValueKind.Array)
            {
                FieldInfo[] fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
                int i = 0;
                foreach (JsonElement e in v.EnumerateArray()) fields[i].SetValue(value, Convert(e, fields[i++].FieldType, root));
            }
            else
            {
                SetMembers(value, v, root);
            }
            return value;
        }

        /// <summary>"/path" inside the prefab, else another prefab by name, else a blank asset of that name.</summary>
        private static Object Reference(string reference, Type t, GameObject root)
        {
            GameObject target;
            if (reference.StartsWith("/") && root != null)
            {
                string path = reference.Trim('/');
                target = path.Length == 0 ? root : root.transform.Find(path)?.gameObject;
                if (target == null) throw new InvalidDataException(root.name + " has no object at " + reference);
            }
            else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                string file = AssetBundle.FindFile(PrefabFolder, reference);
                if (file == null) return Placeholder(t, reference);
                target = Load(file);
            }
            else
            {
                return Placeholder(t, reference);
            }
            return target.As(t);
        }

        /// <summary>The object itself, its transform or its first component of the type.</summary>
        internal static Object As(this GameObject go, Type t)
        {
            if (t.IsInstanceOfType(go)) return go;
            foreach (Component c in go.components)
            {
                if (t.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        /// <summary>A blank asset of the type, named: a GameObject, a component on a blank GameObject, or an empty asset.</summary>
        internal static Object Placeholder(Type t, string name)
        {
            if (t.IsAbstract) return null;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                bool rect = typeof(RectTransform).IsAssignableFrom(t) || t.Namespace == "UnityEngine.UI";
                GameObject go = new GameObject(name, false, rect ? typeof(RectTransform) : typeof(Transform));
                if (t == typeof(GameObject)) return go;
                return typeof(Transform).IsAssignableFrom(t) ? go.transform : go.AttachComponent(t);
            }
            if (t.GetConstructor(Members, null, Type.EmptyTypes, null) == null) return null;
            Object asset = (Object)Activator.CreateInstance(t, true);
            asset.name = name;
            return asset;
        }

        /// <summary>Gives each unset serialized engine-object field of a game component a blank of its type.</summary>
        private static void FillBlanks(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType.Assembly != engine || f.IsInitOnly || f.IsDefined(typeof(HideInInspector))) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (ReferenceEquals(f.GetValue(c), null)) f.SetValue(c, Placeholder(f.FieldType, f.Name));
                }
            }
        }
    }
}
