/*
 * Drives the game from text. Main sets the invariant culture, calls Start to register the scenes
 * and load scene 0, and then passes each input line to Execute until input ends or Host.quit is
 * set. Execute splits a line on spaces and maps its first word to a Host input call, a reflective
 * method call, a member read or write, or a dump of an object tree. Most input commands advance
 * one frame afterwards. Objects are found by path through Host.Find, and Component, Member,
 * MemberOf and TryConvert turn the command's words into components, members and typed values.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// The start: registers the scene builders, loads scene 0 as Unity loads the first scene of a
    /// build, then reads commands, one a line, from standard input or the file named as the
    /// argument, running frames of 0.02 s as they ask. It ends at the end of input or when the game
    /// calls Application.Quit.
    /// </summary>
    public static class Program
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static int Main(string[] args)
        {
            // Setting both the thread default and the current culture makes number parsing and
            // ToString use '.' whatever the machine's locale.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Start();
            // A file path argument replaces standard input. The using block disposes whichever
            // reader was chosen.
            using (TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In)
            {
                string line;
                // Quit is checked before each read, so a command that makes the game quit stops
                // the loop before the next line is read.
                while (!Host.quit && (line = input.ReadLine()) != null)
                    Execute(line);
            }
            if (Host.quit)
                Console.WriteLine("[quit]");
            return 0;
        }

        public static void Start()
        {
            Scenes.Register();
            // The flag is cleared before loading, so calling Start again after a quit runs
            // normally.
            Host.quit = false;
            Host.LoadScene(0);
        }

        static GameObject Find(string path)
        {
            GameObject go = Host.Find(path);
            if (go == null)
                throw new ArgumentException("no object at " + path);
            return go;
        }

        /// <summary>Runs one command line; what it prints goes to standard output.</summary>
        public static void Execute(string line)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped before the echo, so they leave
            // nothing in the output.
            if (line.Length == 0 || line.StartsWith("#"))
                return;
            Console.WriteLine("> " + line);
            // Splitting drops repeated spaces, so a single argument cannot contain a space. Only
            // axis, which joins its middle words, and set, which joins its value, accept spaced
            // text.
            string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (a[0])
                {
                    case "wait": Host.Run(Number(a[1])); break;
                    // A key press spans two frames: one frame with the key down, then one with it
                    // released.
                    case "key": Key(a[1], true); Host.Frame(); Key(a[1], false); Host.Frame(); break;
                    case "hold": Key(a[1], true); Host.Frame(); break;
                    case "release": Key(a[1], false); Host.Frame(); break;
                    // Every word between the command and the last one forms the axis name. For
                    // example, "axis Mouse X 0.5" sets "Mouse X" to 0.5.
                    case "axis": Host.SetAxis(string.Join(" ", a.Skip(1).Take(a.Length - 2)), Number(a[a.Length - 1])); Host.Frame(); break;
                    case "mouse": Input.mousePosition = new Vector3(Number(a[1]), Number(a[2]), 0); break;
                    // The pointer id is optional and defaults to -1.
                    case "down": Host.PointerDown(Find(a[1]), a.Length > 2 ? int.Parse(a[2]) : -1); Host.Frame(); break;
                    case "move": Host.PointerMove(Number(a[1]), Number(a[2]), a.Length > 3 ? int.Parse(a[3]) : -1); Host.Frame(); break;
                    case "up": Up(a); Host.Frame(); break;
                    case "click": Click(Find(a[1])); Host.Frame(); break;
                    case "hover": Host.PointerEnter(Find(a[1])); Host.Frame(); break;
                    case "leave": Host.PointerExit(Find(a[1])); Host.Frame(); break;
                    case "call": Call(Find(a[1]), a[2], a.Skip(3).ToArray()); Host.Frame(); break;
                    // Set and get do not advance a frame. Set joins all the remaining words into
                    // the value text.
                    case "set": Set(Find(a[1]), a[2], string.Join(" ", a.Skip(3))); break;
                    case "get": Console.WriteLine(a[1] + " " + a[2] + " = " + Format(Get(Find(a[1]), a[2]))); break;
                    case "show": Show(Find(a[1]).transform, ""); break;
                    default: Console.WriteLine("unknown command " + a[0]); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is MissingMemberException)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }

        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static void Key(string name, bool down)
        {
            // Key names are matched case-insensitively, so "space" reads as KeyCode.Space. An
            // unknown name throws ArgumentException, which Execute reports.
            KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
            if (down) Host.KeyDown(k); else Host.KeyUp(k);
        }

        static void Click(GameObject target)
        {
            // Down and up go to the same target with no frame in between. Execute advances the
            // frame once afterwards.
            Host.PointerDown(target);
            Host.PointerUp(target);
        }

        static void Up(string[] a)
        {
            int id;
            // A lone number is read as a pointer id with no target. So "up 3" releases pointer 3,
            // while "up Button 2" releases pointer 2 over the object found at Button.
            if (a.Length == 2 && int.TryParse(a[1], out id))
                Host.PointerUp(null, id);
            else
                Host.PointerUp(a.Length > 1 ? Find(a[1]) : null, a.Length > 2 ? int.Parse(a[2]) : -1);
        }

        static object Component(GameObject go, string type)
        {
            // The name "GameObject" returns the object itself, so paths such as "GameObject.name"
            // work.
            if (type == "GameObject")
                return go;
            // A name matches the component's own type or its direct base type. For example,
            // "Collider" finds a BoxCollider, but nothing two levels up the hierarchy matches.
            object c = go.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == type || x.GetType().BaseType.Name == type);
            if (c == null)
                throw new ArgumentException(go.name + " has no " + type);
            return c;
        }

        static void Call(GameObject go, string what, string[] args)
        {
            string[] parts = what.Split('.');
            object target = Component(go, parts[0]);
            // The method name is the part after the first dot. Overloads with the right argument
            // count are tried in turn, and the first one whose arguments all convert is invoked.
            foreach (MethodInfo m in target.GetType().GetMethods(Members).Where(m => m.Name == parts[1] && m.GetParameters().Length == args.Length))
            {
                object[] values = new object[args.Length];
                bool fits = true;
                for (int i = 0; i < args.Length && fits; i++)
                    fits = TryConvert(args[i], m.GetParameters()[i].ParameterType, out values[i]);
                if (!fits)
                    continue;
                try { m.Invoke(target, values); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                return;
            }
            throw new MissingMemberException("no " + what + " taking " + string.Join(" ", args));
        }

        /// <summary>
        /// This returns false instead of throwing, so Call can move on to the next overload and Set
        /// can report a FormatException. Any exception during conversion, including a failed Find,
        /// becomes false.
        /// </summary>
        static bool TryConvert(string s, Type t, out object value)
        {
            value = null;
            CultureInfo inv = CultureInfo.InvariantCulture;
            try
            {
                if (t == typeof(string)) value = s;
                else if (t == typeof(bool)) value = bool.Parse(s);
                else if (t.IsEnum) value = Enum.Parse(t, s, true);
                else if (t.IsPrimitive) value = Convert.ChangeType(double.Parse(s, inv), t, inv);
                else if (t == typeof(Vector3) || t == typeof(Vector2))
                {
                    float[] f = s.Split(',').Select(Number).ToArray();
                    // Vectors are written as comma-separated values with no spaces. For example,
                    // "1,2" gives Vector3(1, 2, 0) when the target type is Vector3.
                    value = t == typeof(Vector3) ? new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0) : (object)new Vector2(f[0], f[1]);
                }
                else if (t == typeof(Sprite)) value = Content.Blank(s);
                else if (t == typeof(GameObject)) value = s == "null" ? null : Find(s);
                else if (typeof(Component).IsAssignableFrom(t)) value = s == "null" ? null : Find(s).GetComponent(t) ?? throw new ArgumentException(s + " has no " + t.Name);
                else return false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The field or property of that name on the object's type or a base type.</summary>
        static MemberInfo MemberOf(object o, string name)
        {
            // The walk starts at the runtime type and goes up through its base types with
            // DeclaredOnly, so private members of base classes are found too. At each level a
            // field is checked before a property.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                MemberInfo m = (MemberInfo)t.GetField(name, Members | BindingFlags.DeclaredOnly) ?? t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
                if (m != null)
                    return m;
            }
            throw new MissingMemberException(o.GetType().Name + " has no " + name);
        }

        static object Member(object o, string name)
        {
            // A numeric name indexes into a list. For example, "Inventory.slots.0.index" reads the
            // first slot's index.
            if (o is IList list && int.TryParse(name, out int index))
                return list[index];
            MemberInfo m = MemberOf(o, name);
            return m is FieldInfo f ? f.GetValue(o) : ((PropertyInfo)m).GetValue(o);
        }

        static object Get(GameObject go, string path)
        {
            string[] parts = path.Split('.');
            object o = Component(go, parts[0]);
            foreach (string name in parts.Skip(1))
                o = o == null ? null : Member(o, name);
            return o;
        }

        static void Set(GameObject go, string path, string text)
        {
            string[] parts = path.Split('.');
            object o = Component(go, parts[0]);
            // Every part except the first and the last is walked. The last part names the member
            // that receives the converted value.
            foreach (string name in parts.Skip(1).Take(parts.Length - 2))
                o = Member(o, name);
            MemberInfo m = MemberOf(o, parts[parts.Length - 1]);
            Type type = m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
            object value;
            if (!TryConvert(text, type, out value))
                throw new FormatException("can't read " + text + " as " + type.Name);
            if (m is FieldInfo field) field.SetValue(o, value); else ((PropertyInfo)m).SetValue(o, value);
        }

        static string Format(object v)
        {
            // A destroyed Unity object counts as false, so it prints "null" just like a real null.
            if (v == null || v is UnityEngine.Object u && !u) return "null";
            if (v is float f) return f.ToString(CultureInfo.InvariantCulture);
            if (v is UnityEngine.Object o) return o.name;
            // Dictionaries are checked before lists, and the values in both are formatted
            // recursively with the same rules.
            if (v is IDictionary map) return "{" + string.Join(", ", map.Keys.Cast<object>().Select(k => k + ": " + Format(map[k]))) + "}";
            if (v is IList list) return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
            return v.ToString();
        }

        static void Show(Transform t, string indent)
        {
            // Only the object's own active flag is shown, so a child under an inactive parent
            // prints without the "(inactive)" mark.
            string line = indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)");
            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                // Only these UI components add details to the line. Other components leave no
                // trace in the output.
                if (c is Text text) line += " Text \"" + text.text + "\"";
                else if (c is Image img) line += " Image(" + Format(img.sprite) + " " + img.color + (img.fillAmount != 1 ? " fill " + Format(img.fillAmount) : "") + ")";
                else if (c is RawImage raw) line += " RawImage(" + Format(raw.texture) + ")";
                else if (c is InputField field) line += " InputField \"" + field.text + "\"";
                else if (c is Slider slider) line += " Slider " + Format(slider.value);
                else if (c is Dropdown dd) line += " Dropdown " + dd.value;
            }
            Console.WriteLine(line);
            // Each level of children is indented by two more spaces than its parent.
            for (int i = 0; i < t.childCount; i++)
                Show(t.GetChild(i), indent + "  ");
        }
    }
}
