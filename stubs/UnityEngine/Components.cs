// Stand-in for Unity's engine (own code, not Unity's): the built-in components the game's scripts
// use. Nothing is drawn or heard: art and sound are names, and a component keeps the state code gives it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class Canvas : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioClip lastOneShot;
        float level = 1, playsUntil = float.NegativeInfinity;

        public float volume { get => level; set => level = Mathf.Clamp01(value); }
        public bool isPlaying => Time.time < playsUntil;
        public void Play() => playsUntil = Time.time + (clip ? clip.length : 0);
        public void Stop() => playsUntil = float.NegativeInfinity;

        public void PlayOneShot(AudioClip once, float volumeScale)
        {
            lastOneShot = once;
            playsUntil = Time.time + once.length;
        }
    }

    /// <summary>No simulation: the body keeps the velocity code gives it and does not move.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1, angularDrag, angularVelocity;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // ForceMode2D.Force changes nothing in this stub, unlike Unity, which applies the
            // force over the physics step; no velocity ever moves the body here.
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
        }
    }

    public enum ForceMode2D { Force, Impulse }

    /// <summary>A box of its size around its object's position.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = Vector2.one;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>The nearest active collider on a layer in the mask that the ray's segment crosses.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            float best = float.MaxValue;
            var d = direction / direction.magnitude;
            foreach (var g in Engine.objects)
            {
                var box = g.GetComponent<Collider2D>();
                if (box == null || !g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
                Vector2 p = g.transform.position;
                float near = 0, far = distance;
                if (Slab(origin.x, d.x, p.x, box.size.x / 2, ref near, ref far) && Slab(origin.y, d.y, p.y, box.size.y / 2, ref near, ref far) && near < best)
                {
                    best = near;
                    hit.collider = box;
                }
            }
            return hit;
        }

        static bool Slab(float from, float step, float centre, float half, ref float near, ref float far)
        {
            if (step == 0) return Math.Abs(from - centre) <= half;
            float t1 = (centre - half - from) / step, t2 = (centre + half - from) / step;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    /// <summary>An orthographic camera: orthographicSize is half the view's height in world units.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            return new Vector3((p.x - c.x + w) / (2 * w) * Screen.width, (p.y - c.y + h) / (2 * h) * Screen.height, p.z - c.z);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
