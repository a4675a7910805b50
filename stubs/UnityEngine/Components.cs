// Stand-in for Unity's scene components (camera, animation, audio, renderers, colliders, canvas):
// they hold the state the code sets and reads; nothing is drawn, played or simulated.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Camera : Behaviour
    {
        /// <summary>
        /// When no camera has the MainCamera tag, this falls back to the first camera found. Unity
        /// returns null in that case.
        /// </summary>
        public static Camera main { get { var all = FindObjectsOfType<Camera>(); foreach (var c in all) if (c.CompareTag("MainCamera")) return c; return all.Length > 0 ? all[0] : null; } }
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        /// <summary>
        /// This uses a fixed 100 pixels per unit in the camera's local frame and ignores
        /// perspective and fieldOfView. Unity projects through the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) { var l = transform.InverseTransformPoint(p); return new Vector3(l.x * 100f + Screen.width / 2f, l.y * 100f + Screen.height / 2f, l.z); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.TransformPoint(new Vector3((p.x - Screen.width / 2f) / 100f, (p.y - Screen.height / 2f) / 100f, p.z)); }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward); }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
        /// <summary>
        /// The length is always 1 here, and normalizedTime is elapsed seconds times speed. Unity
        /// gives the clip's length and the fraction of it played.
        /// </summary>
        public float length { get { return 1f; } }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        float stateTime;
        public float speed { get; set; } = 1f;
        T Get<T>(string name) { object v; return parameters.TryGetValue(name, out v) && v is T ? (T)v : default(T); }
        public void SetBool(string name, bool value) { parameters[name ?? ""] = value; }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void Update(float deltaTime) { stateTime += deltaTime * speed; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { normalizedTime = stateTime }; }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationState
    {
        public string name { get; set; }
        public float speed { get; set; } = 1f;
        public AnimationClip clip { get; set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        float end;
        /// <summary>A clip that does not loop ends after its length (1 s for a blank one), as the audio does.</summary>
        public bool isPlaying { get { return playing != null && (wrapMode == WrapMode.Loop || Time.unscaledTime < end); } }
        public string playing { get; private set; }
        public AnimationState this[string name] { get { AnimationState s; if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name }; return s; } }
        public bool Play() { return Play(clip == null ? "" : clip.name); }
        /// <summary>
        /// This returns true even for a name with no clip. Unity returns false.
        /// </summary>
        public bool Play(string animation)
        {
            playing = animation;
            var c = this[animation].clip ?? clip;
            end = Time.unscaledTime + (c == null ? 1f : c.length);
            return true;
        }
        public void AddClip(AnimationClip c, string name) { this[name].clip = c; }
        public IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float time { get; set; }
        /// <summary>A clip that does not loop ends after its length in real time, as it does in the engine.</summary>
        public bool isPlaying { get { return playing && (loop || Time.unscaledTime < end); } }
        bool playing;
        float end;
        public void Play() { playing = clip != null; time = 0; end = Time.unscaledTime + (clip == null ? 0 : clip.length); }
        public void Stop() { playing = false; }
        /// <summary>
        /// Pause acts the same as Stop here, and time never advances. Unity keeps the position for
        /// UnPause.
        /// </summary>
        public void Pause() { playing = false; }
    }

    public class Renderer : Component
    {
        Material[] mats = { new Material((Shader)null) };
        public bool enabled { get; set; } = true;
        /// <summary>
        /// material and sharedMaterial give the same object here. Unity's material makes a copy for
        /// each renderer.
        /// </summary>
        public Material material { get { return mats[0]; } set { mats[0] = value; } }
        public Material sharedMaterial { get { return mats[0]; } set { mats[0] = value; } }
        public Material[] materials { get { return mats; } set { mats = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        public int positionCount { get { return points.Count; } set { while (points.Count < value) points.Add(Vector3.zero); if (points.Count > value) points.RemoveRange(value, points.Count - value); } }
        public void SetPosition(int index, Vector3 p) { points[index] = p; }
        public Vector3 GetPosition(int index) { return points[index]; }
    }
    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
    public class CharacterController : Collider
    {
        /// <summary>The ground is flat and always under foot (isGrounded): a move never goes down through it.</summary>
        public CollisionFlags Move(Vector3 motion) { transform.position += new Vector3(motion.x, Mathf.Max(motion.y, 0), motion.z); return motion.y < 0 ? CollisionFlags.Below : CollisionFlags.None; }
    }
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
    }
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
    }
}
