// Stand-in for the Unity engine's rendering, audio, camera and device classes (UnityEngine.Renderer, SpriteRenderer,
// LineRenderer, SortingLayer, ParticleSystem, AudioSource, AudioListener, Camera, Skybox, Canvas, CanvasGroup,
// RectTransform, AndroidJavaClass, AndroidJavaObject): plain holders of what the game sets; nothing is drawn or played.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public int sortingOrder;
        public Material material = new Material();

        public Material[] materials
        {
            get { return new[] { material }; }
        }

        /// <summary>The size drawn before the transform's scale: a unit quad.</summary>
        internal virtual Vector2 LocalSize
        {
            get { return Vector2.one; }
        }

        /// <summary>The world box: the drawn size scaled by the transform, around its position.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector2 size = LocalSize;
                return new Bounds(transform.position, new Vector3(System.Math.Abs(size.x * scale.x), System.Math.Abs(size.y * scale.y), 0f));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Vector2 size;
        public Color color = Color.white;

        internal override Vector2 LocalSize
        {
            get { return sprite != null ? (Vector2)sprite.bounds.size : Vector2.zero; }
        }
    }

    public class LineRenderer : Renderer
    {
        private readonly List<Vector3> positions = new List<Vector3>();
        public float startWidth = 1f;
        public float endWidth = 1f;

        public void SetPosition(int index, Vector3 position)
        {
            while (positions.Count <= index) positions.Add(Vector3.zero);
            positions[index] = position;
        }
    }

    public static class SortingLayer
    {
        private static readonly List<string> names = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            if (!names.Contains(name)) names.Add(name);
            return names.IndexOf(name);
        }
    }

    public class ParticleSystem : Component
    {
        public MainModule main { get; } = new MainModule();

        public sealed class MainModule
        {
            public MinMaxCurve startRotation;
            public bool startRotation3D;
            public MinMaxCurve startRotationY;
            public MinMaxCurve startSizeX;
            public MinMaxCurve startLifetime;
            public bool loop = true;
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        public AudioClip clip;
        public bool loop;

        /// <summary>A blank clip lasts no time: only a looping one stays playing.</summary>
        public bool isPlaying
        {
            get { return playing && loop && clip != null; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>Orthographic: the camera's centre is the screen's centre, orthographicSize half its height.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float unit = Screen.height / (2f * orthographicSize);
            return new Vector3(Screen.width / 2f + d.x * unit, Screen.height / 2f + d.y * unit, d.z);
        }
    }

    public class Skybox : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
        public string sortingLayerName = "Default";
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    /// <summary>A device stand-in: calls are logged.</summary>
    public class AndroidJavaObject
    {
        private readonly string name;

        internal AndroidJavaObject(string name)
        {
            this.name = name;
        }

        public T GetStatic<T>(string fieldName)
        {
            // Only a field asked for as AndroidJavaObject gives something, a new object named
            // after the dotted path, and every other type gives default, where Unity reads the
            // Java static field through JNI.
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name + "." + fieldName) : default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            // Nothing runs on a device: the call is only written to the log, where Unity invokes
            // the Java method.
            Debug.Log("Android: " + name + "." + methodName + "(" + string.Join(", ", args.Select(a => a?.ToString())) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
