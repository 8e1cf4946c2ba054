// Stand-in for the Unity engine's API: assets (ScriptableObject, Sprite, Texture2D, AudioClip), the
// camera and sprite renderer with no renderer behind them, a stand-in audio device whose sources
// print the clip they play, and the inspector attributes.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
    }

    public class Texture2D : Object
    {
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    /// <summary>
    /// A blank placeholder: a name and the size it would have in world units.
    /// </summary>
    public class Sprite : Object
    {
        public Bounds bounds;
        public Texture2D texture = new Texture2D();
    }

    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// The first active camera tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        return c;
                    }
                }
                return null;
            }
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// No sound device here: Play prints the clip's name, unless the source is muted.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1, pitch = 1;

        public void Play()
        {
            if (!mute)
            {
                Console.WriteLine("sound: " + (clip == null ? "(no clip)" : clip.name));
            }
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }

    [AttributeUsage(AttributeTargets.All)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}
