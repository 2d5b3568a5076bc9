// Stand-in for the game engine (UnityEngine): assets and the components that show or play them.
// Nothing is drawn or heard; the components keep what they are given.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Assets and playback components hold their data and settings without drawing or playing
    /// anything; textures learn their size from PNG or JPEG headers and encode to blank PNGs.
    /// </summary>
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset(byte[] data)
        {
            this.data = data;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(data); }
        }

        public byte[] bytes
        {
            get { return data; }
        }
    }

    public class Font : Object
    {
    }

    public enum TextureFormat
    {
        ARGB32,
        RGB24
    }

    /// <summary>
    /// Knows its size; LoadImage reads it from PNG or JPEG bytes. There is no renderer, so the
    /// pixels read from the screen and the ones encoded are blank.
    /// </summary>
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
        {
        }

        public bool LoadImage(byte[] data)
        {
            if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = BigEndian(data, 16);
                height = BigEndian(data, 20);
                return true;
            }
            for (int i = 2; data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length;)
            {
                // JPEG: walk the segments to the start-of-frame marker, which holds the size.
                byte marker = data[i + 1];
                int length = (data[i + 2] << 8) | data[i + 3];
                if (marker >= 0xC0 && marker <= 0xC3)
                {
                    height = (data[i + 5] << 8) | data[i + 6];
                    width = (data[i + 7] << 8) | data[i + 8];
                    return true;
                }
                i += 2 + length;
            }
            return false;
        }

        static int BigEndian(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new MemoryStream();
            header.Write(ToBigEndian(width));
            header.Write(ToBigEndian(height));
            header.Write(new byte[] { 8, 6, 0, 0, 0 });
            WriteChunk(png, "IHDR", header.ToArray());
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * 4];
                for (int y = 0; y < height; y++)
                {
                    zlib.Write(row);
                }
            }
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            stream.Write(ToBigEndian(data.Length));
            stream.Write(typeBytes);
            stream.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Concat(typeBytes, data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            stream.Write(ToBigEndian((int)~crc));
        }

        static IEnumerable<byte> Concat(byte[] a, byte[] b)
        {
            foreach (byte x in a) yield return x;
            foreach (byte x in b) yield return x;
        }

        static byte[] ToBigEndian(int value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // The rect, pivot and pixelsPerUnit are ignored in this stub, unlike Unity, which
            // builds the sprite's area and pivot from them.
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Keeps the clip and the state it is asked for; nothing is heard.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying never goes back to false in this stub, whereas Unity clears it when a clip
            // that does not loop ends.
            isPlaying = clip != null;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
        }
    }

    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public string stringParameter { get; set; }
    }

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> addedEvents = new List<AnimationEvent>();

        public float length { get; set; }

        public AnimationEvent[] events
        {
            get { return addedEvents.ToArray(); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            addedEvents.Add(evt);
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    /// <summary>
    /// Nothing is animated.
    /// </summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();

        public static int StringToHash(string name)
        {
            // This hash is not Unity's, so its numbers match only other hashes made by this stub.
            int hash = 17;
            foreach (char c in name)
            {
                hash = hash * 31 + c;
            }
            return hash;
        }

        public void SetTrigger(string name)
        {
        }

        public void SetBool(string name, bool value)
        {
        }

        public void Play(int stateNameHash)
        {
        }

        public void Play(string stateName)
        {
        }
    }

    /// <summary>
    /// An orthographic camera showing one unit per pixel: the screen's centre is the camera's
    /// position.
    /// </summary>
    public class Camera : Behaviour
    {
        static readonly List<Camera> cameras = new List<Camera>();

        public Camera()
        {
            cameras.Add(this);
        }

        public static Camera main
        {
            // Any active and enabled camera counts here, and the first one in creation order wins,
            // unlike Unity, which takes the first enabled camera tagged MainCamera.
            get { return cameras.Find(c => c && c.isActiveAndEnabled); }
        }

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (Camera)base.CloneFor(owner);
            cameras.Add(copy);
            return copy;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
        }
    }

    public struct RaycastHit
    {
    }

    public struct RaycastHit2D
    {
    }

    public class GUIStyle
    {
    }

    /// <summary>
    /// Editor drawing aids; there is no editor here.
    /// </summary>
    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public enum HorizontalWrapMode
    {
        Wrap,
        Overflow
    }

    public class CanvasGroup : Component
    {
    }

    public class Canvas : Behaviour
    {
    }
}
