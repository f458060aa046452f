// Stand-in for Unity's audio, animation, particle and gizmo types: they keep state; nothing is heard or drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Audio, animation and particle types here only record state: a clip has a length but no
    /// samples, AudioSource and Animation report isPlaying until clip length divided by pitch or
    /// speed has passed on the unscaled or scaled clock, and particles are stored but never move or
    /// age, unlike Unity, where all of these are simulated.
    /// </summary>
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// Channels and stream are ignored here and no sample data is kept.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip _clip;
        [SerializeField] float _volume = 1f;
        [SerializeField] float _pitch = 1f;
        [SerializeField] bool _loop;
        bool _playing;
        float _endTime;

        public AudioClip clip { get => _clip; set => _clip = value; }
        public float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }
        public float pitch { get => _pitch; set => _pitch = value; }
        public bool loop { get => _loop; set => _loop = value; }
        public bool isPlaying => _playing && (_loop || Time.unscaledTime < _endTime);

        float Length(AudioClip c) => c == null ? 0f : c.length / Math.Max(Math.Abs(_pitch), 0.01f);

        public void Play()
        {
            if (_clip == null) return;
            _playing = true;
            _endTime = Time.unscaledTime + Length(_clip);
            Log(_clip, 1f);
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            _endTime = Math.Max(isPlaying ? _endTime : 0f, Time.unscaledTime + Length(clip));
            _playing = true;
            Log(clip, volumeScale);
        }

        // Nothing is heard: each clip started is logged with the volume it would play at.
        void Log(AudioClip c, float scale) =>
            Debug.Log($"[Audio] {c.name} volume {(_volume * scale * AudioListener.volume).ToString("0.##", CultureInfo.InvariantCulture)}");

        public void Stop() => _playing = false;
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public sealed class Animator : Behaviour
    {
        /// <summary>
        /// Parameters are only stored: no state machine runs, and a trigger stays true, where
        /// Unity's controller consumes it.
        /// </summary>
        readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public void SetTrigger(string name) => _parameters[name] = true;
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out object v) && v is bool b && b;
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public sealed class AnimationState
    {
        internal AnimationClip _clip;

        public string name { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length => _clip.length;
        public AnimationClip clip => _clip;
    }

    public sealed class Animation : Behaviour
    {
        [SerializeField] AnimationClip _clip;
        [SerializeField] List<AnimationClip> _clips = new List<AnimationClip>();
        readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        float _endTime;

        public AnimationClip clip { get => _clip; set => _clip = value; }
        public bool isPlaying => Time.time < _endTime;
        public string playing { get; private set; }

        public AnimationState this[string name]
        {
            get
            {
                if (_states.TryGetValue(name, out AnimationState s)) return s;
                AnimationClip c = _clips.FirstOrDefault(x => x != null && x.name == name);
                return c == null ? null : _states[name] = new AnimationState { name = name, _clip = c };
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            clip.name = newName;
            _clips.Add(clip);
            if (_clip == null) _clip = clip;
        }

        public bool Play() => _clip != null && Play(_clip.name);

        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            playing = animation;
            _endTime = Time.time + s.length / Math.Max(Math.Abs(s.speed), 0.01f);
            return true;
        }

        public void Stop() => _endTime = 0f;
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    // Evaluates linearly between keys, holding the end values outside them.
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] List<Keyframe> _keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys) { _keys = keys.OrderBy(k => k.time).ToList(); }

        public Keyframe[] keys { get => _keys.ToArray(); set => _keys = value.OrderBy(k => k.time).ToList(); }
        public int length => _keys.Count;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

        /// <summary>
        /// Unity's curves interpolate with key tangents, so between keys the values here can differ
        /// from Unity's wherever its tangents are not linear.
        /// </summary>
        public float Evaluate(float time)
        {
            if (_keys.Count == 0) return 0f;
            if (time <= _keys[0].time) return _keys[0].value;
            for (int i = 1; i < _keys.Count; i++)
            {
                if (time <= _keys[i].time)
                {
                    Keyframe a = _keys[i - 1], b = _keys[i];
                    return Mathf.LerpUnclamped(a.value, b.value, (time - a.time) / (b.time - a.time));
                }
            }
            return _keys[_keys.Count - 1].value;
        }
    }

    public sealed class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public float remainingLifetime { get; set; }
            public float startLifetime { get; set; }
        }

        public struct MinMaxCurve
        {
            public float constant { get; set; }

            public MinMaxCurve(float constant) : this() { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MainModule
        {
            readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) { _ps = ps; }

            public float duration { get => _ps._duration; set => _ps._duration = value; }
            public bool loop { get => _ps._loop; set => _ps._loop = value; }
            public MinMaxCurve startLifetime { get => _ps._startLifetime; set => _ps._startLifetime = value; }
        }

        public struct TrailModule
        {
            readonly ParticleSystem _ps;
            internal TrailModule(ParticleSystem ps) { _ps = ps; }

            public bool enabled { get => _ps._trails; set => _ps._trails = value; }
            public MinMaxCurve lifetime { get => _ps._trailLifetime; set => _ps._trailLifetime = value; }
        }

        [SerializeField] float _duration = 5f;
        [SerializeField] bool _loop = true;
        [SerializeField] MinMaxCurve _startLifetime = 5f;
        [SerializeField] bool _trails;
        [SerializeField] MinMaxCurve _trailLifetime = 1f;
        Particle[] _particles = new Particle[0];
        bool _playing;

        public MainModule main => new MainModule(this);
        public TrailModule trails => new TrailModule(this);
        public bool isPlaying => _playing;
        public int particleCount => _particles.Length;

        IEnumerable<ParticleSystem> WithChildren(bool children) =>
            children ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public void Play() => Play(true);
        public void Play(bool withChildren) { foreach (ParticleSystem p in WithChildren(withChildren)) p._playing = true; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { foreach (ParticleSystem p in WithChildren(withChildren)) p._playing = false; }
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { foreach (ParticleSystem p in WithChildren(withChildren)) p._particles = new Particle[0]; }

        /// <summary>
        /// All emitted particles sit at the transform's position and keep their full lifetime,
        /// since nothing simulates them; Unity places them by the shape module and ages them each
        /// frame.
        /// </summary>
        public void Emit(int count)
        {
            var p = new Particle { position = transform.position, startLifetime = _startLifetime.constant, remainingLifetime = _startLifetime.constant };
            _particles = _particles.Concat(Enumerable.Repeat(p, Math.Max(0, count))).ToArray();
        }

        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, _particles.Length);
            Array.Copy(_particles, particles, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size) => _particles = particles.Take(size).Where(p => p.remainingLifetime > 0f).ToArray();
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
