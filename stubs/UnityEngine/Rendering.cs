// Stand-ins for Unity's camera, renderers, sprites, audio and canvas group: plain data with the
// maths this game reads, nothing drawn or heard. Not Unity's code.
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            // Enabled state is not checked, unlike Unity, which returns only an enabled camera.
            get { return (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).CompareTag("MainCamera")); }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// Assumes an orthographic camera with no rotation, unlike Unity's projection.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 viewport)
        {
            Vector3 p = transform.position;
            return new Vector3(
                p.x + (viewport.x - 0.5f) * 2 * orthographicSize * aspect,
                p.y + (viewport.y - 0.5f) * 2 * orthographicSize,
                p.z + viewport.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 viewport)
        {
            return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            return ViewportToWorldPoint(new Vector3(screen.x / Screen.width, screen.y / Screen.height, screen.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 p = transform.position;
            return new Vector3(
                ((world.x - p.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((world.y - p.y) / (2 * orthographicSize) + 0.5f) * Screen.height,
                world.z - p.z);
        }
    }

    /// <summary>A blank placeholder texture.</summary>
    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    /// <summary>A blank placeholder: only its size in world units is known.</summary>
    public sealed class Sprite : Object
    {
        public Bounds bounds;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // Texture and pivot are ignored and the bounds are centred on zero, unlike Unity,
            // where the pivot shifts them.
            return new Sprite { bounds = new Bounds(Vector3.zero, rect.size / pixelsPerUnit) };
        }
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 size = sprite == null ? Vector3.zero : sprite.bounds.size;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), 0));
            }
        }
    }

    public sealed class TrailRenderer : Renderer { }

    public sealed class AudioClip : Object
    {
        public int samples;
        public int frequency;

        public float length { get { return (float)samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    /// <summary>Plays nothing: Play sets isPlaying until Stop; Pause holds it.</summary>
    public sealed class AudioSource : Behaviour
    {
        bool _paused;

        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true past the clip's end, unlike Unity, where it turns false when
        /// playback finishes.
        /// </summary>
        public void Play()
        {
            Debug.Log("Audio: " + (clip == null ? "no clip" : clip.name));
            isPlaying = true;
            _paused = false;
        }

        public void Stop()
        {
            isPlaying = false;
            _paused = false;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            isPlaying = false;
            _paused = true;
        }

        public void UnPause()
        {
            if (!_paused) return;
            isPlaying = true;
            _paused = false;
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}
