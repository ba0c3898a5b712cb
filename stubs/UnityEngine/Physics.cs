/*
 * Stands in for the Unity engine's physics (velocity, axis-aligned boxes, rays; no solver or
 * gravity), a camera looking straight down, and sound, animation, materials and UI that keep
 * what is set on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float maxAngularVelocity = 7f;

        // with a mass of 1, as the scene's bodies have
        public void AddForce(Vector3 force, ForceMode mode) { velocity += mode <= ForceMode.Acceleration ? force * Time.deltaTime : force; }
    }

    public class Collider : Component { public bool isTrigger; }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        // where the ray enters the box, or -1 where it misses or starts inside
        internal float Enter(Ray ray)
        {
            float fNear = 0, fFar = float.MaxValue;
            Vector3 center = transform.position;
            for (int i = 0; i < 3; ++i)
            {
                // a ray along a face divides by 0 into infinities
                float o = Axis(ray.origin, i) - Axis(center, i), d = Axis(ray.direction, i), h = Axis(size, i) / 2;
                float t1 = (-h - o) / d, t2 = (h - o) / d;
                fNear = Math.Max(fNear, Math.Min(t1, t2));
                fFar = Math.Min(fFar, Math.Max(t1, t2));
            }
            return fNear > 0 && fNear <= fFar ? fNear : -1;
        }

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 d = transform.position - other.transform.position, h = (size + other.size) / 2;
            return Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y && Math.Abs(d.z) < h.z;
        }

        static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
    }

    public class Collision
    {
        public GameObject gameObject { get; private set; }

        public Collision(GameObject other) { gameObject = other; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit { public Vector3 point; public Collider collider; }

    public static class Physics
    {
        // the nearest box of an active scene object along the ray
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float fBest = float.MaxValue;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                float t = box.Enter(ray);
                if (t >= 0 && t < fBest)
                {
                    fBest = t;
                    hitInfo.point = ray.origin + ray.direction * t;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float depth;

        // the first active camera tagged MainCamera
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }

        // a plain orthographic view looking straight down: a screen point is taken in world units from the camera's centre, x across and y up the screen (world z)
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position + new Vector3(position.x, 0, position.y), Vector3.down); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        // from Play on: blank clips have no length
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, float> m_Parameters = new Dictionary<string, float>();

        public void SetTrigger(string name) { m_Parameters[name] = 1; }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
    }

    public class Material : Object { public Color color = Color.white; }

    public class MeshRenderer : Component { public Material material; }

    public class CanvasGroup : Behaviour { public float alpha = 1f; public bool blocksRaycasts = true; }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { public Color color = Color.white; }

    public class Image : Graphic { }

    public class Text : Graphic { public string text; }
}
