// Stand-in for the Unity engine (UnityEngine): Camera, Light, Animator, AudioSource and AudioClip, renderers and Material, RenderSettings, QualitySettings, ParticleSystem.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>
        /// Width and height are fixed here at 1280 by 720, so WorldToScreenPoint always projects
        /// onto that size; in Unity they follow the screen or render target the camera draws to.
        /// </summary>
        public int pixelWidth
        {
            get { return 1280; }
        }

        public int pixelHeight
        {
            get { return 720; }
        }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.scene)
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        foreach (Component c in go.components)
                        {
                            Camera cam = c as Camera;
                            if (cam != null && cam.enabled)
                            {
                                return cam;
                            }
                        }
                    }
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = pixelHeight * 0.5f / (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(pixelWidth * 0.5f + p.x * f / p.z, pixelHeight * 0.5f + p.y * f / p.z, p.z);
        }
    }

    public enum LightShadows
    {
        None,
        Hard,
        Soft
    }

    public class Light : Behaviour
    {
        public LightShadows shadows;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly HashSet<string> triggers = new HashSet<string>();

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(name);
        }

        public bool GetBool(string name)
        {
            return triggers.Contains(name);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;
        bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        /// <summary>
        /// Playing only sets a flag, and only Stop or disabling the source clears it, so isPlaying
        /// stays true after a non-looping clip would have finished, whereas in Unity it turns false
        /// when the clip ends.
        /// </summary>
        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        void OnDisable()
        {
            playing = false;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        int instanceFor;

        public Material material
        {
            get
            {
                if (instanceFor != id)
                {
                    shared = shared == null ? new Material() : new Material(shared);
                    instanceFor = id;
                }
                return shared;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Color fogColor;
        public static Color ambientLight;

        internal static void Reset()
        {
            skybox = null;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        }
    }

    public static class QualitySettings
    {
        static int level;

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = index;
        }

        internal static void Reset()
        {
            level = 0;
        }
    }

    public class ParticleSystem : Component
    {
        public float startRotation;
        bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }
    }
}
