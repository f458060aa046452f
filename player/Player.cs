using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ColorGarden.Play
{
    // Runs the game as a player would: frames of 1/30 s and typed commands between frames.
    // With RealTime off (tests) frames run at once, without sleeping.
    public sealed class Player
    {
        public const float FrameTime = 1f / 30f;
        private const int GestureFrames = 5;

        private readonly TextWriter _out;
        private readonly System.Diagnostics.Stopwatch _clock = System.Diagnostics.Stopwatch.StartNew();
        private double _nextFrame;

        public bool RealTime { get; set; }
        public bool HasQuit { get; private set; }

        // A player over the current world; Start boots one. Between Scenes.Boot and the first frame
        // a test may set up the device (Application.systemLanguage, StoreStandIn.SetBought).
        public Player(TextWriter output = null, bool realTime = false)
        {
            _out = output ?? TextWriter.Null;
            RealTime = realTime;
        }

        // A fresh game: the previous world torn down, saves read from dataDir, the lobby loaded and
        // settled for settleSeconds.
        public static Player Start(string dataDir, TextWriter output = null, bool realTime = false, float settleSeconds = 0.5f)
        {
            Scenes.Boot(dataDir);
            var player = new Player(output, realTime);
            player.Run(settleSeconds);
            return player;
        }

        public void Frame()
        {
            if (RealTime)
            {
                double wait = _nextFrame - _clock.Elapsed.TotalSeconds;
                if (wait > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
                _nextFrame = Math.Max(_nextFrame, _clock.Elapsed.TotalSeconds - FrameTime) + FrameTime;
            }
            Engine.Step(FrameTime);
        }

        public void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        // One command line. A bad command or name prints one line and changes nothing.
        public void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || HasQuit)
            {
                return;
            }
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            try
            {
                switch (command)
                {
                    case "click": Click(arg); break;
                    case "drag": Drag(arg); break;
                    case "pan": Pan(arg); break;
                    case "pinch": Pinch(arg); break;
                    case "key": Key(arg); break;
                    case "wait": Wait(arg); break;
                    case "show": _out.Write(Show()); break;
                    case "quit": Quit(); break;
                    default: _out.WriteLine($"unknown command: {command} (click, drag, pan, pinch, key, wait, show, quit)"); break;
                }
            }
            catch (Exception e)
            {
                _out.WriteLine($"{command} failed: {e.GetType().Name}: {e.Message}");
            }
        }

        private void Click(string name)
        {
            GameObject target = Reach(name, go => go.GetComponent<IPointerClickHandler>() != null);
            if (target == null)
            {
                return;
            }
            if (!ExecuteEvents.Execute(target, Pointer(target), ExecuteEvents.pointerClickHandler))
            {
                _out.WriteLine($"{name} does not take clicks");
                return;
            }
            Frame();
        }

        private void Drag(string name)
        {
            GameObject target = Reach(name, go => go.GetComponent<IPointerEnterHandler>() != null);
            if (target == null)
            {
                return;
            }
            // The held button is seen from the next frame on, as in Unity.
            Input.SetMouse(true, target.transform.position);
            Frame();
            bool handled = ExecuteEvents.Execute(target, Pointer(target), ExecuteEvents.pointerEnterHandler);
            Frame();
            Input.SetMouse(false, target.transform.position);
            if (!handled)
            {
                _out.WriteLine($"{name} does not take a drag");
            }
            Frame();
        }

        // A drag on the board's pan area: DX DY over a few frames, then released (the glide follows).
        private void Pan(string args)
        {
            string[] d = args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (d.Length != 2 || !float.TryParse(d[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)
                || !float.TryParse(d[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dy))
            {
                _out.WriteLine($"pan needs DX DY, not '{args}'");
                return;
            }
            GameObject area = Reach("Pan area", go => go.GetComponent<IDragHandler>() != null);
            if (area == null)
            {
                return;
            }
            PointerEventData pointer = Pointer(area);
            pointer.delta = new Vector2(dx, dy) / GestureFrames;
            ExecuteEvents.Execute(area, pointer, ExecuteEvents.beginDragHandler);
            for (int i = 0; i < GestureFrames; i++)
            {
                ExecuteEvents.Execute(area, pointer, ExecuteEvents.dragHandler);
                Frame();
            }
            ExecuteEvents.Execute(area, pointer, ExecuteEvents.endDragHandler);
            Frame();
        }

        // Two fingers on the screen's centre, 100 px apart, moving apart (F > 1) or together until
        // F times as far apart, then lifted.
        private void Pinch(string factor)
        {
            if (!float.TryParse(factor, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) || f <= 0)
            {
                _out.WriteLine($"pinch needs a factor, not '{factor}'");
                return;
            }
            var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Touch Finger(float offset, float moved) =>
                new Touch { position = centre + new Vector2(offset, 0), deltaPosition = new Vector2(moved, 0) };
            for (int i = 1; i <= GestureFrames; i++)
            {
                float before = 50f * Mathf.Lerp(1, f, (i - 1f) / GestureFrames);
                float after = 50f * Mathf.Lerp(1, f, (float)i / GestureFrames);
                Input.SetTouches(Finger(-after, before - after), Finger(after, after - before));
                Frame();
            }
            Input.SetTouches();
            Frame();
        }

        private void Key(string name)
        {
            if (!Enum.TryParse(name, true, out KeyCode key) || int.TryParse(name, out _))
            {
                _out.WriteLine($"no key {name}");
                return;
            }
            Input.PressKey(key);
            Frame();
        }

        private void Wait(string seconds)
        {
            if (!float.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out float s) || s < 0)
            {
                _out.WriteLine($"wait needs seconds, not '{seconds}'");
                return;
            }
            Run(s);
        }

        // Saves as the game does when the app is paused (and Unity on quit), then stops.
        public void Quit()
        {
            Engine.SendApplicationPause(true);
            PlayerPrefs.Save();
            HasQuit = true;
        }

        private static PointerEventData Pointer(GameObject target)
        {
            return new PointerEventData(EventSystem.current)
            {
                button = PointerEventData.InputButton.Left,
                position = target.transform.position,
                pressPosition = target.transform.position
            };
        }

        // NAME, or NAME#N for the Nth visible object of that name; the last one is on top.
        private GameObject Find(string name, Func<GameObject, bool> takes = null)
        {
            if (name.Length == 0)
            {
                _out.WriteLine("which object? (see show)");
                return null;
            }
            List<GameObject> all = Visible().ToList();
            List<GameObject> named = all.Where(go => go.name == name).ToList();
            int hash = name.LastIndexOf('#');
            if (named.Count == 0 && hash > 0 && int.TryParse(name.Substring(hash + 1), out int n))
            {
                named = all.Where(go => go.name == name.Substring(0, hash)).Skip(n - 1).Take(1).ToList();
            }
            if (named.Count == 0)
            {
                _out.WriteLine($"no active object {name}");
                return null;
            }
            return named.LastOrDefault(go => takes == null || takes(go)) ?? named[named.Count - 1];
        }

        // NAME as the pointer reaches it: not when a cover drawn after it lies over it.
        private GameObject Reach(string name, Func<GameObject, bool> takes)
        {
            GameObject target = Find(name, takes);
            if (target == null)
            {
                return null;
            }
            List<GameObject> visible = Visible().ToList();
            Cover cover = visible.Skip(visible.IndexOf(target) + 1).Select(go => go.GetComponent<Cover>())
                .LastOrDefault(c => c != null && c.Covers(target.transform));
            if (cover != null)
            {
                _out.WriteLine($"{name} is covered by {cover.name}");
                return null;
            }
            return target;
        }

        // Active objects in scene order, leaving out panels slid off screen (UIAppearance hidden).
        public static IEnumerable<GameObject> Visible()
        {
            var roots = Engine.AllGameObjects.Where(go => go.transform.parent == null && go.activeInHierarchy).ToList();
            var stack = new Stack<Transform>(roots.Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (!t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                UIAppearance appearance = t.GetComponent<UIAppearance>();
                if (appearance != null && !appearance.IsShown)
                {
                    continue;
                }
                yield return t.gameObject;
                for (int i = t.childCount - 1; i >= 0; i--)
                {
                    stack.Push(t.GetChild(i));
                }
            }
        }

        // A gallery level: its tile, stars, VIP lock and whether it is bought (its thumbnail is blank).
        private static string Describe(GameObject go)
        {
            LevelButton level = go.GetComponent<LevelButton>();
            if (level == null)
            {
                return "";
            }
            T Field<T>(string field) => (T)typeof(LevelButton).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(level);
            Vector2Int tile = Field<Vector2Int>("_tileCoords");
            int stars = Field<StarComponent>("_starComponent").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
            string bought = Field<Image>("_acquiredIcon").sprite == Field<Sprite>("_acquiredSprite") ? ", bought" : "";
            string vip = Field<GameObject>("_lock").activeSelf ? ", VIP lock" : "";
            return $" (tile {tile.x},{tile.y}, {stars} stars{bought}{vip})";
        }

        // What the screen shows: the state, then buttons, tappable objects, bars, texts and tutorial
        // hands, by object name (NAME#N where names repeat).
        public string Show()
        {
            var lines = new List<string>();
            if (GameUIManager.instance != null)
            {
                lines.Add($"state {GameUIManager.instance.CurrentState}");
                var model = Assets.Scripts.GameLogic.instance != null ? Assets.Scripts.GameLogic.instance.GameModel : null;
                if (model?.CurrentMapData != null)
                {
                    lines.Add($"world {model.CurrentMapData.Name}");
                }
                ScreenStates state = GameUIManager.instance.CurrentState;
                if (model?.CurrentLevelState != null && (state == ScreenStates.Game || state == ScreenStates.Purchase))
                {
                    var tile = model.CurrentLevelState;
                    lines.Add($"tile {tile.Coords.x},{tile.Coords.y}: stars {tile.EarnedStars}, layer {model.CurrentYHeight}");
                }
                if (Panner.instance != null)
                {
                    var board = (Transform)typeof(Panner).GetField("_target", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Panner.instance);
                    float scale = UnityEngine.Object.FindObjectOfType<PinchZoom>().canvas.scaleFactor;
                    lines.Add(FormattableString.Invariant($"board {board.localPosition.x:0.#},{board.localPosition.y:0.#} scale {scale:0.##}"));
                }
            }
            var seen = new Dictionary<string, int>();
            var tiles = new List<string>();
            var blocks = new List<string>();
            var counts = Visible().GroupBy(go => go.name).ToDictionary(g => g.Key, g => g.Count());
            foreach (GameObject go in Visible())
            {
                seen[go.name] = seen.TryGetValue(go.name, out int count) ? count + 1 : 1;
                string name = counts[go.name] > 1 ? $"{go.name}#{seen[go.name]}" : go.name;
                Button button = go.GetComponent<Button>();
                if (button != null && button.enabled)
                {
                    string sprite = button.image != null && button.image.sprite != null && button.image.sprite.name.Length > 0
                        ? $" [{button.image.sprite.name}]" : "";
                    lines.Add($"button {name}{sprite}{Describe(go)}" + (button.IsInteractable() ? "" : " (disabled)"));
                }
                else if (go.GetComponent<Assets.Scripts.TileView>() != null)
                {
                    tiles.Add(name);
                }
                else if (go.GetComponent<Assets.Scripts.TileBlockView>() is Assets.Scripts.TileBlockView block)
                {
                    if (!block.IsColored)
                    {
                        blocks.Add($"{name} ({block.BlockId})");
                    }
                }
                else if (go.GetComponents<Component>().Any(c => c is IPointerClickHandler || c is IPointerEnterHandler))
                {
                    lines.Add($"tap {name}");
                }
                Image image = go.GetComponent<Image>();
                if (image != null && image.type == Image.Type.Filled)
                {
                    lines.Add($"bar {name}: {image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture)}");
                }
                string text = go.GetComponent<TMP_Text>()?.text ?? go.GetComponent<Text>()?.text;
                if (!string.IsNullOrEmpty(text))
                {
                    lines.Add($"text {name}: {text.Replace('\n', ' ')}");
                }
                if (go.GetComponent<TutorialTipHand>() != null)
                {
                    lines.Add($"hand {name}");
                }
                if (go.transform.parent != null && go.transform.parent.GetComponent<TutorialScreenBlocker>() != null && go.GetComponent<Image>() != null)
                {
                    lines.Add($"blocker {name}");
                }
            }
            if (tiles.Count > 0)
            {
                lines.Add("tiles: " + string.Join(" | ", tiles));
            }
            if (blocks.Count > 0)
            {
                lines.Add("blocks to colour (type): " + string.Join(" | ", blocks));
            }
            return string.Join(Environment.NewLine, lines) + Environment.NewLine;
        }
    }
}
