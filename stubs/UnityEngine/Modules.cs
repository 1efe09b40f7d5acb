// Stand-in for the Unity engine (UnityEngine): time, input, settings, physics queries, rendering
// and animation, plain, with the state the scripts read kept where the host can read it too.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, fixedDeltaTime = 0.02f;
        public static int frameCount;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The maximum is excluded; an empty range gives the minimum.
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the life of the process and are lost when it
        /// ends, whereas Unity's PlayerPrefs writes them to persistent storage.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class QualitySettings
    {
        static int level = 2;

        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = index;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;

        /// <summary>
        /// fullscreen is ignored and the size changes at once; in Unity the switch happens only
        /// when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum KeyCode { R = 114 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        /// <summary>Set by the host: the touches of this frame, the tilt and the keys released.</summary>
        public static Touch[] touches = new Touch[0];
        public static Vector3 acceleration;
        public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Collider : Component
    {
        public bool isTrigger;
        bool enabledValue = true;

        public bool enabled { get => enabledValue; set => enabledValue = value; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 local = transform.InverseTransformPoint(point) - center, half = size / 2;
            Vector3 clamped = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
            return transform.TransformPoint(clamped + center);
        }

        // The part of the segment from a to b, both in world space, that lies in the box: the
        // fraction along it where it enters, or -1.
        internal float Enter(Vector3 a, Vector3 b)
        {
            Vector3 from = transform.InverseTransformPoint(a) - center, to = transform.InverseTransformPoint(b) - center;
            float enter = 0f, leave = 1f;
            float[] f = { from.x, from.y, from.z }, t = { to.x, to.y, to.z }, h = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                float d = t[i] - f[i];
                if (Math.Abs(d) < 1e-6f)
                {
                    if (Math.Abs(f[i]) > h[i]) { return -1f; }
                    continue;
                }
                float t1 = (-h[i] - f[i]) / d, t2 = (h[i] - f[i]) / d;
                enter = Math.Max(enter, Math.Min(t1, t2));
                leave = Math.Min(leave, Math.Max(t1, t2));
            }
            return enter <= leave ? enter : -1f;
        }
    }

    public class CharacterController : Collider
    {
    }

    public class ControllerColliderHit
    {
        /// <summary>Made by the host when the player's controller walks into a collider.</summary>
        public ControllerColliderHit(Collider collider) { this.collider = collider; }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public struct RaycastHit2D
    {
    }

    public static class Physics
    {
        // Each enabled box collider of an active object on a layer in the mask is tested.
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 end = origin + direction.normalized * maxDistance;
            return Object.FindObjectsOfType<BoxCollider>()
                .Any(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Enter(origin, end) >= 0f);
        }
    }

    /// <summary>
    /// Nothing here moves the body by its velocity or applies gravity, and ResetInertiaTensor does
    /// nothing, unlike Unity's Rigidbody, which the physics engine drives.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        public void ResetInertiaTensor() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
        public void SetColor(string name, Color color) => colors[name] = color;
    }

    public class Renderer : Component
    {
        bool enabledValue = true;

        public bool enabled { get => enabledValue; set => enabledValue = value; }
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Texture : Object
    {
    }

    public class RenderTexture : Texture
    {
        /// <summary>What was last drawn into it, and how many times it was drawn: the host reads these.</summary>
        public string content;
        public int writes;

        /// <summary>
        /// The width, height and depth arguments are ignored, unlike Unity's RenderTexture, which
        /// allocates a texture of that size.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public RenderTexture targetTexture;

        public void Render() => Engine.Render(this);
    }

    public class AudioListener : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Component
    {
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            (dest ?? Engine.screen).content = (source as RenderTexture)?.content;
            (dest ?? Engine.screen).writes++;
        }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>The labels drawn in this frame's OnGUI pass, for the host to read.</summary>
        public static readonly List<string> labels = new List<string>();

        /// <summary>
        /// Nothing is drawn and position and style are ignored; only the text is recorded, where
        /// Unity would render the label on screen.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }

    public static class Gizmos
    {
        /// <summary>The cubes drawn in the last gizmo pass, as world-space centres and sizes.</summary>
        public static readonly List<(Vector3 center, Vector3 size, Color color)> cubes = new List<(Vector3, Vector3, Color)>();

        public static Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
        public static Color color;

        public static void DrawCube(Vector3 center, Vector3 size) =>
            cubes.Add((matrix.MultiplyPoint(center), Vector3.Scale(matrix.scale, size), color));
    }

    public class Animator : Behaviour
    {
        /// <summary>Every trigger set, in order, and the bools: the host reads what was asked for.</summary>
        public readonly List<string> triggers = new List<string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class AnimationClip : Object
    {
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

        public AnimationClip clip;

        public void AddClip(AnimationClip clip, string newName)
        {
            clip.name = newName;
            clips[newName] = clip;
        }

        public AnimationClip GetClip(string name) => clips.TryGetValue(name, out AnimationClip c) ? c : null;
        /// <summary>
        /// Nothing is played: Play only reports whether a default clip is set, and Stop does
        /// nothing, unlike Unity's Animation component.
        /// </summary>
        public bool Play() => clip != null;
        public void Stop() { }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int buildIndex;

        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
