using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Assets.Core.HyperEngine.Scripts.Engine;
using Assets.Core.HyperEngine.Scripts.Engine.Config;
using Assets.Core.HyperEngine.Scripts.Meta;
using Assets.Core.MideRel.External_Utils.PlayerPrefs;
using ColorGarden.Play;
using MideRel.Utils;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    // Each test: its own PlayerPrefs folder, an empty engine world, and the statics a new process
    // would have. Game tests start through the player and drive it with its commands.
    public abstract class GameTest : IDisposable
    {
        protected readonly string Folder = Directory.CreateTempSubdirectory("cg-test-").FullName;
        private readonly StringWriter _said = new StringWriter();
        // What the game logs (the Debug stand-in writes to the console).
        private readonly StringWriter _console = new StringWriter();
        private readonly TextWriter _stdout = Console.Out, _stderr = Console.Error;
        protected Player Game;

        protected GameTest()
        {
            // The device language follows the culture: invariant here, so not the machine's LANG.
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
            Engine.Reset(Folder);
            // Statics the player's boot does not renew: a new process builds them afresh.
            SettingsManager.Sounds = new BooleanPlayerPrefField("Sounds", true);
            NotificationManager.IsNotifyMe = false;
            NotificationManager.UpdateDate = default;
            Console.SetOut(TextWriter.Synchronized(_console));
            Console.SetError(Console.Out);
        }

        protected List<string> Logs => _console.ToString().Split('\n').ToList();

        // A returning player: tutorial done, with the given changes to the saved progress.
        protected static PlayerProgressData Saved(Action<PlayerProgressData> edit = null)
        {
            var data = new PlayerProgressData { DidTurorial = true };
            data.GameWealth.BlockEnergy.Amount = 5;
            data.GameWealth.BlockEnergy.UpdateDate = DateTime.Now.AddHours(1);
            data.GameWealth.PaidCoins.Amount = 500;
            data.GameWealth.PaidCoins.LastAccumulationCoinsDate = DateTime.Now.AddHours(1);
            edit?.Invoke(data);
            return data;
        }

        // Starts the game as the player does (saved progress written first), approves the terms and
        // lets the game scene settle.
        protected string Start(PlayerProgressData saved = null, bool approve = true)
        {
            if (Game != null)
            {
                TearDown();
            }
            AudioListener.volume = 1f;
            if (saved != null)
            {
                PlayerPrefs.SetString("Player_Progress_2", JsonUtil.Serialize(saved));
                PlayerPrefs.Save();
            }
            Game = Player.Start(Folder, _said);
            // NotificationManager hears pauses through the helper object its static constructor met,
            // which may belong to an earlier world of this process: it listens to this world's.
            JBMonoHelper helper = JBMonoHelper.HelperGameObject;
            var listeners = (Delegate)typeof(JBMonoHelper).GetField("ApplicationPause", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(helper);
            if (listeners == null || listeners.GetInvocationList().All(d => d.Method.DeclaringType != typeof(NotificationManager)))
            {
                MethodInfo onPause = typeof(NotificationManager).GetMethod("OnApplicationPause", BindingFlags.NonPublic | BindingFlags.Static);
                helper.ApplicationPause += (Action<bool>)onPause.CreateDelegate(typeof(Action<bool>));
            }
            return approve ? Do("click Approve", "wait 3") : Game.Show();
        }

        // Runs player commands; any line they print is a failure (unknown object, error). Returns
        // the screen as `show` prints it.
        protected string Do(params string[] commands)
        {
            _said.GetStringBuilder().Clear();
            foreach (string command in commands)
            {
                Game.Execute(command);
            }
            Assert.True(_said.ToString().Length == 0, _said.ToString());
            return Game.Show();
        }

        // Runs one command that the player refuses; returns what it says.
        protected string Refused(string command)
        {
            _said.GetStringBuilder().Clear();
            Game.Execute(command);
            return _said.ToString().Trim();
        }

        // Tile 3,2 of 1_OutDoor (the tutorial tile): block 1 on layers 0 and 1, two 176 decorations.
        protected const string Base32 = "0,0,0 0,0,1 0,0,2 1,0,0 1,0,1 1,0,2 2,0,0 2,0,1 2,0,2 0,1,1 1,1,0 1,1,1 1,1,2 2,1,1";
        protected const string Decorations32 = "0,2,1 1,2,1";

        protected static string[] Paint(string blocks) => blocks.Split(' ').Select(b => "click Block " + b).ToArray();

        protected static ColorGarden.TileState Tile(PlayerProgressData data, int x, int z, Action<ColorGarden.TileState> edit = null)
        {
            var state = new ColorGarden.TileState { MapId = "1_OutDoor", Coords = new ColorGarden.Coords2D { x = x, y = z } };
            edit?.Invoke(state);
            data.TilesPersistency.AddTile(state);
            return state;
        }

        protected static ColorGarden.TileState State(int x, int z) => Progress.TilesPersistency.GetTileState("1_OutDoor," + x + "," + z);

        protected static int Tiles(string screen) => Regex.Matches(screen, @"\bTile \d,\d").Count;

        protected static bool Active(string name) => Engine.AllGameObjects.Any(g => g.name == name && g.activeInHierarchy);

        protected static PlayerProgressData Progress => PlayerProgression.GetPlayerProgress();

        // The progress as saved in PlayerPrefs.
        protected static PlayerProgressData Stored =>
            JsonUtil.Deserialize<PlayerProgressData>(PlayerPrefs.GetString("Player_Progress_2", "null"));

        protected static T Find<T>(string name) where T : Component =>
            Engine.AllGameObjects.Where(g => g.name == name).Select(g => g.GetComponent<T>()).First(c => c != null);

        protected static void Step(float seconds, float dt = 1f / 30f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt)
            {
                Engine.Step(dt);
            }
        }

        // Ends the running world as Unity ends a killed app: objects destroyed, nothing saved to disk,
        // and the game's static events let go of the destroyed objects (a new process has none).
        private static void TearDown()
        {
            foreach (GameObject go in Engine.AllGameObjects.Where(g => g.transform.parent == null))
            {
                UnityEngine.Object.DestroyImmediate(go);
            }
            foreach (FieldInfo field in typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsInitOnly && typeof(Delegate).IsAssignableFrom(f.FieldType)))
            {
                Delegate[] live = ((Delegate)field.GetValue(null))?.GetInvocationList()
                    .Where(d => !(d.Target is UnityEngine.Object o) || o).ToArray();
                field.SetValue(null, live == null ? null : Delegate.Combine(live));
            }
            typeof(ConfigManager).GetField("_loadedConfig", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        public void Dispose()
        {
            Console.SetOut(_stdout);
            Console.SetError(_stderr);
            TearDown();
            Engine.Reset(Folder);
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
