// Stand-in for Unity (UnityEngine): the parts that the game's scripts put on their objects. Nothing
// is drawn or heard here: a camera maps points, colliders answer a point test, sounds print a line.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera that sees 5 world units above and below its position.
    /// </summary>
    public class Camera : Behaviour
    {
        private const float halfHeight = 5f;

        /// <summary>
        /// The loaded scene's camera.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();

        private static float unitsPerPixel => 2 * halfHeight / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(transform.position.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                transform.position.y + (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3((position.x - transform.position.x) / unitsPerPixel + Screen.width / 2f,
                (position.y - transform.position.y) / unitsPerPixel + Screen.height / 2f, position.z);
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;

        /// <summary>
        /// Every sprite here is drawn as a square of one world unit.
        /// </summary>
        public Bounds bounds => new Bounds { size = new Vector3(1, 1) };
    }

    /// <summary>
    /// Plays no animation; it remembers the state or trigger it was last given.
    /// </summary>
    public class Animator : Behaviour
    {
        public string state { get; private set; }

        public void Play(string stateName)
        {
            state = stateName;
        }

        public void SetTrigger(string name)
        {
            state = name;
        }
    }

    /// <summary>
    /// Prints a line when a clip starts and counts as playing until the clip's length has passed.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private float end;

        public bool isPlaying => Time.time < end;

        public void Play()
        {
            end = Time.time + clip.length;
            Console.WriteLine("(sound: " + clip.name + ")");
        }

        public void Stop()
        {
            end = 0;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; }

        /// <summary>
        /// Reads the length from a canonical WAV header: channels at byte 22, sample rate at 24,
        /// bits per sample at 34 and the data size at 40.
        /// </summary>
        internal AudioClip(string name, byte[] wav)
        {
            this.name = name;
            var bytesPerSecond = BitConverter.ToInt32(wav, 24) * BitConverter.ToInt16(wav, 22) * BitConverter.ToInt16(wav, 34) / 8;
            length = BitConverter.ToInt32(wav, 40) / (float)bytesPerSecond;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Loads a clip from the Resources folder beside the program, or null when there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
            return File.Exists(file) ? new AudioClip(Path.GetFileName(path), File.ReadAllBytes(file)) as T : null;
        }

        /// <summary>
        /// Loaded clips are not cached here, so there is nothing to free.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }
    }

    public enum TextureFormat
    {
        RGBA32
    }

    public class Texture2D : Object
    {
        private readonly Color[] pixels;

        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// RGBA32 keeps each channel in a byte, so values are clamped to 0..1.
        /// </summary>
        public void SetPixel(int x, int y, Color color)
        {
            pixels[y * width + x] = new Color(Clamp(color.r), Clamp(color.g), Clamp(color.b), Clamp(color.a));
        }

        public Color GetPixel(int x, int y)
        {
            return pixels[y * width + x];
        }

        /// <summary>
        /// There is no graphics device to upload the pixels to.
        /// </summary>
        public void Apply()
        {
        }

        private static float Clamp(float value)
        {
            return Math.Max(0, Math.Min(1, value));
        }
    }

    public class Material : Object
    {
        public Texture2D mainTexture;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Only the point test that a zero direction asks for: the first active box collider
        /// under the point.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D
            {
                collider = Object.FindObjectsOfType<BoxCollider2D>().FirstOrDefault(c => c.enabled
                    && Math.Abs(origin.x - c.transform.position.x) <= c.size.x / 2
                    && Math.Abs(origin.y - c.transform.position.y) <= c.size.y / 2)
            };
        }
    }
}
