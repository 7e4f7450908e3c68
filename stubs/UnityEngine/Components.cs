// Stand-in for the game engine's built-in components: camera, sound, animation, 2D physics and
// sprites, since the engine can't be had here. They hold the state the scripts read and write;
// nothing is drawn, heard or simulated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The first active camera on an object tagged MainCamera.</summary>
        public static Camera main => Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        private float _played, _since;

        /// <summary>Seconds played on the unscaled clock; Pause keeps it, Stop zeroes it.</summary>
        public float time => isPlaying ? _played + Time.unscaledTime - _since : _played;

        public void Play()
        {
            if (isPlaying) return;
            isPlaying = true;
            _since = Time.unscaledTime;
        }

        public void Pause()
        {
            _played = time;
            isPlaying = false;
        }

        public void UnPause() => Play();

        public void Stop()
        {
            isPlaying = false;
            _played = 0;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _parameters = new Dictionary<string, bool>();
        public float speed = 1;
        public void SetTrigger(string name) => _parameters[name] = true;
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out var v) && v;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public bool simulated = true;
    }

    public class Collider2D : Component { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;
    }

    /// <summary>A contact, made by the host from the other GameObject.</summary>
    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public Collision2D(GameObject other) { gameObject = other; }
    }

    public static class Physics2D
    {
        /// <summary>The first active box on a layer in the mask that the circle touches, else null.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (var o in Engine.objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0))
            foreach (var box in o.components.OfType<BoxCollider2D>())
            {
                Vector2 center = box.transform.position + box.offset;
                float dx = System.Math.Max(System.Math.Abs(point.x - center.x) - box.size.x / 2, 0);
                float dy = System.Math.Max(System.Math.Abs(point.y - center.y) - box.size.y / 2, 0);
                if (dx * dx + dy * dy <= radius * radius) return box;
            }
            return null;
        }
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Material material = new Material();
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }
}
