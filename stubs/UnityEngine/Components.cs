// Stand-in for the Unity engine (UnityEngine.dll), with only the members that the game's scripts
// call: the built-in components. There is no art, sound device or renderer: sprites are blank,
// sounds do not play and labels are plain strings that the host shows.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;

        /// <summary> True while the object lies in the main camera's view. </summary>
        public bool isVisible
        {
            get
            {
                Vector3 point = Camera.main.WorldToScreenPoint(transform.position);
                return point.x >= 0 && point.x <= Camera.Width && point.y >= 0 && point.y <= Camera.Height;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary> An axis-aligned box of the given size, centred on its object. </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal bool Holds(Vector2 point)
        {
            Vector3 centre = transform.position;
            return Math.Abs(point.x - centre.x) < size.x / 2 && Math.Abs(point.y - centre.y) < size.y / 2;
        }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;

        /// <summary> A force applied over one physics step of 0.02 seconds. </summary>
        public void AddForce(Vector2 force)
        {
            velocity = velocity + force * (0.02f / mass);
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary> No sound device: nothing plays. </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void PlayOneShot(AudioClip sound)
        {
        }
    }

    public class ParticleSystem : Component
    {
    }

    public class GUIText : Behaviour
    {
        public string text;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    /// <summary>
    /// Orthographic, 720 × 1280 pixels at 100 pixels to a unit, centred on its transform. The main
    /// camera is the scene's camera tagged MainCamera.
    /// </summary>
    public class Camera : Behaviour
    {
        internal const int Width = 720, Height = 1280;
        const float PixelsPerUnit = 100;

        public static Camera main
        {
            get { return GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>(); }
        }

        public int pixelHeight { get { return Height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - Width / 2) / PixelsPerUnit, centre.y + (position.y - Height / 2) / PixelsPerUnit, centre.z + position.z);
        }

        /// <summary> The host's side: where a point of the world shows on the screen, in pixels. </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3((position.x - centre.x) * PixelsPerUnit + Width / 2, (position.y - centre.y) * PixelsPerUnit + Height / 2, position.z - centre.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(position), new Vector3(0, 0, 1));
        }
    }
}
