// Stand-in for Unity's rendering, physics, animation and audio modules: plain, with no renderer, no
// real physics and no sound. Camera.Render fills its target with one colour; colliders are boxes
// around their objects; an Animator keeps its parameters and a state; audio is silent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float aspect = 16f / 9f;
        public float fieldOfView = 60f;
        public RenderTexture targetTexture;
        public Color backgroundColor = Color.grey;

        public int pixelWidth
        {
            // Without a target texture the size is fixed at 1920 by 1080, where Unity uses the
            // screen's size.
            get { return targetTexture != null ? targetTexture.width : 1920; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : 1080; }
        }

        /// <summary>
        /// Fills the target texture with the background colour.
        /// </summary>
        public void Render()
        {
            if (targetTexture != null)
            {
                targetTexture.Fill(backgroundColor);
            }
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }

        /// <summary>
        /// RGBA, 8 bits a channel, rows from the top.
        /// </summary>
        internal byte[] m_pixels;

        internal void Fill(Color c)
        {
            byte[] rgba = { (byte)(c.r * 255), (byte)(c.g * 255), (byte)(c.b * 255), (byte)(c.a * 255) };
            for (int i = 0; i < m_pixels.Length; i++)
            {
                m_pixels[i] = rgba[i % 4];
            }
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            m_pixels = new byte[width * height * 4];
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_pixels = new byte[width * height * 4];
        }

        /// <summary>
        /// Copies a block of the active render texture to (destX, destY).
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // Unity reads from the screen when no render texture is active; this stub reads only
            // RenderTexture.active.
            RenderTexture rt = RenderTexture.active;
            for (int y = 0; y < (int)source.height && y + destY < height && y + (int)source.y < rt.height; y++)
            {
                int count = Math.Min(Math.Min((int)source.width, width - destX), rt.width - (int)source.x) * 4;
                Array.Copy(rt.m_pixels, ((y + (int)source.y) * rt.width + (int)source.x) * 4, m_pixels, ((y + destY) * width + destX) * 4, count);
            }
        }

        /// <summary>
        /// The body is empty here, because all pixels live in m_pixels, which ReadPixels writes and
        /// the encoders read; Unity uploads the changes to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            using var stream = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(m_pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        public byte[] EncodeToJPG(int quality = 75)
        {
            using var stream = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WriteJpg(m_pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, quality);
            return stream.ToArray();
        }

        /// <summary>
        /// Replaces size and pixels with a decoded PNG or JPG.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            var image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            width = image.Width;
            height = image.Height;
            m_pixels = image.Data;
            return true;
        }
    }

    /// <summary>
    /// A blank placeholder for the art, with a name.
    /// </summary>
    public class Sprite : Object
    {
        public static Sprite Create(string name)
        {
            return new Sprite { name = name };
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;

        public bool isVisible
        {
            // Only enabled and active are checked here; Unity's isVisible also needs some camera
            // to see the renderer.
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    /// <summary>
    /// A box of the given size around its object's position.
    /// </summary>
    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
        public bool isTrigger;
        public bool enabled = true;

        internal bool Live
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }

        internal bool Overlaps(Collider other)
        {
            // Rotation and scale are ignored, so the boxes stay axis-aligned at their set size,
            // unlike a Unity box collider, which turns and scales with its transform.
            Vector3 d = transform.position - other.transform.position;
            return MathF.Abs(d.x) * 2 < size.x + other.size.x && MathF.Abs(d.y) * 2 < size.y + other.size.y
                && MathF.Abs(d.z) * 2 < size.z + other.size.z;
        }

        /// <summary>
        /// The distance at which the ray enters the box, or infinity.
        /// </summary>
        internal float Enter(Ray ray)
        {
            Vector3 c = transform.position;
            float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] h = { size.x / 2, size.y / 2, size.z / 2 };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (MathF.Abs(d[i]) < 1e-9f)
                {
                    if (MathF.Abs(o[i]) > h[i])
                    {
                        return float.PositiveInfinity;
                    }
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            return near <= far && near > 0 ? near : float.PositiveInfinity;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// The nearest box the ray enters.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider c in Engine.Objects.SelectMany(g => g.m_components).OfType<Collider>().Where(c => c.Live))
            {
                float t = c.Enter(ray);
                if (t < hit.distance)
                {
                    hit = new RaycastHit { collider = c, distance = t };
                }
            }
            return hit.collider != null;
        }

        /// <summary>
        /// Calls OnTriggerEnter(other) on a trigger's behaviours when it begins to overlap another collider.
        /// </summary>
        internal static void UpdateTriggers()
        {
            var colliders = Engine.Objects.SelectMany(g => g.m_components).OfType<Collider>().Where(c => c.Live).ToList();
            var touching = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider other in colliders.Where(o => o.gameObject != trigger.gameObject && o.Overlaps(trigger)))
                {
                    touching.Add((trigger, other));
                    if (!s_touching.Contains((trigger, other)))
                    {
                        // Only the trigger's enabled behaviours get the message here. Unity also
                        // messages the other collider's object and disabled behaviours, and sends
                        // OnTriggerStay and OnTriggerExit, which are not sent here.
                        foreach (MonoBehaviour b in trigger.gameObject.m_components.OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToList())
                        {
                            Engine.Send(b, "OnTriggerEnter", other);
                        }
                    }
                }
            }
            s_touching = touching;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;

        /// <summary>
        /// Grows by one each second in the state.
        /// </summary>
        public float normalizedTime { get; internal set; }

        public bool IsName(string name)
        {
            return m_name == name;
        }
    }

    /// <summary>
    /// Keeps its triggers, bools and current state. States maps a parameter ("Exit", or
    /// "Show=false" for a bool) to the state it enters.
    /// </summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, string> States = new Dictionary<string, string>();
        private readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        private readonly HashSet<string> m_triggers = new HashSet<string>();
        private float m_stateStart;

        public string CurrentState { get; private set; } = "Idle";

        public void SetTrigger(string name)
        {
            if (!Enter(name))
            {
                m_triggers.Add(name);
            }
        }

        public void SetBool(string name, bool value)
        {
            m_bools[name] = value;
            Enter(name + "=" + (value ? "true" : "false"));
        }

        public void Play(string stateName)
        {
            // The state changes at once, where Unity applies Play at the Animator's next update.
            CurrentState = stateName;
            m_stateStart = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // layerIndex is ignored, and normalizedTime counts seconds in the state rather than
            // the fraction of the clip length that Unity gives.
            return new AnimatorStateInfo { m_name = CurrentState, normalizedTime = Time.time - m_stateStart };
        }

        private bool Enter(string parameter)
        {
            if (States.TryGetValue(parameter, out string state))
            {
                Play(state);
                return true;
            }
            return false;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        private bool m_paused;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Pause, where Unity clears it when a non-looping clip
            // ends.
            isPlaying = true;
            m_paused = false;
        }

        public void Pause()
        {
            m_paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = isPlaying || m_paused;
            m_paused = false;
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        private bool m_emitting = true;

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        /// <summary>
        /// Writes through to its particle system, as in Unity.
        /// </summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem m_system;

            internal EmissionModule(ParticleSystem system)
            {
                m_system = system;
            }

            public bool enabled
            {
                get { return m_system.m_emitting; }
                set { m_system.m_emitting = value; }
            }
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// Keeps the values set on it.
    /// </summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            // Any name is accepted and true is returned, unlike Unity, which returns false for a
            // parameter the mixer does not expose.
            m_values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return m_values.TryGetValue(name, out value);
        }
    }
}
