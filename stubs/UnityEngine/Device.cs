// Stand-in for the device: a script of touches and keys read from a file (lines such as "at 3.0 tap NAME",
// "at 5.5 drag NAME right", "at 6 key Alpha1", "at 7 click NAME", "at 8 screen") played on the virtual clock, and the print of what
// the screen shows. Plug-ins that take touches listen to OnTap and OnDrag.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Device
    {
        /// <summary>Raised after a tapped object has had its OnPress(true), OnPress(false) and OnClick messages.</summary>
        public static event Action<GameObject> OnTap;
        /// <summary>Raised for a drag that starts on the object; the direction is a unit vector, up = (0, 1).</summary>
        public static event Action<GameObject, Vector2> OnDrag;

        static readonly List<KeyValuePair<float, string>> Script = new List<KeyValuePair<float, string>>();

        /// <summary>Reads a touch script; each line is "at SECONDS ACTION ARGS", # starts a comment.</summary>
        public static void Load(string file)
        {
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Split('#')[0].Trim();
                if (line.Length == 0) continue;
                string[] p = line.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length < 3 || p[0] != "at" || !float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float at))
                    throw new FormatException("Touch script line not understood: " + raw);
                Script.Add(new KeyValuePair<float, string>(at, p[2]));
            }
        }

        internal static void Reset() { Script.Clear(); }

        internal static void BeginFrame()
        {
            foreach (var step in Script.Where(s => s.Key <= Time.time + 1e-4f).ToList())
            {
                Script.Remove(step);
                Do(step.Value);
            }
        }

        static void Do(string action)
        {
            string[] p = action.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            switch (p[0])
            {
                case "tap": Tap(p[1]); break;
                case "drag": Drag(p[1], p[2]); break;
                case "click": Click(p[1]); break;
                case "key": Input.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1])); break;
                case "screen": Console.Write(PrintScreen()); break;
                default: throw new FormatException("Unknown device action: " + action);
            }
        }

        /// <summary>The newest active object of that name, or of that path's end ("Parent/Child"), that takes touches;
        /// else the newest of them; or null. "NAME@i" names the i-th (from 0, oldest first) of the objects so named.</summary>
        public static GameObject Find(string name)
        {
            string[] nth = name.Split('@');
            string[] path = nth[0].Split('/');
            var found = Player.SceneObjects().Where(g => g.activeInHierarchy && EndsWith(g.transform, path, path.Length - 1)).ToList();
            if (nth.Length > 1) return found.ElementAtOrDefault(int.Parse(nth[1]));
            return found.LastOrDefault(TakesTouches) ?? found.LastOrDefault();
        }

        /// <summary>As NGUI and EasyTouch pick what a touch reaches by its collider, only an object with an enabled
        /// collider (3D or 2D) takes touches.</summary>
        static bool TakesTouches(GameObject g)
        {
            return g.GetComponents<Collider>().Any(c => c.enabled) || g.GetComponents<Collider2D>().Any(c => c.enabled);
        }

        /// <summary>The object that a touch on that name reaches, or null (logged) when there is none or it takes no
        /// touches now.</summary>
        static GameObject Touched(string name, string action)
        {
            GameObject go = Find(name);
            if (go == null) Debug.Log("Device: nothing named " + name + " to " + action);
            else if (!TakesTouches(go)) Debug.Log("Device: " + name + " does not take touches now");
            else return go;
            return null;
        }

        static bool EndsWith(Transform t, string[] path, int i)
        {
            return t != null && t.name == path[i] && (i == 0 || EndsWith(t.parent, path, i - 1));
        }

        /// <summary>Taps the object: it is not reached without an enabled collider.</summary>
        public static bool Tap(string name)
        {
            GameObject go = Touched(name, "tap");
            if (go == null) return false;
            Debug.Log("Device: tap " + name);
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
            OnTap?.Invoke(go);
            return true;
        }

        /// <summary>Drags from the object towards right, left, up or down: as a tap, only from an enabled collider.</summary>
        public static bool Drag(string name, string direction)
        {
            GameObject go = Touched(name, "drag");
            if (go == null) return false;
            Vector2 dir = direction == "right" ? Vector2.right : direction == "left" ? -Vector2.right
                : direction == "up" ? Vector2.up : direction == "down" ? -Vector2.up
                : throw new FormatException("Unknown drag direction: " + direction);
            Debug.Log("Device: drag " + name + " " + direction);
            OnDrag?.Invoke(go, dir);
            return true;
        }

        /// <summary>Presses and releases the mouse button over the object, at its point on the screen of the camera
        /// whose ray from that point meets the object's collider (else the main camera).</summary>
        public static bool Click(string name)
        {
            GameObject go = Find(name);
            if (go == null) { Debug.Log("Device: nothing named " + name + " to click"); return false; }
            Vector3 pos = go.transform.position;
            Camera cam = Player.Live<Camera>().Where(c => c.isActiveAndEnabled).FirstOrDefault(c =>
                Physics.Raycast(c.ScreenPointToRay(c.WorldToScreenPoint(pos)), out RaycastHit hit, Mathf.Infinity)
                && hit.transform.IsChildOf(go.transform)) ?? Camera.main;
            Debug.Log("Device: click " + name);
            Input.Click(cam != null ? cam.WorldToScreenPoint(pos) : Vector3.zero);
            return true;
        }

        /// <summary>The texts of every active root's active components, and the open panels.</summary>
        public static string PrintScreen()
        {
            var w = new StringWriter();
            w.WriteLine("--- screen at " + Time.time.ToString("F1", CultureInfo.InvariantCulture) + " s, scene " + Application.loadedLevelName + " ---");
            var objects = Player.SceneObjects().Where(g => g.activeInHierarchy).ToList();
            var panels = objects.SelectMany(g => g.components).Where(c => c.GetType().Name.EndsWith("Panel") && c.GetType().Name != "UIPanel" && !(c is Behaviour b && !b.enabled));
            w.WriteLine("open panels: " + string.Join(", ", panels.Select(c => c.GetType().Name)));
            foreach (GameObject root in objects.Where(g => g.transform.parent == null))
                foreach (Transform t in root.transform.SelfAndDescendants())
                {
                    if (!t.gameObject.activeInHierarchy || t.gameObject.components.OfType<Renderer>().Any(r => !r.enabled)) continue;
                    var shown = new HashSet<string>();
                    foreach (Component c in t.gameObject.components)
                    {
                        if (c is Behaviour b && !b.enabled) continue;
                        PropertyInfo text = c.GetType().GetProperty("text", BindingFlags.Public | BindingFlags.Instance);
                        if (text == null || text.PropertyType != typeof(string)) continue;
                        string value = (string)text.GetValue(c);
                        if (!string.IsNullOrEmpty(value) && shown.Add(value)) w.WriteLine("  " + Path(t) + ": " + value.Replace("\n", " / "));
                    }
                }
            return w.ToString();
        }

        static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }
    }
}
