// Stand-in for the Unity engine's scene components: Camera, Light, colliders, renderers, materials, Animation, AudioSource, Canvas.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // The enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // A perspective camera: the ray from the camera through the screen point.
        public Ray ScreenPointToRay(Vector3 p)
        {
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float nx = (p.x / Screen.width * 2f - 1f) * h * aspect, ny = (p.y / Screen.height * 2f - 1f) * h;
            return new Ray(transform.position, transform.rotation * new Vector3(nx, ny, 1f));
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (Mathf.Abs(v.z) < 1e-6f) return new Vector3(0, 0, v.z);
            return new Vector3((v.x / v.z / (h * aspect) + 1f) * 0.5f * Screen.width, (v.y / v.z / h + 1f) * 0.5f * Screen.height, v.z);
        }
    }

    public sealed class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Collider : Component
    {
        bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        Material m_Material = new Material();
        bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Material material { get { return m_Material; } set { m_Material = value; } }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class Animation : Behaviour
    {
        string m_Playing;
        /// <summary>
        /// Stays true until Stop is called; in Unity it turns false once the clip finishes.
        /// </summary>
        public bool isPlaying { get { return m_Playing != null; } }
        /// <summary>
        /// Records the object's name as the playing clip and plays nothing, where Unity plays the
        /// default clip.
        /// </summary>
        public bool Play() { m_Playing = name; return true; }
        public bool Play(string animation) { m_Playing = animation; return true; }
        public void Stop() { m_Playing = null; }
    }

    public sealed class AudioSource : Behaviour
    {
        /// <summary>
        /// Set by Play and cleared only by Stop here; in Unity it also turns false when the clip
        /// ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Application.Device("Play sound " + name); }
        public void Stop() { isPlaying = false; }
    }


    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
    }
}
