/*
 * Stand-in for the engine's camera (one orthographic camera, 720x1280 screen), box colliders and
 * ray casts along the view, audio sources that print what they play, particles and the handset.
 */
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 6.4f;
        /// <summary>
        /// Any camera on an active object is returned, while Unity returns the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        float unitsPerPixel => orthographicSize * 2 / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
            transform.position.x + (p.x - Screen.width / 2f) * unitsPerPixel,
            transform.position.y + (p.y - Screen.height / 2f) * unitsPerPixel,
            transform.position.z + p.z);

        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(
            (p.x - transform.position.x) / unitsPerPixel + Screen.width / 2f,
            (p.y - transform.position.y) / unitsPerPixel + Screen.height / 2f,
            p.z - transform.position.z);

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        // Left at zero, the size of the sprite on the same object is taken.
        public Vector3 size;

        internal bool Contains(Vector3 p)
        {
            Vector3 s = size;
            if (s.x == 0 && s.y == 0) s = GetComponent<tk2dBaseSprite>()?.size ?? Vector2.zero;
            Vector3 scale = transform.lossyScale, c = transform.position;
            return System.Math.Abs(p.x - c.x) * 2 <= System.Math.Abs(s.x * scale.x) && System.Math.Abs(p.y - c.y) * 2 <= System.Math.Abs(s.y * scale.y);
        }
    }

    public static class Physics
    {
        // The nearest enabled collider of an active object under the ray's point.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            // The ray's direction is ignored. Unlike Unity, a hit is any collider at or beyond the
            // origin's depth whose box covers the origin's x and y.
            BoxCollider best = Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<BoxCollider>())
                .Where(c => c.enabled && c.transform.position.z >= ray.origin.z && c.Contains(ray.origin))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
            hit = new RaycastHit { transform = best?.transform };
            return best != null;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        public void Play() => Report(clip, volume == 0);
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) => Report(c, false);

        static void Report(AudioClip c, bool muted)
        {
            if (c != null) Engine.Print("[audio] play " + c.name + (muted ? " (muted)" : ""));
        }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }
}
