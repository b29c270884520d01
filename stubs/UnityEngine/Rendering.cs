// Stands in for the Unity engine: camera and art (sprites, clips, particles are placeholders; nothing is drawn).
using System.Linq;

namespace UnityEngine
{
    // Orthographic: orthographicSize is half the screen height in world units.
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;

        // The first enabled camera of an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                return EngineHost.SceneObjects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        float UnitsPerPixel
        {
            get { return 2 * orthographicSize / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float k = UnitsPerPixel;
            Vector3 local = new Vector3((position.x - Screen.width / 2f) * k, (position.y - Screen.height / 2f) * k, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float k = UnitsPerPixel;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / k + Screen.width / 2f, local.y / k + Screen.height / 2f, local.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class ParticleSystem : Component
    {
        // Nothing to draw.
        public void Play()
        {
        }
    }
}
