// Stand-in for Unity's player loop: holds the scene's root objects, runs Start, FixedUpdate,
// Update and coroutines each frame, swaps scenes at the end of a frame, and takes typed commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Scene builders by scene name; each creates the scene's objects.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static List<GameObject> Roots = new List<GameObject>();
        internal static List<(MonoBehaviour, IEnumerator)> Coroutines = new List<(MonoBehaviour, IEnumerator)>();
        static string pending;
        public static string Scene { get; private set; }
        public static bool Running { get; private set; }

        internal static void LoadScene(string name) => pending = name;
        internal static void Quit() => Running = false;

        /// <summary>Builds the scene's objects at once, in place of the current ones.</summary>
        public static void Load(string name)
        {
            if (!Scenes.TryGetValue(name, out Action build)) throw new ArgumentException($"no scene {name}");
            Roots = new List<GameObject>();
            Coroutines = new List<(MonoBehaviour, IEnumerator)>();
            pending = null;
            Scene = name;
            Running = true;
            build();
        }

        /// <summary>Starts new behaviours, then runs FixedUpdate, Update and coroutines on active ones.</summary>
        public static void Update()
        {
            List<MonoBehaviour> active = Roots.ToList().SelectMany(Behaviours).ToList();
            foreach (MonoBehaviour b in active.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in active) Call(b, "FixedUpdate");
            foreach (MonoBehaviour b in active) Call(b, "Update");
            foreach (var (b, routine) in Coroutines.ToList())
                if (b.gameObject.activeInHierarchy && !Step(routine)) Coroutines.Remove((b, routine));
        }

        /// <summary>Clears the frame's input, then ends the run or swaps in a loaded scene and starts it.</summary>
        public static void EndFrame()
        {
            Input.down.Clear();
            Input.mouseDown = false;
            if (Running && pending != null)
            {
                Load(pending);
                Frame();
            }
        }

        public static void Frame()
        {
            Update();
            EndFrame();
        }

        /// <summary>Loads the scene, runs its first frame, then one command a line, each followed by a frame.</summary>
        public static void Run(string scene, TextReader input)
        {
            Load(scene);
            Frame();
            string line;
            while (Running && (line = input.ReadLine()) != null)
            {
                try { Command(line.Trim()); }
                catch (Exception e) { Console.WriteLine($"Error: {e.Message}"); }
                if (Running) Frame();
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject go) =>
            !go.activeSelf ? Enumerable.Empty<MonoBehaviour>()
                : go.components.OfType<MonoBehaviour>().ToList()
                    .Concat(go.transform.children.ToList().SelectMany(c => Behaviours(c.gameObject)));

        static bool Step(IEnumerator routine)
        {
            try { return routine.MoveNext(); }
            catch (Exception e) { Console.WriteLine($"Error: {e}"); return false; }
        }

        static void Call(MonoBehaviour b, string method)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (m == null || !b.gameObject.activeInHierarchy) return;
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Console.WriteLine($"Error: {e.InnerException}"); }
        }

        /// <summary>A path of names or child indexes from a root object, such as Canvas/AvatarLayerList/0/4.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            Transform t = Roots.FirstOrDefault(r => r.name == parts[0])?.transform;
            foreach (string part in parts.Skip(1))
                t = t == null ? null : int.TryParse(part, out int i) ? (i < t.childCount ? t.GetChild(i) : null)
                    : t.children.FirstOrDefault(c => c.name == part);
            return t?.gameObject ?? throw new ArgumentException($"no object {path}");
        }

        public static void Command(string line)
        {
            string[] w = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            string arg = w.Length > 1 ? w[1] : null;
            switch (w[0])
            {
                case "key": Input.down.Add(Enum.Parse<KeyCode>(arg, true)); break;
                case "click":
                    GameObject go = Find(arg);
                    Button button = go.GetComponent<Button>();
                    if (go.activeInHierarchy && button != null && button.interactable) button.onClick.Invoke();
                    else Console.WriteLine($"{arg} takes no click");
                    break;
                case "enter": foreach (var h in Find(arg).components.OfType<IPointerEnterHandler>()) h.OnPointerEnter(new PointerEventData()); break;
                case "exit": foreach (var h in Find(arg).components.OfType<IPointerExitHandler>()) h.OnPointerExit(new PointerEventData()); break;
                case "mouse": Input.mousePosition = new Vector3(float.Parse(arg), float.Parse(w[2]), 0); break;
                case "down": Input.mouseHeld = Input.mouseDown = true; break;
                case "up": Input.mouseHeld = false; break;
                case "type": Find(arg).GetComponent<TMPro.TMP_InputField>().text = w.Length > 2 ? w[2] : ""; break;
                case "slide": Find(arg).GetComponent<Slider>().value = float.Parse(w[2]); break;
                case "send": foreach (MonoBehaviour b in Find(arg).components.OfType<MonoBehaviour>()) b.GetType().GetMethod(w[2])?.Invoke(b, null); break;
                case "show":
                    foreach (GameObject root in arg == null ? Roots.ToList() : new List<GameObject> { Find(arg) })
                        Show(root.transform, arg ?? root.name);
                    break;
                case "frames": for (int i = 1; i < int.Parse(arg); i++) Frame(); break;
                case "quit": Running = false; break;
                default: Console.WriteLine($"unknown command {w[0]}"); break;
            }
        }

        /// <summary>Prints each active object with its texts, colours, sprites, values and cells.</summary>
        static void Show(Transform t, string path)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var parts = new List<string> { path };
            if (t.localPosition.x != 0 || t.localPosition.y != 0) parts.Add(FormattableString.Invariant($"@({t.position.x:0.##},{t.position.y:0.##})"));
            parts.AddRange(t.gameObject.components.Select(c => c.Describe()).Where(d => d != null));
            Console.WriteLine(string.Join(" ", parts));
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                Show(c, path + "/" + (t.children.Count(s => s.name == c.name) > 1 ? i.ToString() : c.name));
            }
        }
    }
}
