// Stand-in for Unity Standard Assets (UnityStandardAssets.Utility, .CrossPlatformInput, .ImageEffects): follow camera, virtual input, screen overlay.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
        public float distance = 10.0f;
        public float height = 5.0f;
        public float rotationDamping = 3.0f;
        public float RotationY;
        public bool Free;

        void LateUpdate()
        {
            if (!target)
            {
                return;
            }
            float wantedRotationAngle = Free ? RotationY : target.eulerAngles.y + RotationY;
            float currentRotationAngle = Mathf.LerpAngle(transform.eulerAngles.y, wantedRotationAngle, rotationDamping * Time.deltaTime);
            Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
            Vector3 position = target.position - currentRotation * Vector3.forward * distance;
            // In this stub the height is set immediately, whereas the Standard Assets script damps
            // it with heightDamping.
            position.y = target.position.y + height;
            transform.position = position;
            transform.LookAt(target);
        }
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private const int NotSeen = int.MinValue;

        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly Dictionary<string, int> presses = new Dictionary<string, int>();

        public static float GetAxis(string name)
        {
            float value;
            axes.TryGetValue(name, out value);
            return value;
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        public static bool GetButtonDown(string name)
        {
            int seenFrame;
            if (!presses.TryGetValue(name, out seenFrame))
            {
                return false;
            }
            if (seenFrame == NotSeen)
            {
                presses[name] = Time.frameCount;
                return true;
            }
            if (seenFrame == Time.frameCount)
            {
                return true;
            }
            presses.Remove(name);
            return false;
        }

        public static void SetButtonDown(string name)
        {
            presses[name] = NotSeen;
        }

        internal static void Reset()
        {
            axes.Clear();
            presses.Clear();
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>
    /// Empty in this stub, so nothing is drawn, whereas the Standard Assets effect blends a texture
    /// over the rendered image.
    /// </summary>
    public class ScreenOverlay : MonoBehaviour
    {
    }
}
