// Stand-in for the Unity engine: animator, audio, renderers, materials, sprites and cameras.
// The animator keeps its parameters; a state bound to a trigger calls its behaviour's OnStateExit
// that long after the trigger while the animator is enabled; with applyRootMotion on, the bound motion
// moves its object along its facing. AudioSource.Play prints the speaker's line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> Names = new Dictionary<int, string>();
        public bool applyRootMotion;
        private Func<Animator, float> _motion;
        private Dictionary<int, (float length, StateMachineBehaviour behaviour)> _states = new Dictionary<int, (float, StateMachineBehaviour)>();
        [NonSerialized] private readonly Dictionary<int, object> _params = new Dictionary<int, object>();
        [NonSerialized] private readonly List<(StateMachineBehaviour behaviour, float left)> _playing = new List<(StateMachineBehaviour, float)>();

        public static int StringToHash(string name)
        {
            // Uses string.GetHashCode, so ids differ from Unity's, which are stable; on .NET Core
            // they also change between runs.
            int hash = name.GetHashCode();
            Names[hash] = name;
            return hash;
        }

        public void BindState(string trigger, float length, StateMachineBehaviour behaviour)
        {
            _states = new Dictionary<int, (float, StateMachineBehaviour)>(_states) { [StringToHash(trigger)] = (length, behaviour) };
        }

        // The root motion of the controller's clips: the pace, in metres a second along the object's
        // facing, that the current parameters give.
        public void BindMotion(Func<Animator, float> pace) { _motion = pace; }

        public void SetBool(int id, bool value) { _params[id] = value; }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public bool GetBool(string name) { return _params.TryGetValue(StringToHash(name), out var v) && v is bool b && b; }
        public void SetInteger(int id, int value) { _params[id] = value; }
        public int GetInteger(string name) { return _params.TryGetValue(StringToHash(name), out var v) && v is int i ? i : 0; }
        public void SetFloat(int id, float value) { _params[id] = value; }
        /// <summary>
        /// Sets the value at once and ignores dampTime and deltaTime; Unity moves it toward the
        /// value over the damp time.
        /// </summary>
        public void SetFloat(int id, float value, float dampTime, float deltaTime) { _params[id] = value; }
        public float GetFloat(string name) { return _params.TryGetValue(StringToHash(name), out var v) && v is float f ? f : 0f; }
        public void ResetTrigger(int id) { _params[id] = false; }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

        public void SetTrigger(int id)
        {
            _params[id] = true;
            if (!_states.TryGetValue(id, out var state)) return;
            _playing.RemoveAll(p => p.behaviour == state.behaviour);
            _playing.Add((state.behaviour, state.length));
        }

        private void Update()
        {
            if (applyRootMotion && _motion != null) transform.position += transform.forward * (_motion(this) * Time.deltaTime);
            for (int i = 0; i < _playing.Count; i++)
            {
                var (behaviour, left) = _playing[i];
                _playing[i] = (behaviour, left - Time.deltaTime);
            }
            foreach (var done in _playing.Where(p => p.left <= 0f).ToList())
            {
                _playing.Remove(done);
                done.behaviour.OnStateExit(this, new AnimatorStateInfo(), 0);
            }
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// A settable field that defaults to one second; in Unity the length is read-only and comes
        /// from the clip's audio data.
        /// </summary>
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [NonSerialized] private bool _playing, _paused;
        [NonSerialized] private float _left;

        public bool isPlaying { get { return _playing && !_paused; } }

        public void Play()
        {
            _playing = true;
            _paused = false;
            _left = clip ? clip.length : 0f;
            Host.Print("Speaker: " + (clip ? clip.name : name) + " at volume " + volume.ToString("0.00"));
        }

        public void Stop() { _playing = _paused = false; }

        public void Pause() { _paused = _playing; }

        public void UnPause() { _paused = false; }

        private void Update()
        {
            if (!_playing || _paused || loop) return;
            _left -= Host.FrameTime;
            if (_left <= 0f) _playing = false;
        }
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;

        public Material() { }

        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        private Material[] _materials = { new Material() };

        /// <summary>
        /// Returns the stored material itself; Unity's getter first replaces a shared material with
        /// a copy for this renderer.
        /// </summary>
        public Material material { get { return _materials[0]; } set { _materials[0] = value; } }
        public Material[] materials { get { return (Material[])_materials.Clone(); } set { _materials = (Material[])value.Clone(); } }
    }

    public class MeshRenderer : Renderer
    {
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Built from the object's position and the size field; Unity computes the bounds from the
        /// mesh and its transform.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, size); } }
    }

    public class LineRenderer : Renderer
    {
        private readonly Vector3[] _positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Host.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }
    }
}
