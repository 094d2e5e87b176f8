// Stand-in for the Unity engine (UnityEngine): Time, Application, Resources, Debug and Input.
namespace UnityEngine
{
    /// <summary>
    /// Negative values set here become 0, so deltaTime is never negative in this stub.
    /// </summary>
    public static class Time
    {
        public static float deltaTime
        {
            get { return Engine.inFixedStep ? Engine.FixedStep : Engine.Frame * Engine.timeScale; }
        }

        public static float time
        {
            get { return (float)Engine.time; }
        }

        public static float timeScale
        {
            get { return Engine.timeScale; }
            set { Engine.timeScale = value < 0f ? 0f : value; }
        }

        public static int frameCount
        {
            get { return Engine.frameCount; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)Engine.realtime; }
        }
    }

    public static class Application
    {
        public static int loadedLevel
        {
            get { return Engine.loadedLevel; }
        }

        public static void LoadLevel(int index)
        {
            Engine.pendingLevel = index;
        }

        /// <summary>
        /// Only writes the URL to the engine log; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Engine.Log("OpenURL " + url);
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Engine.Prefab(path);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            Engine.Log("Error: " + (message == null ? "Null" : message.ToString()));
        }

        /// <summary>
        /// Empty body, so nothing is drawn, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public enum KeyCode
    {
        Space = 32
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static int touchCount
        {
            get { return Engine.touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return Engine.touches[index];
        }

        public static bool GetKey(KeyCode key)
        {
            return Engine.keys.Contains(key);
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : System.Attribute
    {
        public System.Type m_Type0;
        public System.Type m_Type1;
        public System.Type m_Type2;

        /// <summary>
        /// Only this one-type constructor exists, so m_Type1 and m_Type2 stay null; Unity also has
        /// constructors taking two and three types.
        /// </summary>
        public RequireComponent(System.Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class AddComponentMenu : System.Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class HideInInspector : System.Attribute
    {
    }
}
