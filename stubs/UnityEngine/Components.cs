// Stand-in for the Unity engine: the built-in components and assets that the scripts use. Nothing is
// drawn, played or simulated: renderers and colliders are boxes around their object's position.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        /// <summary>The drawn size, around the object's position.</summary>
        public Vector3 size = Vector3.one;
        public string sortingLayerName;

        public Bounds bounds { get { return new Bounds(transform.position, size); } }
    }

    /// <summary>A box collider of the given size around the object's position.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);

        internal Bounds Box { get { return new Bounds(transform.position, size); } }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;

        /// <summary>The first active camera of the scene.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null)
                        return camera;
                }
                return null;
            }
        }
    }

    /// <summary>Keeps its parameters; no animation is played.</summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }

        internal override Component Clone()
        {
            var clone = (Animator)base.Clone();
            clone.parameters = new Dictionary<string, object>(parameters);
            return clone;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool mute { get; set; }

        /// <summary>Nothing to play.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class AudioClip : Object { }

    public class ParticleSystem : Component
    {
        public float startLifetime = 1f;
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture2D : Object { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public int order { get; set; }
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public int order { get; set; }
        public SpaceAttribute(float height) { }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
