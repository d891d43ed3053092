// Stand-in for the Unity player: runs a game's start on the stand-in engine and reads typed commands
// (tap, drag, hold, swipe, key, type, wait, screen, quit), one a line. Tests drive the same class in-process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandIn
{
    public class Player
    {
        // How long the player runs after a tap, drag or type, so that tweens and their callbacks finish.
        public const float Settle = 0.5f;

        // Lines a game's start adds to `screen`, for what its gameplay shows.
        public static Func<IEnumerable<string>> ScreenExtras;

        public bool Quit { get; private set; }

        // Empties the scene and runs the game's start, then one frame.
        public void Start(Action createScene)
        {
            PlayerLoop.Reset();
            ScreenExtras = null;
            Application.QuitRequested = false;
            createScene();
            PlayerLoop.Frame();
        }

        public void Run(TextReader input, TextWriter output)
        {
            string line;
            while (!Quit && !Application.QuitRequested && (line = input.ReadLine()) != null)
            {
                var result = Execute(line);
                if (result.Length > 0)
                    output.WriteLine(result);
                output.Flush();
            }
        }

        public string Execute(string line)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return "";
            if (UnityEngine.Advertisements.Advertisement.isShowing && Array.IndexOf(Covered, words[0]) >= 0)
                return $"an ad covers the screen: '{line.Trim()}' reaches nothing";
            switch (words[0])
            {
                case "tap" when words.Length > 1:
                    return Tap(string.Join(" ", words.Skip(1)));
                case "drag" when words.Length == 3:
                    return Drag(words[1], words[2]);
                case "hold" when words.Length == 2:
                    Hold(Seconds(words[1]));
                    return "";
                case "swipe" when words.Length == 2:
                    return Swipe(words[1]);
                case "key" when words.Length > 1:
                    return Key(words[1], words.Length > 2 ? Seconds(words[2]) : 0f);
                case "type" when words.Length == 3:
                    return Type(words[1], words[2]);
                case "wait" when words.Length == 2:
                    PlayerLoop.Run(Seconds(words[1]));
                    return "";
                case "screen":
                    return Screen();
                case "quit":
                    Quit = true;
                    return "";
                default:
                    return $"unknown command: {line.Trim()} (tap, drag, hold, swipe, key, type, wait, screen, quit)";
            }
        }

        // The commands that an ad, while it plays, keeps from the game.
        private static readonly string[] Covered = { "tap", "drag", "hold", "swipe", "key", "type" };

        private static float Seconds(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        // The first active object with that name, or at that path ("WindowShop/btnBuy"), depth-first from the roots;
        // "#n" at the end takes the n-th match instead (copies of one item: "ItemCube(Clone)/toggle#2").
        public static GameObject Find(string nameOrPath)
        {
            var hash = nameOrPath.LastIndexOf('#');
            var skip = 0;
            if (hash > 0 && int.TryParse(nameOrPath.Substring(hash + 1), out var n) && n > 0)
            {
                skip = n - 1;
                nameOrPath = nameOrPath.Substring(0, hash);
            }
            var parts = nameOrPath.Split('/');
            foreach (var go in Active())
            {
                if (go.name != parts[parts.Length - 1])
                    continue;
                var t = go.transform;
                var matches = true;
                for (var i = parts.Length - 2; i >= 0 && matches; i--)
                {
                    t = t.parent;
                    matches = t != null && t.gameObject.name == parts[i];
                }
                if (matches && skip-- == 0)
                    return go;
            }
            return null;
        }

        private static IEnumerable<GameObject> Active()
        {
            foreach (var root in PlayerLoop.SceneObjects.Where(g => g.transform.parent == null).ToArray())
                foreach (var go in Walk(root))
                    yield return go;
        }

        private static IEnumerable<GameObject> Walk(GameObject go)
        {
            if (!go.activeInHierarchy)
                yield break;
            yield return go;
            foreach (Transform child in go.transform)
                foreach (var inner in Walk(child.gameObject))
                    yield return inner;
        }

        private static PointerEventData Pointer(GameObject target)
        {
            var position = (Vector2)target.transform.position;
            return new PointerEventData(EventSystem.current)
            {
                position = position,
                pressPosition = position,
                pointerEnter = target,
                pointerPress = target
            };
        }

        // Calls the handlers of the first object, from the target up, that has any.
        private static bool Send<T>(GameObject target, PointerEventData data, Action<T, PointerEventData> call)
        {
            for (var t = target.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
                if (handlers.Length == 0)
                    continue;
                foreach (var handler in handlers)
                    call(handler, data);
                return true;
            }
            return false;
        }

        // The pointer comes to the object's point for a frame, then presses there, as a finger or mouse does.
        public string Tap(string name)
        {
            var target = Find(name);
            if (target == null)
                return $"no active object '{name}'";
            var point = ScreenPoint(target, out var inScene);
            Input.Move(point);
            PlayerLoop.Frame();
            Input.Press(point);
            PlayerLoop.Frame();
            var data = Pointer(target);
            var handled = Send<IPointerDownHandler>(target, data, (h, d) => h.OnPointerDown(d));
            Input.Release();
            PlayerLoop.Frame();
            handled |= Send<IPointerUpHandler>(target, data, (h, d) => h.OnPointerUp(d));
            handled |= Send<IPointerClickHandler>(target, data, (h, d) => h.OnPointerClick(d));
            PlayerLoop.Run(Settle);
            return handled || inScene ? "" : $"'{name}' takes no tap";
        }

        // A UI object's point is its position; a scene object's is where the main camera shows it (the game reads the pointer).
        private static Vector2 ScreenPoint(GameObject target, out bool inScene)
        {
            var camera = Camera.main;
            inScene = camera != null && target.GetComponentInParent<Canvas>() == null;
            if (!inScene)
                return target.transform.position;
            var viewport = camera.WorldToViewportPoint(target.transform.position);
            return new Vector2(viewport.x * UnityEngine.Screen.width, viewport.y * UnityEngine.Screen.height);
        }

        public string Drag(string fromName, string toName)
        {
            var from = Find(fromName);
            var to = Find(toName);
            if (from == null || to == null)
                return $"no active object '{(from == null ? fromName : toName)}'";
            var start = (Vector2)from.transform.position;
            var end = (Vector2)to.transform.position;
            var data = Pointer(from);
            data.pointerDrag = from;
            Input.Press(start);
            PlayerLoop.Frame();
            Send<IPointerDownHandler>(from, data, (h, d) => h.OnPointerDown(d));
            Send<IBeginDragHandler>(from, data, (h, d) => h.OnBeginDrag(d));
            const int steps = 5;
            for (var i = 1; i <= steps; i++)
            {
                var position = Vector2.Lerp(start, end, i / (float)steps);
                data.delta = position - data.position;
                data.position = position;
                Input.Move(position);
                Send<IDragHandler>(from, data, (h, d) => h.OnDrag(d));
                PlayerLoop.Frame();
            }
            data.pointerEnter = to;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = to };
            Send<IDropHandler>(to, data, (h, d) => h.OnDrop(d));
            Send<IEndDragHandler>(from, data, (h, d) => h.OnEndDrag(d));
            Input.Release();
            Send<IPointerUpHandler>(from, data, (h, d) => h.OnPointerUp(d));
            PlayerLoop.Frame();
            PlayerLoop.Run(Settle);
            return "";
        }

        public void Hold(float seconds)
        {
            Input.Press(new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f));
            PlayerLoop.Run(seconds);
            Input.Release();
            PlayerLoop.Frame();
        }

        public string Swipe(string direction)
        {
            var offsets = new Dictionary<string, Vector2>
            {
                ["up"] = Vector2.up, ["down"] = Vector2.down, ["left"] = Vector2.left, ["right"] = Vector2.right
            };
            if (!offsets.TryGetValue(direction, out var offset))
                return "swipe up, down, left or right";
            // From the middle of the screen, 300 px in one frame: past the 240 px (an eighth of the height) games ask of a swipe.
            var start = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
            Input.Move(start);
            PlayerLoop.Frame();
            Input.Press(start);
            PlayerLoop.Frame();
            Input.Move(start + offset * 300f);
            PlayerLoop.Frame();
            Input.Release();
            PlayerLoop.Frame();
            PlayerLoop.Run(Settle);
            return "";
        }

        public string Key(string name, float seconds)
        {
            if (!Enum.TryParse<KeyCode>(name, out var key))
                return $"unknown key {name}";
            Input.SetKey(key, true);
            PlayerLoop.Run(Math.Max(seconds, Time.FrameStep));
            Input.SetKey(key, false);
            PlayerLoop.Frame();
            return "";
        }

        public string Type(string name, string text)
        {
            var target = Find(name);
            var field = target?.GetComponent<ITextInput>();
            if (field == null)
                return $"no input field '{name}'";
            field.Enter(text);
            PlayerLoop.Run(Settle);
            return "";
        }

        // Each active object that shows something: its path, then what its components show.
        public string Screen()
        {
            var text = new StringBuilder();
            foreach (var go in Active().Where(g => !Transparent(g)))
            {
                var shown = go.GetComponents<IShown>().Where(s => !(s is Behaviour b) || b.enabled)
                    .Select(s => s.Describe()).Where(s => !string.IsNullOrEmpty(s)).ToArray();
                if (shown.Length > 0)
                    text.AppendLine($"{Path(go)}: {string.Join("; ", shown)}");
            }
            if (ScreenExtras != null)
                foreach (var line in ScreenExtras())
                    text.AppendLine(line);
            foreach (var source in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying))
                text.AppendLine($"audio: {source.clip.name}, volume {source.volume:0.##}");
            return text.ToString().TrimEnd();
        }

        // Under a CanvasGroup faded out to nothing (up to one that ignores its parents): nothing of it shows.
        private static bool Transparent(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
                foreach (var group in t.GetComponents<CanvasGroup>().Where(g => g.enabled))
                    if (group.alpha <= 0f || group.ignoreParentGroups)
                        return group.alpha <= 0f;
            return false;
        }

        public static string Path(GameObject go) =>
            go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
    }

    // What a component shows on `screen` (texts, buttons and whether they can be pressed, toggles, sliders, sprites).
    public interface IShown
    {
        string Describe();
    }

    // An input field that the player's `type` fills, ending the edit.
    public interface ITextInput
    {
        void Enter(string text);
    }
}
