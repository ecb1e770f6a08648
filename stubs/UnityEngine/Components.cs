// Stand-in for the Unity engine (not Unity itself): the built-in components and assets the scripts
// touch. Nothing is drawn or heard; each keeps the state the scripts set and read.
using System.Text;

namespace UnityEngine
{
    /// <summary>An orthographic camera: one world unit per orthographicSize of half the screen height.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 1f;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : FindObjectOfType<Camera>();
            }
        }

        float UnitsPerPixel
        {
            get { return orthographicSize * 2f / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(p), transform.forward);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material materialValue;

        public Material material
        {
            get { return materialValue ?? (materialValue = new Material((Shader)null)); }
            set { materialValue = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Both PlayOneShot overloads do nothing in this stub, unlike Unity, which plays the clip
        /// once.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AudioClip : Object
    {
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool isPlaying;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animation : Behaviour
    {
        public string playing;

        public bool Play(string animation)
        {
            // Any name is accepted and true is returned here without any check, whereas Unity
            // returns false when the component has no animation of that name.
            playing = animation;
            return true;
        }

        public void PlayQueued(string animation)
        {
            playing = playing ?? animation;
        }

        public bool isPlaying
        {
            get { return playing != null; }
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Any name gives a new shader here; Unity returns null when no shader of that name is
            // found.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public void SetTexture(string name, Texture texture)
        {
            mainTexture = texture;
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        internal byte[] data;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public bool LoadImage(byte[] data)
        {
            // The bytes are only kept here: nothing is decoded and width and height stay as
            // constructed, whereas Unity decodes the image, resizes the texture to it and returns
            // false for bytes it cannot read.
            this.data = data;
            return true;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset(byte[] data)
        {
            this.data = data;
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); }
        }

        public byte[] bytes
        {
            get { return data; }
        }
    }
}
