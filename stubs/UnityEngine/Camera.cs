// Stand-in for the Unity engine: Camera, which keeps its settings, draws nothing and projects
// world points onto the 1280 x 1024 screen.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private float m_FieldOfView = 60f;
        private float m_OrthographicSize = 5f;
        private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        private int m_CullingMask = -1;

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public bool orthographic { get; set; }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
        public float depth { get; set; }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera c in (Camera[])FindObjectsOfType(typeof(Camera)))
                {
                    if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // Screen pixels (y up) within the camera's viewport rect; z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float width = m_Rect.width * Screen.width, height = m_Rect.height * Screen.height;
            float halfHeight = orthographic ? m_OrthographicSize : local.z * Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfWidth = halfHeight * width / height;
            return new Vector3(
                m_Rect.x * Screen.width + (local.x / halfWidth + 1f) * 0.5f * width,
                m_Rect.y * Screen.height + (local.y / halfHeight + 1f) * 0.5f * height,
                local.z);
        }
    }
}
