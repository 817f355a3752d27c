// Stand-in for the Unity engine, not the engine itself: the components and assets that the game's scripts use.
// Nothing is drawn and no sound is made; camera and physics only do the picking by mouse.
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    public class Renderer : Component
    {
        [System.NonSerialized] Material m_Material;
        public Material material { get { return m_Material ?? (m_Material = new Material()); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class BoxCollider : Behaviour
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    /// <summary>
    /// isPlaying stays true until Stop, unlike Unity, where it turns false when a clip finishes.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera" && c.enabled); }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// Treats every camera as orthographic and unrotated, with the ray pointing along +z,
        /// unlike Unity, which uses the camera's projection and facing.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 c = transform.position;
            float x = c.x + (pos.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect;
            float y = c.y + (pos.y / Screen.height - 0.5f) * 2f * orthographicSize;
            return new Ray(new Vector3(x, y, c.z), new Vector3(0f, 0f, 1f));
        }

        public Vector3 WorldToScreenPoint(Vector3 pos)
        {
            Vector3 c = transform.position;
            return new Vector3(((pos.x - c.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
                               ((pos.y - c.y) / (2f * orthographicSize) + 0.5f) * Screen.height, pos.z - c.z);
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Tests only enabled BoxColliders, taken as unrotated and hit straight along z; Unity
        /// tests every collider along the ray's direction.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled || box.gameObject.layer == 2) continue;
                Vector3 s = box.transform.lossyScale, half = Vector3.Scale(s, box.size) * 0.5f;
                Vector3 mid = box.transform.position + Vector3.Scale(s, box.center);
                float front = mid.z - System.Math.Abs(half.z), distance = System.Math.Max(0f, front - ray.origin.z);
                if (System.Math.Abs(ray.origin.x - mid.x) > System.Math.Abs(half.x) || System.Math.Abs(ray.origin.y - mid.y) > System.Math.Abs(half.y)
                    || mid.z + System.Math.Abs(half.z) < ray.origin.z || distance >= nearest) continue;
                nearest = distance;
                hit.transform = box.transform;
                hit.point = new Vector3(ray.origin.x, ray.origin.y, ray.origin.z + distance);
            }
            return hit.transform != null;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
