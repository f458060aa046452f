/*
 * Tests the game's helper libraries one area at a time: loggers, PlayerPref fields, pools, a state
 * machine, scenes, waits and timers, physics queries, formatting, vectors, update managers, device
 * helpers, UI helpers, resource managers and rendering helpers. Each test builds a small world
 * from bare GameObjects instead of starting the game through the player. GameTest gives every test
 * its own PlayerPrefs folder, an empty engine world and the Logs view of the console. Time only
 * moves when a test calls Engine.Step or Step, so each assertion sits after the frames it needs.
 * Engine.Reset(Folder) stands in for a restart over the same saved prefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Assets;
using Assets._3rd_Party.MideRel.External_Utils;
using Assets._3rd_Party.MideRel.UI;
using Assets.Core.HyperEngine.Scripts.Engine;
using Assets.Core.HyperEngine.Scripts.Meta;
using Assets.Core.MideRel.External_Utils.PlayerPrefs;
using Assets.Plugins.MideRel.Utils.Physics;
using Assets.Scripts.Data;
using Assets.Scripts.Interfaces;
using Assets.Scripts.Sound;
using Assets.Scripts.UI;
using Assets.Scripts.Utils;
using Assets.Scripts.Utils.FSM;
using Assets.Scripts.Utilities;
using ColorGarden.Play;
using Game.Scripts.Data;
using Game.Scripts.Game.CustomViews;
using Game.Scripts.Utilities;
using MideRel.Logs;
using MideRel.Misc;
using MideRel.Advertising;
using MideRel.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils;
using Xunit;
using Object = UnityEngine.Object;

namespace GameTests
{
    // The helper libraries' jobs (L1-L14), through their public calls on small worlds of their own.
    public class LibraryTests : GameTest
    {
        [Fact]
        public void L1_Loggers_WriteFormattedLinesAtOrAboveTheirLevel()
        {
            // With the minimum at Warn, the Log-level call below reaches neither ReceivedLog nor
            // the console, which the last assertion checks.
            var logger = new UnityLogger("Net") { MinLogLevel = LogLevelType.Warn };
            var received = new List<string>();
            // ReceivedLog gets the fully formatted line with prefix, level and time, not the raw
            // template, as the regexes below show.
            logger.ReceivedLog += (level, message) => received.Add(message);

            logger.Log("dropped {0}", LogLevelType.Log, 1);
            // The doubled braces are escapes in the format template, so the expected text ends in
            // a literal {ok} after 7 is filled in.
            logger.Log("socket {0} closed {{ok}}", LogLevelType.Error, 7);
            logger.SafeLog("slow", LogLevelType.Warn);
            ((ILogger)null).SafeLog("nobody");
            // GlobalLogger adds nothing to this logger's received list, and its console line
            // starts straight with the level tag, with no name prefix.
            GlobalLogger.Log("static {0}", LogLevelType.Warn, "entry");

            // Only the error and the SafeLog warning arrive. The dropped Log call, the null logger
            // and the GlobalLogger call add none.
            Assert.Equal(2, received.Count);
            // Expected layout is [name] [LEVEL (hh:mm:ss) - digits] message.
            Assert.Matches(@"^\[Net\] \[ERROR \(\d\d:\d\d:\d\d\) - \d+\] socket 7 closed \{ok\}$", received[0]);
            Assert.Matches(@"^\[Net\] \[WARN .*\] slow$", received[1]);
            Assert.Contains(Logs, l => l.StartsWith("Error: [Net] [ERROR") && l.EndsWith("socket 7 closed {ok}"));
            Assert.Contains(Logs, l => l.StartsWith("Warning: [WARN") && l.EndsWith("static entry"));
            Assert.DoesNotContain(Logs, l => l.Contains("dropped"));
        }

        [Fact]
        public void L2_PlayerPrefFields_GiveDefaultsAndComeBackOnTheNextStart()
        {
            // Built over a fresh prefs folder, so every field starts from the default it is given.
            var sound = new BooleanPlayerPrefField("Music", true);
            var name = new StringPlayerPrefField("Name", "guest");
            var wealth = new ClassPlayerPrefField<GameWealth>("Wealth", new GameWealth());
            var day = new StructPlayerPrefField<DateTime>("Day", new DateTime(2020, 1, 2));
            var config = new ScriptableObjectPlayerPrefField<GameResourcesConfig>("Config", ScriptableObject.CreateInstance<GameResourcesConfig>());
            // The boolean field is used directly as a condition and gives its default, true.
            Assert.True(sound ? true : false);
            Assert.Equal("guest", name.Value);
            // A string field that only has its default writes nothing, so the key stays absent.
            Assert.False(PlayerPrefs.HasKey("Name"));
            Assert.Equal(new DateTime(2020, 1, 2), day.Value);
            // The struct field, by contrast, has already stored its default, so Day exists before
            // any assignment.
            Assert.True(PlayerPrefs.HasKey("Day"));
            // GameTest's constructor renewed SettingsManager.Sounds with default true, so it
            // compares equal to true.
            Assert.True(SettingsManager.Sounds == true);
            // An empty key is refused with exactly System.Exception, since Assert.Throws does not
            // accept subclasses.
            Assert.Throws<Exception>(() => new StringPlayerPrefField("", "x"));

            sound.Value = false;
            name.Value = "Ann";
            var assigned = new GameWealth();
            // The class field keeps the very object it was given. The coin change made after
            // assignment still reaches storage through SaveChanges, and 42 is read back after the
            // restart.
            wealth.Value = assigned;
            assigned.PaidCoins.Amount = 42;
            wealth.SaveChanges();
            day.Value = new DateTime(2021, 3, 4);
            // The ScriptableObject value is edited in place and written with SaveChanges, and 9
            // comes back after the restart.
            config.Value.StartEnergy = 9;
            config.SaveChanges();
            SettingsManager.Sounds.Value = false;
            // Odd holds 2, neither 0 nor 1. The test expects GetBoolean to read it as false rather
            // than fall back to the true default.
            PlayerPrefs.SetInt("Odd", 2);
            // Everything is flushed before the reset, so the reads after it check what survives a
            // restart over the same folder.
            PlayerPrefs.Save();

            Engine.Reset(Folder);
            Assert.True(!new BooleanPlayerPrefField("Music", true));
            Assert.Equal("Ann", new StringPlayerPrefField("Name", "guest").Value);
            // Null and default passed as defaults here prove that the values come from storage and
            // not from the constructor.
            Assert.Equal(42, new ClassPlayerPrefField<GameWealth>("Wealth", null).Value.PaidCoins.Amount);
            Assert.Equal(new DateTime(2021, 3, 4), new StructPlayerPrefField<DateTime>("Day", default).Value);
            Assert.Equal(9, new ScriptableObjectPlayerPrefField<GameResourcesConfig>("Config", null).Value.StartEnergy);
            // The Sounds key written through SettingsManager reads back false through a plain
            // field with the same key.
            Assert.False(new BooleanPlayerPrefField("Sounds", true).Value);
            Assert.False(PlayerPrefUtil.GetBoolean("Odd", true));
        }

        /// <summary>
        /// Adds a template object under holder with the extra components and T. The caller keeps
        /// holder inactive, so these templates stay inactive in the hierarchy.
        /// </summary>
        private static T Prefab<T>(Transform holder, string name, params Type[] extra) where T : Component
        {
            var go = new GameObject(name, extra);
            go.transform.SetParent(holder);
            return go.AddComponent<T>();
        }

        [Fact]
        public void L3_Pools_PlayOneShotsAndFloatingTextThenReuseTheInstances()
        {
            Transform holder = new GameObject("Prefabs").transform;
            holder.gameObject.SetActive(false);
            var soundsObject = new GameObject("Sounds");
            // The Sounds object stays inactive until both prefab fields are set, so the manager
            // activates with them in place.
            soundsObject.SetActive(false);
            var sounds = soundsObject.AddComponent<SoundManager>();
            Kit.Set(sounds, "_sfxAudioSourcePrefab", Prefab<OneShotAudioSource>(holder, "3D", typeof(AudioSource)));
            Kit.Set(sounds, "_2dsfxAudioSourcePrefab", Prefab<OneShotAudioSource>(holder, "2D", typeof(AudioSource)));
            soundsObject.SetActive(true);
            var textPrefab = Prefab<TextParticle>(holder, "Text");
            Kit.Set(textPrefab, "_text", textPrefab.gameObject.AddComponent<TextMeshProUGUI>());
            var texts = new GameObject("Texts").AddComponent<TextParticleSystem>();
            Kit.Set(texts, "_textPrefab", textPrefab);
            // Played before the manager's first frame, as from another component's Start.
            var clip = AudioClip.Create("ping", 22050, 1, 44100, false);
            sounds.Play2DClip(clip, .5f);
            Engine.Step(.1f);

            // The test expects this text to finish at Vector3.up * .5 once it has run out.
            texts.Emit(Vector3.zero, "+5", Vector3.up, .5f, false);
            // Single: so far the pools hold exactly one audio source and one text particle, and
            // the replay below must reuse that same source.
            var source = Object.FindObjectsOfType<OneShotAudioSource>().Single();
            var particle = Object.FindObjectsOfType<TextParticle>().Single();
            Assert.True(source.AudioSource.isPlaying);
            Assert.Same(clip, source.AudioSource.clip);
            Assert.Equal(.5f, source.AudioSource.volume);
            Assert.Equal("+5", particle.GetComponent<TextMeshProUGUI>().text);

            // .7 s passes both the half-second clip and the text's life, so both instances are
            // deactivated and parked, not destroyed.
            Step(.7f);
            Assert.False(source.gameObject.activeSelf);
            Assert.False(particle.gameObject.activeSelf);
            Assert.True((Vector3.up * .5f - particle.transform.position).magnitude < 1e-4f);
            // The second play must reactivate the source found above. A new instance would leave
            // that one inactive and fail the check.
            sounds.Play2DClip(clip, 1f, .5f);
            Assert.True(source.gameObject.activeSelf);
            Assert.Equal(1f, source.AudioSource.volume);
            // At half pitch the half-second clip plays for a second.
            Step(.7f);
            // At .7 s a one-second play is still running, and after .4 s more (1.1 s in all) it
            // has ended and the source is parked again.
            Assert.True(source.AudioSource.isPlaying);
            Step(.4f);
            Assert.False(source.gameObject.activeSelf);

            // An object not made by a pool is destroyed on Recycle. The Unity null check only
            // holds after a frame has passed.
            var loose = new GameObject("Loose").AddComponent<SimplePoolableGameObject>();
            loose.Recycle();
            Engine.Step(.1f);
            Assert.True(loose == null);
        }

        /// <summary>
        /// Bare owner component for the state machine. Its object's name appears in every Enter log
        /// line.
        /// </summary>
        private class Agent : MonoBehaviour
        {
        }

        /// <summary>
        /// Writes each Enter, Exit and Update call to a shared log, so the test can compare the
        /// exact order of calls. Enter also records the machine's current state type and the
        /// agent's name.
        /// </summary>
        private class Named : State<Agent, string>
        {
            private readonly string _name;
            private readonly List<string> _log;

            public Named(string name, List<string> log)
            {
                _name = name;
                _log = log;
            }

            /// <summary>
            /// CurrentStateType is read during Enter. For the global state it is still empty; for
            /// the others it is already the new key, as the expected log shows.
            /// </summary>
            public override void Enter() => _log.Add("enter " + _name + " as " + Owner.CurrentStateType + " by " + Agent.name);
            public override void Exit() => _log.Add("exit " + _name);
            public override void Update() => _log.Add("update " + _name);
        }

        [Fact]
        public void L4_StateMachine_SwitchesStatesOnceAndRefusesUnknownOrDuplicateOnes()
        {
            var log = new List<string>();
            var machine = new StateMachine<Agent, string>(new GameObject("Hero").AddComponent<Agent>());
            machine.RegisterState("idle", new Named("idle", log));
            machine.RegisterState("run", new Named("run", log));
            // The global state is entered at once, before any current state exists.
            machine.SetGlobalState(new Named("global", log));

            machine.SetCurrentState("idle");
            // Setting idle a second time does nothing: no extra exit or enter shows up in the log.
            machine.SetCurrentState("idle");
            machine.SetCurrentState("run");
            // Update runs the global state before the current one.
            machine.Update();

            Assert.Equal(new[] { "enter global as  by Hero", "enter idle as idle by Hero", "exit idle", "enter run as run by Hero",
                "update global", "update run" }, log);
            Assert.Equal("run", machine.CurrentStateType);
            // An unknown key throws with the key in its message.
            Assert.Contains("fly", Assert.Throws<Exception>(() => machine.SetCurrentState("fly")).Message);
            // Registering an existing key also throws. Neither failure changes the current state.
            Assert.Contains("run", Assert.Throws<Exception>(() => machine.RegisterState("run", new Named("again", log))).Message);
            Assert.Equal("run", machine.CurrentStateType);
        }

        [Fact]
        public void L5_Scenes_StartupGoesToMenuWhichLoadsItsHudOnceAndSceneUtilReloadsIt()
        {
            // Scene 0 adds a component that is expected to load scene 1 additively. The Hud checks
            // below confirm it does so only once.
            Engine.RegisterScene(0, "MenuScreen", () =>
                Kit.Set(new GameObject("Menu").AddComponent<LoadSceneAdditiveIfNotLoaded>(), "_sceneToLoad", 1));
            Engine.RegisterScene(1, "Hud", () => new GameObject("Hud"));
            Engine.RegisterScene(3, "Slow", () => new GameObject("Slow"));
            // Boot, scene 2, sets up localization from an inline English table plus a
            // StartupManager. The test expects it to hand over to MenuScreen and leave no Startup
            // object.
            Engine.RegisterScene(2, "Boot", () =>
            {
                var localization = new GameObject("Localization").AddComponent<LocalizationManager>();
                localization.EN = new TextAsset("{\"items\":[{\"key\":\"a\",\"value\":\"b\"}]}");
                new GameObject("Startup").AddComponent<StartupManager>();
            });
            SceneManager.LoadScene(2);
            // 0.3 s of frames is enough for Boot to hand over and for the menu's additive Hud load
            // to finish.
            Step(.3f);

            Assert.Equal("MenuScreen", SceneManager.GetActiveScene().name);
            Assert.True(SceneUtil.IsSceneLoaded(1));
            // Boot itself is gone: the handover replaced it instead of adding to it.
            Assert.False(SceneUtil.IsSceneLoaded(2));
            Assert.Null(GameObject.Find("Startup"));
            Assert.Equal("b", LocalizationManager.instance.GetLocalizedValue("a"));
            // Returns false for a scene that is already loaded.
            Assert.False(SceneUtil.TryLoadSceneAdditive(1));

            // UnloadScenes is a coroutine, so it needs a MonoBehaviour host and frames to run. The
            // JBMonoHelper object hosts it.
            JBMonoHelper.HelperGameObject.StartCoroutine(SceneUtil.UnloadScenes(1));
            Step(.2f);
            Assert.False(SceneUtil.IsSceneLoaded(1));
            Assert.True(SceneUtil.TryLoadSceneAdditive(1));
            // Two requests in a row both return true, yet only one Hud object exists afterwards,
            // so the second does not load a second copy.
            Assert.True(SceneUtil.TryLoadSceneAdditive(1));
            Step(.2f);
            Assert.Single(Engine.AllGameObjects, g => g.name == "Hud");
            Assert.Equal("MenuScreen", SceneManager.GetActiveScene().name);

            // A load queued behind one held back longer than SceneUtil's five-second wait.
            JBMonoHelper.HelperGameObject.StartCoroutine(SceneUtil.UnloadScenes(1));
            Step(.2f);
            // Scene 3 is held at activation, so its async load stays unfinished while the Hud load
            // waits behind it.
            var slow = SceneManager.LoadSceneAsync(3, LoadSceneMode.Additive);
            slow.allowSceneActivation = false;
            Assert.True(SceneUtil.TryLoadSceneAdditive(1));
            Step(6f);
            // After the held load is released, a further unload and load must still bring Hud
            // back.
            slow.allowSceneActivation = true;
            Step(.2f);
            JBMonoHelper.HelperGameObject.StartCoroutine(SceneUtil.UnloadScenes(1));
            Step(.2f);
            Assert.True(SceneUtil.TryLoadSceneAdditive(1));
            Step(.2f);
            Assert.True(SceneUtil.IsSceneLoaded(1));
        }

        /// <summary>
        /// Counts calls so the test can see ExtendedMonoBehaviour's delayed Invoke run exactly
        /// once.
        /// </summary>
        private class Pinger : ExtendedMonoBehaviour
        {
            public int Pings;

            public void Ping() => Pings++;
        }

        [Fact]
        public void L6_Waiting_PromisesAndTimersFireWhenTheirTimeComes()
        {
            bool waited = false, shown = false, stopped = false;
            string left = null;
            // Resolves after half a second of frames: not yet at .4 s, done by .6 s.
            PromiseUtils.WaitFor(.5f).Then(() => waited = true);
            var hidden = new GameObject("Hidden");
            hidden.SetActive(false);
            hidden.WaitForGameObjectActive().Then(() => shown = true);
            var timer = new GameTimer();
            timer.TimerStopped += () => stopped = true;
            var owner = new GameObject("Owner").AddComponent<Pinger>();
            // Counts down to 90.5 s ahead of the real clock. With frames simulated and the clock
            // real, the regex accepts either 29 or 30 seconds after .4 s.
            owner.StartCoroutine(timer.UpdateTimerRoutine(DateTime.Now.AddSeconds(90.5), s => left = s));
            var watch = new GameObject("Watch").AddComponent<Text>();
            // The test expects a stopwatch started at -65 to show 01:05.
            owner.StartCoroutine(TimerTextUtil.RunStopwatch(watch, -65));
            // Due at .2 s, so by .4 s it has fired once.
            owner.Invoke(owner.Ping, .2f);
            var animation = owner.gameObject.AddComponent<Animation>();
            animation.AddClip(new AnimationClip { length = 2 }, "wave");
            bool played = false;
            // Reversed at twice speed, speed becomes -2 and time starts at the 2 s end. The clip
            // then takes one second: not done at .6 s, done by 1.1 s.
            owner.StartCoroutine(animation.Play("wave", true, 2, () => played = true));
            Assert.Equal(-2, animation["wave"].speed);
            Assert.Equal(2, animation["wave"].time);

            Step(.4f);
            Assert.True(animation.isPlaying);
            Assert.False(waited);
            Assert.Equal(1, owner.Pings);
            Assert.Matches("^00:01:(29|30)$", left);
            Assert.Equal("01:05", watch.text);
            hidden.SetActive(true);
            owner.gameObject.AddComponent<Agent>();
            Step(.2f);
            Assert.True(waited);
            Assert.True(shown);
            Assert.Same(owner, ExtendedMonoBehaviour.FindObjectsOfInterface<Pinger>().Single());
            Assert.False(played);
            Step(.5f);
            Assert.True(played);

            // A deadline already past stops the timer on its first run and raises TimerStopped
            // within one frame.
            owner.StartCoroutine(timer.UpdateTimerRoutine(DateTime.Now.AddSeconds(-1), s => left = "late"));
            Engine.Step(.1f);
            Assert.True(stopped);
        }

        [Fact]
        public void L7_PhysicsQueries_FindCollidersByShapeAndDirection()
        {
            // Ahead is a sphere at z 3. Behind is a box at z -3 on layer 8, which the layer-masked
            // raycast below singles out.
            var ahead = new GameObject("Ahead", typeof(SphereCollider));
            ahead.transform.position = new Vector3(0, 0, 3);
            var behind = new GameObject("Behind", typeof(BoxCollider));
            behind.transform.position = new Vector3(0, 0, -3);
            behind.layer = 8;
            // 40 degrees off the backward axis, out of the 30-degree cone.
            new GameObject("Side", typeof(SphereCollider)).transform.position = new Vector3(3f, 0, -3.6f);
            var box = new GameObject("Cast").AddComponent<PhysicsCastData>();
            Kit.Set(box, "_type", PhysicsCastType.Box);
            Kit.Set(box, "_boxSize", new Vector2(2, 4));
            var cone = new GameObject("Cone").AddComponent<PhysicsCastData>();
            Kit.Set(cone, "_type", PhysicsCastType.Cone);
            Kit.Set(cone, "_coneRange", 5f);
            Kit.Set(cone, "_coneAngle", 30f);

            // Radius 4 reaches both objects 3 units away but not Side, which is sqrt(9 + 12.96),
            // about 4.7, away.
            Assert.Equal(new[] { "Ahead", "Behind" }, PhysicsCastingUtil.SphereCast(Vector3.zero, 4).Select(c => c.name).OrderBy(n => n));
            // The test expects the 2 by 4 box cast from (0, 5, 0) with no rotation to catch Ahead
            // alone.
            Assert.Equal("Ahead", PhysicsCastingUtil.Cast(Vector3.up * 5, Quaternion.identity, box).Single().name);
            // Turned 180 degrees, the cone looks down -z: Behind is within 5 units and inside the
            // cone, Side is outside the angle, and Ahead lies behind the cone.
            Assert.Equal("Behind", PhysicsCastingUtil.Cast(Vector3.zero, Quaternion.Euler(0, 180, 0), cone).Single().name);
            // A cone cast that hits nothing gives null, not an empty collection.
            Assert.Null(PhysicsCastingUtil.ConeCast(new Vector3(50, 0, 0), Quaternion.identity, 1, 30));
            // ActualRange reads 4 for this box, and the capsule radius once the type is switched.
            Assert.Equal(4f, box.ActualRange);
            Kit.Set(box, "_type", PhysicsCastType.Capsule);
            Kit.Set(box, "_capsuleRadius", 1.5f);
            Assert.Equal(1.5f, box.ActualRange);

            var camera = new GameObject("Camera", typeof(Camera));
            camera.transform.position = new Vector3(0, 0, -10);
            var agent = ahead.AddComponent<NavMeshAgent>();
            Assert.True(agent.HasReachedDestination());
            // The default stopping distance counts as arrived; a negative one turns the answer to
            // false.
            agent.stoppingDistance = -1;
            Assert.False(agent.HasReachedDestination());
            // A ray from the camera at z -10 through the origin's screen point meets Behind at z
            // -3 before Ahead at z 3.
            Assert.Same(behind, MouseHelper.GetRaycastHitGameObject(camera.GetComponent<Camera>().WorldToScreenPoint(Vector3.zero), camera.GetComponent<Camera>()));
            Input.SetMouse(false, camera.GetComponent<Camera>().WorldToScreenPoint(Vector3.zero));
            // Masked to layer 8, the ray stops on Behind. With mask 1, the Default layer, it ends
            // farther along +z on Ahead, so its z is larger.
            float onBehind = MouseHelper.GetMouseRaycastPoint(camera.GetComponent<Camera>(), 1 << 8).z;
            Assert.True(MouseHelper.GetMouseRaycastPoint(camera.GetComponent<Camera>(), 1).z > onBehind);
        }

        [Fact]
        public void L8_TextAndNumbers_AreFormattedForTheScreen()
        {
            Assert.Equal("Hello World X", StringUtil.InsertCharacterBeforeCaps("HelloWorldX", " "));
            // 0 gets no suffix, and 111 takes th like 11 rather than st.
            Assert.Equal(new[] { "21st", "111th", "3rd", "0" }, new[] { 21, 111, 3, 0 }.Select(StringUtil.AddOrdinalToNumber));
            // Large values keep three significant digits: 123,456,000,000 gives 123B and
            // 12,345,000,000 gives 12.3B. 1234.4 stays a grouped whole number.
            Assert.Equal(new[] { "123B", "12.3B", "123M", "12.3M", "123K", "12.3K", "1,234" },
                new[] { 123_456_000_000d, 12_345_000_000d, 123_456_000d, 12_300_000d, 123_456d, 12_345d, 1234.4d }.Select(v => v.ToShortenedString()));
            var span = new TimeSpan(1, 2, 3, 4);
            // One day and two hours shows as 26 hours: the hour field holds total hours, not the
            // remainder after whole days.
            Assert.Equal("26:03:04", span.GetFormattedTime());
            Assert.Equal("26h 03m", span.GetLetterFormattedTime());
            // 307 s is 5 min 7 s. The double space between the parts belongs to the expected text.
            Assert.Equal("05m  07s", TimeSpan.FromSeconds(307).GetLetterFormattedTime());
            // 7.9 s shows as 07s, not 08s.
            Assert.Equal("07s", 7.9f.AsTimeSpanFromSeconds().GetLetterFormattedTime());
            Assert.Equal("26h ", span.GetHourFormattedTime());
            // 65 minutes gives 05:00: only the minutes within the hour and the seconds appear.
            Assert.Equal("05:00", TimeSpan.FromMinutes(65).GetMinutesFormattedTime());
            // Hebrew text is reversed for display. Latin text comes back unchanged.
            Assert.Equal("םולש", RTLHelper.ReverseIfRTL("שלום"));
            Assert.Equal("abc", RTLHelper.ReverseIfRTL("abc"));
            Assert.Matches("^[A-Z][a-z]+[A-Z][a-z]+[0-9]{0,3}$", UniqueNameGenerator.GeneratePlayerName());
            Assert.Equal(.3f, FloatUtil.SafeFloatAddition(.1f, .2f));
            // Division by zero gives infinity or NaN instead of throwing.
            Assert.True(FloatUtil.SafeFloatDivision(1, 0).IsInfinityOrNaN());
            // Enums and char are not numeric by default. Passing true makes enums count too.
            Assert.Equal(new[] { true, false, false }, new[] { typeof(int), typeof(DayOfWeek), typeof(char) }.Select(t => t.IsNumericType()));
            Assert.True(typeof(DayOfWeek).IsNumericType(true));
            Assert.Contains(typeof(GameWealth).GetAllFields(), f => f.Name == "Amount");
        }

        [Fact]
        public void L9_Vectors_IntersectTurnAndConvert()
        {
            // (0,0)-(2,2) and (0,2)-(2,0) cross at (1,1). The next pair both have slope 1, so they
            // are parallel and give null.
            Assert.Equal(new Vector2(1, 1), GeometryUtils.GetLineIntersectionPoint(Vector2.zero, new Vector2(2, 2), new Vector2(0, 2), new Vector2(2, 0)));
            Assert.Null(GeometryUtils.GetLineIntersectionPoint(Vector2.zero, Vector2.one, Vector2.up, new Vector2(1, 2)));
            // Perpendicular directions do not count as facing; directions 45 degrees apart do.
            Assert.False(GeometryUtils.IsFacingDirection(Vector2.up, Vector2.right));
            Assert.True(GeometryUtils.IsFacingDirection(Vector2.up, Vector2.one));
            // x and y map to x and z with y set to 0, and going back drops y.
            Assert.Equal(new Vector3(2, 0, 5), new Vector2(2, 5).ToVector3());
            Assert.Equal(new Vector2(2, 5), new Vector3(2, 9, 5).ToVector2());
            // Each component is capped at 1 from above: 4 becomes 1 and -3 is left as it is.
            Assert.Equal(new Vector2(-3, 1), new Vector2(-3, 4).ClampValues(1));
            // Right gives 90 and left gives -90. The zero vector has no angle and gives
            // short.MaxValue, which AngleAsDirection turns back into a zero vector.
            Assert.Equal(new short[] { 90, -90, 32767 }, new[] { Vector3.right, Vector3.left, Vector3.zero }.Select(v => v.AsShortAngle()));
            Assert.Equal(180, Vector2.down.AsShortAngle());
            Assert.True((Vector3.right - ((short)90).AngleAsDirection()).magnitude < 1e-4f);
            Assert.Equal(Vector3.zero, short.MaxValue.AngleAsDirection());
        }

        [Fact]
        public void L10_UpdateManagers_CallTheirSubscribersEveryFrameEvenPastAFailingOne()
        {
            var go = new GameObject("Updates");
            var pre = go.AddComponent<PreUpdateManager>();
            go.AddComponent<UpdateManager>();
            var post = go.AddComponent<PostUpdateManager>();
            var calls = new List<string>();
            // This subscriber comes first and throws. The one after it still runs every frame, and
            // the exception text reaches the log.
            UpdateManager.instance.OnPreUpdate += () => throw new InvalidOperationException("broken listener");
            UpdateManager.instance.OnPreUpdate += () => calls.Add("pre");
            post.OnPostUpdate += () => calls.Add("post");

            Engine.Step(.1f);
            Engine.Step(.1f);
            // In each frame the pre subscribers run before the post ones.
            Assert.Equal(new[] { "pre", "post", "pre", "post" }, calls);
            Assert.Contains(Logs, l => l.Contains("broken listener"));

            // Destroying the object clears the static instance once the destroy takes effect in
            // the next frame.
            Object.Destroy(go);
            Engine.Step(.1f);
            Assert.Null(UpdateManager.instance);
        }

        [Fact]
        public void L11_Device_DetectsSpeedHacksKeepsScreenAwakeAndGivesIds()
        {
            var device = new GameObject("Device");
            var speed = device.AddComponent<SpeedHackDetection>();
            int detections = 0;
            speed.SpeedHackDetected += () => detections++;
            device.AddComponent<ScreenTimeoutManager>();
            var touches = device.AddComponent<TouchManager>();
            // A second TouchManager is destroyed and the first stays Instance, as the checks after
            // the frames show.
            var second = new GameObject("Second").AddComponent<TouchManager>();
            // Adding ScreenTimeoutManager sets NeverSleep at once.
            Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

            // Game time runs 1 s a window while the clock hardly moves: from the 4th window on.
            Step(3.9f, 1f / 60f);
            // 3.9 s at 60 frames a second stays short of the fourth window; .2 s more crosses 4 s
            // and raises exactly one detection.
            Assert.Equal(0, detections);
            Step(.2f, 1f / 60f);
            Assert.Equal(1, detections);
            // After a detection the detector's component is gone.
            Assert.True(speed == null);
            Assert.True(second == null);
            Assert.Same(touches, TouchManager.Instance);

            // A minute of frames with no input hands sleep back to the system setting. A pressed
            // mouse then restores NeverSleep within one frame.
            Step(60f, 1f);
            Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
            Input.SetMouse(true, Vector3.zero);
            Engine.Step(.1f);
            Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

            // With no advertising ID available the util returns empty and logs the failure.
            Assert.Equal(string.Empty, AdvertisingUtil.GetAdvertisingIdentifier());
            Assert.Contains(Logs, l => l.Contains("Unable to fetch advertising ID"));
            Assert.False(string.IsNullOrEmpty(IdUtil.GetClientId()));
            Assert.Equal(IdUtil.GetClientId(), IdUtil.GetClientId());
            int first = SimpleIdGeneratorUtil.GenerateId();
            // Plain ids count up by one per call.
            Assert.Equal(first + 1, SimpleIdGeneratorUtil.GenerateId());
            var ids = new int[200];
            // 200 ids drawn from parallel threads must all differ.
            Parallel.For(0, ids.Length, i => ids[i] = SimpleIdGeneratorUtil.GenerateIdThreadSafe());
            Assert.Equal(ids.Length, ids.Distinct().Count());

            // Android vibration: the force scaled to an amplitude, 0.5 giving 128.
            DeviceVibration.Vibrate(.5f);
            Assert.Contains(Logs, l => l.Contains("amplitude 128"));
        }

        [Fact]
        public void L12_UiHelpers_SlidePanelsSwitchAndForwardClicks()
        {
            var canvas = new GameObject("Canvas").AddComponent<Canvas>();
            // Read back below through the item's parent canvas.
            canvas.sortingOrder = 7;
            var panel = Kit.Appearance(Kit.Go("Panel", canvas, false));
            panel.gameObject.SetActive(true);
            var item = Kit.Go("Item", panel).AddComponent<ClickableScrollRectItem>();
            int clicks = 0;
            var clicked = new UnityEvent();
            clicked.AddListener(() => clicks++);
            Kit.Set(item, "_onPointerClicked", clicked);
            var view = Kit.Go("Switch", canvas, false).AddComponent<SwitchView>();
            var slider = view.gameObject.AddComponent<Slider>();
            Kit.Set(view, "_slider", slider);
            Kit.Set(view, "_fill", view.gameObject.AddComponent<Image>());
            Kit.Set(view, "_onLabel", Kit.Text("On", view));
            Kit.Set(view, "_offLabel", Kit.Text("Off", view));
            view.gameObject.SetActive(true);
            bool? switched = null;
            view.SwitchDone += on => switched = on;

            // While the panel is hidden its pivot sits at (.5, -1). Show moves it to (.5, .5)
            // within the half second stepped.
            Assert.Equal(new Vector2(.5f, -1f), ((RectTransform)panel.transform).pivot);
            var grow = Kit.Go("Grow", canvas).AddComponent<ScaleAppearance>();
            // ScaleAppearance starts at zero scale and is expected to reach one.
            Assert.Equal(Vector3.zero, grow.transform.localScale);
            // Switched off and on again while growing: it still grows to its full scale.
            Engine.Step(.1f);
            grow.gameObject.SetActive(false);
            grow.gameObject.SetActive(true);
            // A button clicked in an earlier session does not breathe, and keeps its scale when hidden.
            PlayerPrefs.SetInt("Pulse", 1);
            var pulse = Kit.Go("Pulse", canvas, false);
            pulse.AddComponent<Button>();
            pulse.AddComponent<Breather>().UntilClicked = true;
            pulse.SetActive(true);
            // Enabling the breather with a click already saved must not throw.
            Assert.DoesNotContain(Logs, l => l.Contains("Exception"));
            panel.Show(true);
            Step(.5f);
            Assert.Equal(Vector3.one, grow.transform.localScale);
            Assert.Equal(Vector3.one, pulse.transform.localScale);
            pulse.SetActive(false);
            Assert.Equal(Vector3.one, pulse.transform.localScale);
            Assert.Equal(new Vector2(.5f, .5f), ((RectTransform)panel.transform).pivot);
            Assert.True(panel.IsShown);
            // A pointer click on the item fires the UnityEvent stored in it exactly once.
            ExecuteEvents.Execute(item.gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
            Assert.Equal(1, clicks);
            view.InitializeSwitchView(false);
            // After initializing off, moving the slider to its minimum is expected to report on,
            // and the On label then shows on.
            slider.value = slider.minValue;
            Assert.True(switched);
            Assert.Equal("on", view.transform.Find("On").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(7, ((RectTransform)item.transform).GetParentCanvasSortingOrder());

            // The follower is expected to use this MainCamera-tagged camera, which sits at the
            // origin looking down +z, so a target at z 10 projects to screen centre.
            new GameObject("Camera", typeof(Camera)).tag = "MainCamera";
            var label = Kit.Go("Label", canvas).AddComponent<CanvasFollowWorldObject>();
            var group = label.gameObject.AddComponent<CanvasGroup>();
            var target = new GameObject("Target").transform;
            target.position = new Vector3(0, 0, 10);
            bool? onScreen = null;
            label.IsInScreen += on => onScreen = on;
            // Off-screen is reported at once and on-screen after the first frame. The label lands
            // 40 pixels above centre, matching the offset's y.
            label.Follow(target, new Vector3(0, 40, 0));
            Assert.False(onScreen);
            Engine.Step(.1f);
            Assert.True(onScreen);
            Assert.Equal(1, group.alpha);
            Assert.Equal(Screen.height / 2f + 40, label.transform.position.y, 2);
            // At x 100, only 10 units ahead, the target leaves the view, so the label is reported
            // off-screen and faded to alpha 0.
            target.position = new Vector3(100, 0, 10);
            Engine.Step(.1f);
            Assert.False(onScreen);
            Assert.Equal(0, group.alpha);
            Assert.True(UiUtil.IsScreenPointOnScreen(new Vector3(Screen.width / 2f, Screen.height / 2f)));
            Assert.False(UiUtil.IsScreenPointOnScreen(new Vector3(-5, 10)));
        }

        /// <summary>
        /// Asset resource keyed by a string. Two of them share sky so the manager's first-wins rule
        /// can be seen.
        /// </summary>
        private class Backdrop : ScriptableObject, IResource<string>
        {
            public string Key;
            public string Type => Key;
        }

        /// <summary>
        /// Component resource keyed by an int. It is registered through its GameObject, and the
        /// manager hands back the component.
        /// </summary>
        private class Unit : MonoBehaviour, IResource<int>
        {
            public int Kind;
            public int Type => Kind;
        }

        [Fact]
        public void L13_ResourceManagers_IndexResourcesByTypeFirstOneWinning()
        {
            Backdrop Backdrop(string key)
            {
                var asset = ScriptableObject.CreateInstance<Backdrop>();
                asset.Key = key;
                return asset;
            }
            var sky = Backdrop("sky");
            Engine.RegisterResource("Backdrops/a", sky);
            // b repeats a's key. It is reported in the log and a stays indexed.
            Engine.RegisterResource("Backdrops/b", Backdrop("sky"));
            Engine.RegisterResource("Backdrops/c", Backdrop("sea"));
            var knight = new GameObject("Knight").AddComponent<Unit>();
            knight.Kind = 3;
            Engine.RegisterResource("Units/knight", knight.gameObject);
            var armory = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
            Engine.RegisterResource("UI/Textures/Backgrounds/Armory", armory);

            var backdrops = new ScriptableObjectResourceManager<string, Backdrop>("Backdrops");
            var units = new ResourceManager<int, Unit>("Units");
            Assert.Same(sky, backdrops.GetData("sky"));
            Assert.Equal("sea", backdrops.GetData("sea").Key);
            Assert.Null(backdrops.GetData("moon"));
            Assert.Contains(Logs, l => l.Contains("already has key of type sky"));
            Assert.Same(knight, units.GetPrefab(3));
            // Instantiate returns a new copy that keeps the prefab's Kind.
            var copy = units.Instantiate(3);
            Assert.NotSame(knight, copy);
            Assert.Equal(3, copy.Kind);
            // Unknown keys and empty folders give null.
            Assert.Null(units.Instantiate(4));
            Assert.Null(new ResourceManager<int, Unit>("Nothing").GetPrefab(3));
            // The armory background comes from the registered path. Nothing is registered for the
            // other one, so it gives null.
            Assert.Same(armory, LoadBackgroundUtil.LoadArmoryBackground());
            Assert.Null(LoadBackgroundUtil.LoadMonstryBackground());
        }

        [Fact]
        public void L14_RenderingHelpers_PlayParticlesShiftRenderQueueHideAndDoubleBuffer()
        {
            var fx = new GameObject("Fx");
            fx.SetActive(false);
            var particles = fx.AddComponent<ParticleSystem>();
            fx.AddComponent<ParticleSystemAutoplay>();
            // Autoplay is added while fx is inactive, so activation is what starts the particles.
            fx.SetActive(true);
            Assert.True(particles.isPlaying);
            // StartTrail emits a single particle.
            particles.StartTrail();
            Assert.Equal(1, particles.particleCount);

            var quad = new GameObject("Quad");
            quad.SetActive(false);
            var renderer = quad.AddComponent<MeshRenderer>();
            renderer.material = new Material(Shader.Find("Standard"));
            int queue = renderer.material.renderQueue;
            // The +10 shift is applied after activation and one frame, and the modifier then
            // removes itself.
            Kit.Set(quad.AddComponent<RenderQueueModifier>(), "_modifier", 10);
            quad.SetActive(true);
            Engine.Step(.1f);
            Assert.Equal(queue + 10, renderer.material.renderQueue);
            Assert.Null(quad.GetComponent<RenderQueueModifier>());

            var hider = new GameObject("Hider").AddComponent<HideFlagUtil>();
            var child = Kit.Go("Child", hider);
            // With these arguments the child gets HideInHierarchy while the hider's own object
            // keeps None.
            hider.SetHideFlags(HideFlags.HideInHierarchy, true, false);
            Assert.Equal(HideFlags.HideInHierarchy, child.hideFlags);
            Assert.Equal(HideFlags.None, hider.gameObject.hideFlags);

            var buffer = new PrimitiveDoubleBuffer<int>(2);
            buffer[0] = 5;
            // Indexing reads the front side, so a write stays hidden until SwapBuffers.
            // GetWriteValue shows it before then.
            Assert.Equal(0, buffer[0]);
            Assert.Equal(5, buffer.GetWriteValue(0));
            buffer.SwapBuffers();
            Assert.Equal(5, buffer[0]);
        }
    }
}
