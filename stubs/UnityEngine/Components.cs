// Stand-in for Unity's scene components (camera, animation, audio, renderers, colliders, canvas):
// they hold the state the code sets and reads; nothing is drawn, played or simulated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public static Camera main { get { var all = FindObjectsOfType<Camera>(); foreach (var c in all) if (c.CompareTag("MainCamera")) return c; return all.Length > 0 ? all[0] : null; } }
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float depth { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; }
        public RenderTexture targetTexture { get; set; }
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public Vector3 WorldToScreenPoint(Vector3 p) { var l = transform.InverseTransformPoint(p); return new Vector3(l.x * 100f + Screen.width / 2f, l.y * 100f + Screen.height / 2f, l.z); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.TransformPoint(new Vector3((p.x - Screen.width / 2f) / 100f, (p.y - Screen.height / 2f) / 100f, p.z)); }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward); }
        public void Render() { }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime { get; internal set; }
        public float length { get { return 1f; } }
        public bool IsName(string name) { return stateName == name || (stateName != null && stateName.EndsWith("." + name)); }
        public int shortNameHash { get { return Animator.StringToHash(stateName ?? ""); } }
    }

    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips { get; set; } = new AnimationClip[0]; }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "";
        float stateTime;
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        /// <summary>The triggers set so far, in order (a trigger stays readable here).</summary>
        public readonly List<string> triggers = new List<string>();
        public static int StringToHash(string name) { return name.GetHashCode(); }
        T Get<T>(string name) { object v; return parameters.TryGetValue(name, out v) && v is T ? (T)v : default(T); }
        public void SetBool(string name, bool value) { parameters[name ?? ""] = value; }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return Get<int>(name); }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetTrigger(string name) { parameters[name] = true; triggers.Add(name); }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; stateTime = normalizedTime; }
        public void CrossFade(string stateName, float duration) { Play(stateName); }
        public void Rebind() { parameters.Clear(); state = ""; }
        public void Update(float deltaTime) { stateTime += deltaTime * speed; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { stateName = state, normalizedTime = stateTime }; }
        /// <summary>The state last asked for with Play.</summary>
        public string currentState { get { return state; } }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationState
    {
        public string name { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length { get; set; } = 1f;
        public float normalizedTime { get; set; }
        public WrapMode wrapMode { get; set; }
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
        public bool Play(string animation)
        {
            playing = animation;
            var c = this[animation].clip ?? clip;
            end = Time.unscaledTime + (c == null ? 1f : c.length);
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        public void Stop() { playing = null; }
        public bool IsPlaying(string name) { return isPlaying && playing == name; }
        public void AddClip(AnimationClip c, string name) { this[name].clip = c; }
        public AnimationClip GetClip(string name) { return this[name].clip; }
        public IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        /// <summary>A clip that does not loop ends after its length in real time, as it does in the engine.</summary>
        public bool isPlaying { get { return playing && (loop || Time.unscaledTime < end); } }
        bool playing;
        float end;
        /// <summary>Clips played with PlayOneShot, in order.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        public void Play() { playing = clip != null; time = 0; end = Time.unscaledTime + (clip == null ? 0 : clip.length); }
        public void Play(ulong delay) { Play(); }
        public void PlayOneShot(AudioClip c) { oneShots.Add(c); }
        public void PlayOneShot(AudioClip c, float volumeScale) { oneShots.Add(c); }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void UnPause() { playing = clip != null; }
    }
    public class AudioListener : Behaviour { public static float volume { get; set; } = 1f; }

    public class Renderer : Component
    {
        Material[] mats = { new Material((Shader)null) };
        public bool enabled { get; set; } = true;
        public Material material { get { return mats[0]; } set { mats[0] = value; } }
        public Material sharedMaterial { get { return mats[0]; } set { mats[0] = value; } }
        public Material[] materials { get { return mats; } set { mats = value; } }
        public Material[] sharedMaterials { get { return mats; } set { mats = value; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
        public bool isVisible { get { return true; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }
    public class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        public int positionCount { get { return points.Count; } set { while (points.Count < value) points.Add(Vector3.zero); if (points.Count > value) points.RemoveRange(value, points.Count - value); } }
        public int numPositions { get { return positionCount; } set { positionCount = value; } }
        public float startWidth { get; set; }
        public float endWidth { get; set; }
        public Color startColor { get; set; }
        public Color endColor { get; set; }
        public bool useWorldSpace { get; set; } = true;
        public void SetPosition(int index, Vector3 p) { points[index] = p; }
        public Vector3 GetPosition(int index) { return points[index]; }
        public void SetPositions(Vector3[] p) { points.Clear(); points.AddRange(p); }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }
    public class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Physics.Cast(this, ray, out hit, maxDistance); }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
    public class SphereCollider : Collider { public float radius { get; set; } = 0.5f; }
    public class MeshCollider : Collider { }
    public class CharacterController : Collider
    {
        public bool isGrounded { get { return true; } }
        /// <summary>The ground is flat and always under foot (isGrounded): a move never goes down through it.</summary>
        public CollisionFlags Move(Vector3 motion) { transform.position += new Vector3(motion.x, Mathf.Max(motion.y, 0), motion.z); return motion.y < 0 ? CollisionFlags.Below : CollisionFlags.None; }
        public bool SimpleMove(Vector3 speed) { transform.position += speed * Time.deltaTime; return true; }
    }
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public void AddForce(Vector3 force) { velocity += force; }
    }
    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public string sortingLayerName { get; set; }
    }
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
